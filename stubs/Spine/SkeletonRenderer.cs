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
            foreach (string part in list.Split(','))
            {
                string item = part.Trim();
                if (item.Length == 0)
                {
                    continue;
                }
                int colon = item.LastIndexOf(':');
                string name = colon < 0 ? item : item.Substring(0, colon).Trim();
                float duration = 0f;
                if (colon >= 0)
                {
                    duration = float.Parse(item.Substring(colon + 1).Trim(), CultureInfo.InvariantCulture);
                }
                data.Animations.Add(new Spine.Animation(name, duration));
            }
            return data;
        }
    }
}
