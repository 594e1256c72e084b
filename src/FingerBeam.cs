/*
 * Draws a beam from three sprite pieces and lengthens it every frame. The end piece sits
 * beamLength from the start, the box collider spans that length, and the middle piece and its
 * texture tiling stretch to fill the gap. StartSkill caches the sprite widths and components on
 * first use, then RunBeam resets the beam to its minimum length.
 */
using UnityEngine;
using PathologicalGames;
using DG.Tweening;
using System.Collections.Generic;

public class FingerBeam : BaseSkill
{
    public float height;
    public Transform startPoint;
    public Transform midPoint;
    public Transform endPoint;

    public float moveSpeed = 1f;
    private float scale = 1f;
    private float midWidth;
    private float startWidth;
    private float beamLength;
    private float endWidth;
    private Material midPointMat;
    private BoxCollider2D beamCollider;
    private SpawnPool spawnPool;
    private List<int> hitEnemies;

    #region Editor Only
    void OnDrawGizmos()
    {

    }
    #endregion

    public override void StartSkill(BaseCharacter _owner)
    {
        base.StartSkill(_owner);

        // A null list marks the first run; later runs from the pool only clear it and reuse the
        // cached widths.
        if (hitEnemies == null)
        {
            hitEnemies = new List<int>();
            midPointMat = midPoint.GetComponent<SpriteRenderer>().material;
            startWidth = startPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x;
            midWidth =   midPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x;
            endWidth =   endPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x;
            beamCollider = GetComponent<BoxCollider2D>();
        }
        else
        {
            hitEnemies.Clear();
        }

        RunBeam();
    }

    #region Trigger

    void Update()
    {
        MoveBeam();
        DetectEnemies();
    }

    void MoveBeam()
    {
        Vector3 dir = startPoint.right * scale;
        beamLength += moveSpeed * Time.deltaTime;

        // Đẩy đầu tia đến cuối chiều dài chiều dài
        endPoint.position = startPoint.position + dir * beamLength;

        // MoveHitbox

        Vector2 _size = beamCollider.size;
        _size.x = beamLength;
        beamCollider.size = _size;

        _size.y = 0f;
        // The offset is half the width so the box runs forward from the origin instead of being
        // centred on it; for example, a length of 80 gives an offset x of 40.
        _size.x = _size.x / 2f;
        beamCollider.offset = _size;

        // Thay đổi kích thước điểm giữa
        Vector3 childScale = midPoint.localScale;
        // The middle scale covers what the end caps leave: with widths 10, 20 and 10 and a length
        // of 80, it is (80 - 10 - 10) / 20 = 3, which is also used as the texture tiling.
        childScale.x = (beamLength - startWidth - endWidth) / midWidth;
        midPoint.localScale = childScale;

        // thay đổi this.scale của kết cấu
        midPointMat.mainTextureScale = new Vector2(childScale.x, 1f);
    }

    void RunBeam()
    {
        // The sign of the x scale flips the beam's direction for a mirrored owner.
        scale = transform.localScale.x > 0 ? 1 : -1;
        beamLength = startWidth + midWidth + endWidth;

        Vector3 dir = startPoint.right * scale;
        endPoint.position = startPoint.position + dir * beamLength;

        // MoveHitbox
        Vector2 _size = beamCollider.size;
        _size.x = beamLength;
        beamCollider.size = _size;

        _size.y = 0f;
        _size.x = _size.x / 2f;
        beamCollider.offset = _size;

        // Thay đổi kích thước điểm giữa
        Vector3 childScale = midPoint.localScale;
        childScale.x = 1f;
        midPoint.localScale = childScale;
    }

    void DetectEnemies()
    {

    }
    #endregion

    void OnDespawning(SpawnPool _spawnPool)
    {
        spawnPool = _spawnPool;
    }
}
