using UnityEngine;

public class EventAnimationTriggering : MonoBehaviour {
    public delegate void delvoid();
    public delvoid del;

    /// <summary>
    /// Calls del once, then clears it, so later calls do nothing until it is set again.
    /// </summary>
    public void PlayAnimationEvent() {
        if (del != null) {
            del();
            del = null;
        }
    }

}
