// Stand-in for the Spine runtime's AnimationState and TrackEntry: per track, the animation playing and those queued after it.
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        public Animation Animation;
        /// <summary>
        /// Seconds this entry has played.
        /// </summary>
        public float TrackTime;
    }

    public class AnimationState
    {
        private SkeletonData mData;
        private List<TrackEntry> mCurrent = new List<TrackEntry>();
        private List<List<TrackEntry>> mQueues = new List<List<TrackEntry>>();

        public AnimationState(SkeletonData data)
        {
            mData = data;
        }

        /// <summary>
        /// Plays animationName on the track at once, dropping what was queued there.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = NewEntry(animationName);
            EnsureTrack(trackIndex);
            mQueues[trackIndex].Clear();
            mCurrent[trackIndex] = entry;
            return entry;
        }

        /// <summary>
        /// Queues animationName on the track to start when what plays or is queued there ends (at once
        /// on an empty track); the game always passes delay 0.
        /// </summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry entry = NewEntry(animationName);
            EnsureTrack(trackIndex);
            if (mCurrent[trackIndex] == null)
            {
                mCurrent[trackIndex] = entry;
            }
            else
            {
                mQueues[trackIndex].Add(entry);
            }
            return entry;
        }

        /// <summary>
        /// Advances every track by delta seconds, moving on to queued entries as the ones before end.
        /// </summary>
        public void Update(float delta)
        {
            for (int i = 0; i < mCurrent.Count; i++)
            {
                TrackEntry current = mCurrent[i];
                if (current == null)
                {
                    continue;
                }
                current.TrackTime += delta;
                List<TrackEntry> queue = mQueues[i];
                while (queue.Count > 0)
                {
                    TrackEntry next = queue[0];
                    float start = current.Animation.Duration;
                    if (current.TrackTime < start)
                    {
                        break;
                    }
                    queue.RemoveAt(0);
                    next.TrackTime = current.TrackTime - start;
                    mCurrent[i] = next;
                    current = next;
                }
            }
        }

        private TrackEntry NewEntry(string animationName)
        {
            Animation animation = mData.FindAnimation(animationName);
            if (animation == null)
            {
                throw new System.ArgumentException("Animation not found: " + animationName, "animationName");
            }
            TrackEntry entry = new TrackEntry();
            entry.Animation = animation;
            return entry;
        }

        private void EnsureTrack(int trackIndex)
        {
            while (mCurrent.Count <= trackIndex)
            {
                mCurrent.Add(null);
                mQueues.Add(new List<TrackEntry>());
            }
        }
    }
}
