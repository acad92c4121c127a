// Stands in for the Spine animation runtime and its Unity renderer (SkeletonAnimation).
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        /// <summary>
        /// Every animation lasts one second here, whatever its name; Spine takes each duration from
        /// the skeleton data.
        /// </summary>
        public const float Duration = 1f;

        public string name;
        public float duration = Duration;

        public Animation(string name)
        {
            this.name = name;
        }
    }

    public class TrackEntry
    {
        public Animation animation;
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> current = new Dictionary<int, TrackEntry>();

        /// <summary>
        /// The loop flag is not kept.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry { animation = new Animation(animationName) };
            current[trackIndex] = entry;
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            // Nothing here plays a queued animation: the current one stays until the next SetAnimation.
            return new TrackEntry { animation = new Animation(animationName) };
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return current.TryGetValue(trackIndex, out var entry) ? entry : null;
        }
    }

    public class SkeletonData
    {
        public Animation FindAnimation(string animationName)
        {
            // Any non-null name gives a new animation, unlike Spine, which returns null for a name
            // the skeleton lacks.
            return animationName == null ? null : new Animation(animationName);
        }
    }

    public class Skeleton
    {
        public SkeletonData Data { get; } = new SkeletonData();
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
        public float timeScale = 1f;
        public bool loop;

        string animationName;
        AnimationState animationState;
        Skeleton skeletonInstance;

        public AnimationState state
        {
            get { return animationState ??= new AnimationState(); }
        }

        public Skeleton skeleton
        {
            get { return skeletonInstance ??= new Skeleton(); }
        }

        public string AnimationName
        {
            get { return animationName; }
            set
            {
                animationName = value;
                if (!string.IsNullOrEmpty(value))
                    state.SetAnimation(0, value, loop);
            }
        }

        void Awake()
        {
            animationState = new AnimationState();
            skeletonInstance = new Skeleton();
        }

        public void Reset()
        {
            animationState = new AnimationState();
            skeletonInstance = new Skeleton();
            if (!string.IsNullOrEmpty(animationName))
                animationState.SetAnimation(0, animationName, loop);
        }
    }
}
