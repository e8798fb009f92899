// Stand-in for spine-unity's SkeletonRenderer: holds the skeleton built from the animations the view lists.
using System.Globalization;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        /// <summary>
        /// The skeleton's animations as the view gives them: "name:seconds" pairs, comma-separated,
        /// e.g. "idle:1,skill_1:1.2" (stands in for the skeleton data asset).
        /// </summary>
        public string animations = "";

        private Spine.Skeleton mSkeleton;

        public Spine.Skeleton skeleton
        {
            get
            {
                if (mSkeleton == null)
                {
                    mSkeleton = new Spine.Skeleton(ParseAnimations(animations));
                }
                return mSkeleton;
            }
        }

        private static Spine.SkeletonData ParseAnimations(string list)
        {
            Spine.SkeletonData data = new Spine.SkeletonData();
            if (string.IsNullOrEmpty(list))
            {
                return data;
            }
            foreach (string item in list.Split(','))
            {
                int colon = item.LastIndexOf(':');
                float duration = float.Parse(item.Substring(colon + 1), CultureInfo.InvariantCulture);
                data.Animations.Add(new Spine.Animation(item.Substring(0, colon), duration));
            }
            return data;
        }
    }
}
