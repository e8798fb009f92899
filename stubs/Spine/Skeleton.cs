// Stand-in for the Spine runtime's Skeleton and SkeletonData: a skeleton and the animations of its data.
namespace Spine
{
    public class SkeletonData
    {
        private ExposedList<Animation> mAnimations = new ExposedList<Animation>();

        public ExposedList<Animation> Animations
        {
            get { return mAnimations; }
        }

        /// <summary>
        /// The animation named name, null when there is none.
        /// </summary>
        public Animation FindAnimation(string name)
        {
            for (int i = 0; i < mAnimations.Count; i++)
            {
                if (mAnimations.Items[i].Name == name)
                {
                    return mAnimations.Items[i];
                }
            }
            return null;
        }
    }

    public class Skeleton
    {
        private SkeletonData mData;

        public Skeleton(SkeletonData data)
        {
            mData = data;
        }

        public SkeletonData Data
        {
            get { return mData; }
        }
    }
}
