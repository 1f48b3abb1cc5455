// Stand-in for the Spine runtime (Spine.Skeleton, Spine.AnimationState) and spine-unity
// (Spine.Unity.SkeletonAnimation). Skeletons are renderers here: the skeleton keeps its colour alpha,
// and the animations the game plays or queues are drawing only, so nothing keeps them.
using System;
using UnityEngine;

namespace Spine
{
    [Serializable]
    public class Skeleton
    {
        public float A { get; set; } = 1f;
    }

    [Serializable]
    public class AnimationState
    {
        /// <summary>Plays the animation on the track now.</summary>
        public void SetAnimation(int trackIndex, string animationName, bool loop) { }

        /// <summary>Queues the animation after the track's last entry.</summary>
        public void AddAnimation(int trackIndex, string animationName, bool loop, float delay) { }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        Skeleton skeleton;
        AnimationState animationState;

        /// <summary>Available at once, even on an inactive GameObject.</summary>
        public Skeleton Skeleton => skeleton ??= new Skeleton();

        public AnimationState state => animationState ??= new AnimationState();

        /// <summary>The animation on track 0 (inspector field); setting it plays that animation there.</summary>
        public string AnimationName { get; set; }
    }
}
