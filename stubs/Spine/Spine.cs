// Stand-in for the Spine runtime (Spine, Spine.Unity), which is not on NuGet: a skeleton keeps its skin
// and tint, and an animation state keeps its tracks; a one-shot animation completes on the next frame.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Spine
{
    /// <summary>
    /// Keeps skin, tint and track entries without skeleton data; a non-looping entry completes
    /// once, a frame after being set.
    /// </summary>
    public class Skeleton
    {
        public string Skin { get; private set; }
        public Color Color { get; private set; } = Color.white;

        public void SetSkin(string skinName) => Skin = skinName;
        public void SetColor(Color color) => Color = color;
    }

    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    public class TrackEntry
    {
        internal int startFrame;
        internal bool completed;

        public string AnimationName { get; internal set; }
        public bool Loop { get; internal set; }

        public event TrackEntryDelegate Complete;

        internal void RaiseComplete()
        {
            completed = true;
            Complete?.Invoke(this);
        }
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            // Any name is accepted here; the Spine runtime throws for an animation that the
            // skeleton data lacks.
            TrackEntry entry = new TrackEntry { AnimationName = animationName, Loop = loop, startFrame = Time.frameCount };
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out TrackEntry entry) ? entry : null;

        internal void Update()
        {
            foreach (TrackEntry entry in tracks.Values.ToList())
            {
                if (!entry.Loop && !entry.completed && Time.frameCount > entry.startFrame)
                {
                    entry.RaiseComplete();
                }
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public Skeleton skeleton { get; } = new Skeleton();
        public AnimationState state { get; } = new AnimationState();

        // The animation on track 0.
        public string AnimationName => state.GetCurrent(0)?.AnimationName;

        void Update() => state.Update();
    }
}
