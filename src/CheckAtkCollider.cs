/*
 * Each frame, while enabled and not yet hit, tests its box area against opMask. It reports the
 * first contact point to the parent fighter's hitOpponent, and re-enabling re-arms it.
 */
using UnityEngine;

public class CheckAtkCollider : MonoBehaviour {
	BaseCharacter parent;
	public LayerMask opMask = 0;
	BoxCollider2D _box;
	Transform _trans;
	bool _isHit;
	
	void OnEnable()
	{
		_isHit = false;
	}
	
	void Awake()
	{
		parent = GetComponentInParent<BaseCharacter>();
		_box = GetComponent<BoxCollider2D>();
		_trans = transform;
	}
	
	void Update()
	{
		checkHit();
	}
	
	void checkHit ()
	{
		if (!_isHit) {
			RaycastHit2D hit = Physics2D.BoxCast(_trans.position, _box.size, _trans.eulerAngles.z, Vector2.zero, 0f, opMask);
			if (hit != null && hit.collider != null) {
				parent.hitOpponent(hit.point);
				_isHit = true;
			}
		}
	}
	
}
