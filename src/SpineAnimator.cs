/*
 * Drives a character's Spine skeleton and switches its attack collider from animation callbacks.
 * Awake caches the character, the skeleton and a deep child named ATK_COLLIDER. Start then
 * subscribes to the animation state's Event, Start and Complete callbacks. A "Hit" event picks the
 * character's hit data by the current animation's name and enables the collider. Any animation
 * start or completion disables the collider again, so it is live only from a Hit event to the end
 * of that animation.
 */
using UnityEngine;
using PathologicalGames;
using Spine.Unity;
using Spine;
using AFramework;

public class SpineAnimator : MonoBehaviour
{
    SkeletonAnimation skeletonAnimation;

    GameObject atk_col;
    BaseCharacter baseChar;

    // Use this for initialization
    void Awake()
    {
        baseChar = GetComponent<BaseCharacter>();
        skeletonAnimation = GetComponentInChildren<SkeletonAnimation>();
        atk_col = transform.FindDeepChild("ATK_COLLIDER").gameObject;
    }

    void Start()
    {
        // This runs in Start, after Awake has set skeletonAnimation, so state is available here.
        skeletonAnimation.state.Event += HandleEvent;
        skeletonAnimation.state.Start += HandleStart;
        skeletonAnimation.state.Complete += HandleComplete;
    }

    public void Play(string _name)
    {
        // Asking for the animation already set does nothing, so repeated calls do not restart it.
        if (skeletonAnimation.AnimationName == _name)
            return;

        // Only idle_3_1 loops on track 0; every other animation plays once and then raises
        // Complete.
        if (_name == "idle_3_1")
            skeletonAnimation.state.SetAnimation(0, _name, true);
        else
            skeletonAnimation.state.SetAnimation(0, _name, false);
    }

    public void ChangeSkin(string _name)
    {
        skeletonAnimation.skeleton.SetSkin(_name);
        // Resetting slots to the setup pose lets the new skin's attachments show at once.
        skeletonAnimation.skeleton.SetSlotsToSetupPose();
    }

    void HandleEvent(Spine.TrackEntry entry, Spine.Event e)
    {

        if (e.Data.Name == "Hit")
        {
            // Names do not map in order: Atk_Combo_7 gives the second combo hit, and three combo
            // animations share DASH_ATK.
            switch (entry.animation.name)
            {
                case "Atk_Combo_0":
                    baseChar.SetHitDataIndex(HitDataIndexName.ATK_COMBO_1);
                    break;
                case "Atk_Combo_7":
                    baseChar.SetHitDataIndex(HitDataIndexName.ATK_COMBO_2);
                    break;
                case "Atk_Combo_2":
                    baseChar.SetHitDataIndex(HitDataIndexName.ATK_COMBO_3);
                    break;
                case "Atk_Combo_3":
                    baseChar.SetHitDataIndex(HitDataIndexName.ATK_COMBO_4);
                    break;
                case "Atk_Strong_1":
                    baseChar.SetHitDataIndex(HitDataIndexName.SUPER_ATK_1);
                    break;
                case "Atk_Strong_Dash":
                    baseChar.SetHitDataIndex(HitDataIndexName.SUPER_ATK_PUSH);
                    break;
                case "Atk_Combo_1":
                case "Atk_Combo_4":
                case "Atk_Combo_5":
                    baseChar.SetHitDataIndex(HitDataIndexName.DASH_ATK);
                    break;
                case "Counter_prepare":
                    baseChar.SetHitDataIndex(HitDataIndexName.COUNTER_ATK);
                    break;
                default:
					
                    // An unlisted animation only logs its name, and the collider is still enabled
                    // below.
                    Debug.LogError(entry.animation.name);
                    break;
            }

			// Hit data is set before the collider turns on.
			atk_col.SetActive(true);
		}
	}

	void HandleStart(Spine.TrackEntry entry)
	{
		// Any new animation disables the collider, so a hit window never carries into the next
		// move.
		atk_col.SetActive(false);
	}

	void HandleComplete(Spine.TrackEntry entry)
	{
		atk_col.SetActive(false);
	}
}
