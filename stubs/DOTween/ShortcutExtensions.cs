// Stand-in for DOTween (DG.Tweening): the one tween the game calls, Transform.DORotate with
// RotateMode.WorldAxisAdd, written for the headless build from the game's calls. The rotation is
// really tweened over frames by a small driver component on the transform's game object.
using UnityEngine;

namespace DG.Tweening
{
    public enum RotateMode
    {
        Fast,
        WorldAxisAdd
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// Rotates the transform over duration seconds of game time. With WorldAxisAdd the euler
        /// rotation is added in world axes (on top of the rotation the transform has while the tween
        /// runs); with Fast the transform turns to endValue as its world rotation.
        /// </summary>
        public static void DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            TweenRunner runner = target.gameObject.AddComponent<TweenRunner>();
            runner.Begin(target, endValue, duration, mode);
        }
    }
}
