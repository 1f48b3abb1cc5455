// Stand-in for the Spine runtime (Spine.Skeleton, Spine.AnimationState, Spine.TrackEntry) and
// spine-unity (Spine.Unity.SkeletonAnimation). Skeletons are renderers here: the skeleton keeps its
// colour alpha and the animation state records which animation each track plays. Animations have no
// length in this stand-in, so an entry queued with AddAnimation stays in the current entry's Next.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    [Serializable]
    public class Skeleton
    {
        public float A { get; set; } = 1f;
    }

    [Serializable]
    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public string AnimationName { get; internal set; }
        public bool Loop { get; set; }
        public float Delay { get; set; }
        /// <summary>The entry queued after this one.</summary>
        public TrackEntry Next { get; internal set; }
    }

    [Serializable]
    public class AnimationState
    {
        readonly List<TrackEntry> tracks = new List<TrackEntry>();   // by track index

        /// <summary>Plays the animation on the track now, dropping what was queued there.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry { TrackIndex = trackIndex, AnimationName = animationName, Loop = loop };
            while (tracks.Count <= trackIndex) tracks.Add(null);
            tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>Queues the animation after the track's last entry (plays now on an empty track).</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null) { last = SetAnimation(trackIndex, animationName, loop); last.Delay = delay; return last; }
            while (last.Next != null) last = last.Next;
            return last.Next = new TrackEntry { TrackIndex = trackIndex, AnimationName = animationName, Loop = loop, Delay = delay };
        }

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex] : null;
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        /// <summary>Whether AnimationName's animation loops (inspector field).</summary>
        public bool loop;

        Skeleton skeleton;
        AnimationState animationState;

        /// <summary>Available at once, even on an inactive GameObject.</summary>
        public Skeleton Skeleton => skeleton ??= new Skeleton();

        public AnimationState state => animationState ??= new AnimationState();

        /// <summary>The animation on track 0; setting it plays that animation there.</summary>
        public string AnimationName
        {
            get => state.GetCurrent(0)?.AnimationName;
            set => state.SetAnimation(0, value, loop);
        }
    }
}
