// Stand-in for spine-unity's SkeletonAnimation: a skeleton with an animation state that advances in the frame loop.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : SkeletonRenderer
    {
        /// <summary>
        /// Speed of the animations (1 normal).
        /// </summary>
        public float timeScale = 1f;

        private Spine.AnimationState mState;

        public Spine.AnimationState state
        {
            get
            {
                if (mState == null)
                {
                    mState = new Spine.AnimationState(skeleton.Data);
                }
                return mState;
            }
        }

        protected virtual void Update()
        {
            state.Update(Time.deltaTime * timeScale);
        }
    }
}
