// Stand-in for the Spine runtime's Animation: a named clip and its length in seconds.
namespace Spine
{
    public class Animation
    {
        private string mName;
        private float mDuration;

        public Animation(string name, float duration)
        {
            mName = name;
            mDuration = duration;
        }

        public string Name
        {
            get { return mName; }
        }

        public float Duration
        {
            get { return mDuration; }
        }
    }
}
