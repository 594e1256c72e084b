// Stand-in for the Spine skeletal animation runtime (namespace Spine): there is no skeleton data, so an
// AnimationState only records what is set on its tracks and raises Start; no Event or Complete comes
// by itself, a test raises an Event with RaiseEvent. Not the real runtime.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public string name { get; private set; }

        internal Animation(string name)
        {
            this.name = name;
        }
    }

    // One animation set on a track.
    public class TrackEntry
    {
        public Animation animation { get; private set; }

        internal TrackEntry(int trackIndex, Animation animation, bool loop)
        {
            this.animation = animation;
        }
    }

    public class EventData
    {
        public string Name { get; private set; }

        internal EventData(string name)
        {
            Name = name;
        }
    }

    // A keyed event of an animation (such as "Hit").
    public class Event
    {
        public EventData Data { get; private set; }

        internal Event(EventData data)
        {
            Data = data;
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);

        private readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        // The component this state belongs to (a copied component makes its own state).
        internal object owner;

        public event TrackEntryDelegate Start;

#pragma warning disable CS0067
        public event TrackEntryDelegate Complete;
#pragma warning restore CS0067

        public event TrackEntryEventDelegate Event;

        // Replaces what plays on the track and raises Start at once.
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (animationName == null)
            {
                throw new ArgumentNullException("animationName");
            }

            TrackEntry entry = new TrackEntry(trackIndex, new Animation(animationName), loop);
            tracks[trackIndex] = entry;
            if (Start != null)
            {
                Start(entry);
            }

            return entry;
        }

        // What plays on the track, or null.
        public TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry entry;
            return tracks.TryGetValue(trackIndex, out entry) ? entry : null;
        }

        // Stand-in only, for tests: raises Event for the animation on the track as if it had reached a
        // key named eventName.
        public void RaiseEvent(string eventName, int trackIndex = 0)
        {
            TrackEntry entry = Playing(trackIndex);
            if (Event != null)
            {
                Event(entry, new Spine.Event(new EventData(eventName)));
            }
        }

        private TrackEntry Playing(int trackIndex)
        {
            TrackEntry entry = GetCurrent(trackIndex);
            if (entry == null)
            {
                throw new InvalidOperationException("No animation is set on track " + trackIndex + ".");
            }

            return entry;
        }
    }

    public class Skin
    {
        public string Name { get; private set; }

        internal Skin(string name)
        {
            Name = name;
        }
    }

    public class Skeleton
    {
        // The component this skeleton belongs to (a copied component makes its own skeleton).
        internal object owner;

        // The skin last set, or null.
        public Skin Skin { get; private set; }

        public void SetSkin(string skinName)
        {
            Skin = skinName == null ? null : new Skin(skinName);
        }

        // Nothing to pose: there is no skeleton data.
        public void SetSlotsToSetupPose()
        {
        }
    }
}
