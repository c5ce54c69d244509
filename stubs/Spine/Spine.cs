// Stand-in for the Spine runtime (Spine and Spine.Unity): the skeleton's flips and colour, the
// animation state's tracks (current animation per track, queued ones starting after their delay),
// SkeletonAnimation and the SpineAnimation inspector attribute. It draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Skeleton
    {
        public bool flipX;
        public bool flipY;
        public Color color = Color.white;

        public void SetColor(Color color)
        {
            this.color = color;
        }
    }

    public class Animation
    {
        public string Name { get; private set; }

        public Animation(string name)
        {
            Name = name;
        }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; internal set; }
        public float Delay { get; internal set; }
        public float TrackTime { get; internal set; }
        public TrackEntry Next { get; internal set; }
    }

    public class AnimationState
    {
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            TrackEntry entry = new TrackEntry { Animation = new Animation(animationName), Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>
        /// Queued after the last entry of the track, starting delay seconds after the one before it
        /// starts; on an empty track it starts now.
        /// </summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null) return SetAnimation(trackIndex, animationName, loop);
            while (last.Next != null) last = last.Next;
            last.Next = new TrackEntry { Animation = new Animation(animationName), Loop = loop, Delay = delay };
            return last.Next;
        }

        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null) continue;
                entry.TrackTime += delta;
                while (entry.Next != null && entry.TrackTime >= entry.Next.Delay)
                {
                    entry.Next.TrackTime = entry.TrackTime - entry.Next.Delay;
                    entry = entry.Next;
                }
                tracks[i] = entry;
            }
        }
    }
}

namespace Spine.Unity
{
}

public class SkeletonAnimation : MonoBehaviour
{
    private Spine.Skeleton skeletonField;
    private Spine.AnimationState stateField;

    public Spine.Skeleton skeleton
    {
        get
        {
            if (skeletonField == null) skeletonField = new Spine.Skeleton();
            return skeletonField;
        }
    }

    public Spine.AnimationState state
    {
        get
        {
            if (stateField == null) stateField = new Spine.AnimationState();
            return stateField;
        }
    }

    /// <summary>
    /// The animation on track 0; setting it plays that one looping (the same looping one goes on).
    /// </summary>
    public string AnimationName
    {
        get
        {
            Spine.TrackEntry entry = state.GetCurrent(0);
            return entry == null ? null : entry.Animation.Name;
        }
        set
        {
            Spine.TrackEntry entry = state.GetCurrent(0);
            if (entry != null && entry.Loop && entry.Animation.Name == value) return;
            state.SetAnimation(0, value, true);
        }
    }

    void Update()
    {
        if (stateField != null) stateField.Update(Time.deltaTime);
    }
}

public class SpineAnimationAttribute : Attribute
{
    public SpineAnimationAttribute(string startsWith = "", string dataField = "")
    {
    }
}
