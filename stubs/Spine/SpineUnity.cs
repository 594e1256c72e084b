// Stand-in for the Spine runtime's engine components (namespace Spine.Unity): they hold an
// AnimationState and a Skeleton and draw nothing. Not the real runtime.
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        // Made at first use, not copied by Instantiate (each copy makes its own).
        [System.NonSerialized] private Spine.AnimationState animationState;
        [System.NonSerialized] private Skeleton skel;

        public Spine.AnimationState state
        {
            get
            {
                if (animationState == null || !ReferenceEquals(animationState.owner, this))
                {
                    animationState = new Spine.AnimationState();
                    animationState.owner = this;
                }

                return animationState;
            }
        }

        public Skeleton skeleton
        {
            get
            {
                if (skel == null || !ReferenceEquals(skel.owner, this))
                {
                    skel = new Skeleton();
                    skel.owner = this;
                }

                return skel;
            }
        }

        // The name of the animation on track 0, or null.
        public string AnimationName
        {
            get
            {
                TrackEntry entry = state.GetCurrent(0);
                return entry == null ? null : entry.animation.name;
            }
        }
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        [System.NonSerialized] private Skeleton skel;

        public Skeleton Skeleton
        {
            get
            {
                if (skel == null || !ReferenceEquals(skel.owner, this))
                {
                    skel = new Skeleton();
                    skel.owner = this;
                }

                return skel;
            }
        }
    }
}
