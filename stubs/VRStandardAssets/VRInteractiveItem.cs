// Stand-in for VRStandardAssets.Utils.VRInteractiveItem (Unity VR Samples): an object the gaze can
// be over and click; VREyeRaycaster calls its methods and they raise its events. Written for the
// headless build from the game's calls.
using System;
using UnityEngine;

namespace VRStandardAssets.Utils
{
    public class VRInteractiveItem : MonoBehaviour
    {
        public event Action OnOver;
        public event Action OnOut;
        public event Action OnClick;
        public event Action OnDoubleClick;
        public event Action OnUp;
        public event Action OnDown;

        /// <summary>
        /// True between Over and Out.
        /// </summary>
        public bool IsOver { get; private set; }

        public void Over()
        {
            IsOver = true;
            if (OnOver != null)
                OnOver();
        }

        public void Out()
        {
            IsOver = false;
            if (OnOut != null)
                OnOut();
        }

        public void Click()
        {
            if (OnClick != null)
                OnClick();
        }

        public void DoubleClick()
        {
            if (OnDoubleClick != null)
                OnDoubleClick();
        }

        public void Up()
        {
            if (OnUp != null)
                OnUp();
        }

        public void Down()
        {
            if (OnDown != null)
                OnDown();
        }
    }
}
