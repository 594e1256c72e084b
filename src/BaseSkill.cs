/*
 * Base for character skills: StartSkill stores the owner and builds the target mask, while the hit
 * and push hooks do nothing unless overridden.
 */
using UnityEngine;

public class BaseSkill : MonoBehaviour
{
    public LayerMask targetMask;

    protected BaseCharacter Owner;

    public virtual void StartSkill(BaseCharacter owner_)
    {
        Owner = owner_;
        // The mask holds this object's own layer, with the owner's opMask layers added on top.
        targetMask = 1 << gameObject.layer;
        targetMask |= Owner.opMask;
    }

    public virtual bool CanHitOppenent()
    {
        return false;
    }

    public virtual void OppenentPushSpeed(float speed)
    {
    }

    public virtual void OwnerPushSpeed(float speed)
    {
    }

    public virtual void GetDestroy()
    {
    }
}
