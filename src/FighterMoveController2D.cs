/*
 * Moves a fighter inside the bounds of the MapInfo on the object tagged "MAP". move and moveATK
 * shorten each step so the body box stops at the left, right, sky or ground line, and moveATK also
 * stops short of anything on EnemyMask. Both derive velocity from the step actually taken. Update
 * rebuilds collisionState once per frame by comparing the position with the bounds; this state
 * backs isGrounded, hitWall and the other flags, and also toggles the shadow.
 */
using UnityEngine;
using System;
public class FighterMoveController2D : MonoBehaviour {

	MapInfo _mapInfo;
	public Vector2 colliderSize;
	private BoxCollider2D _box;


	public class CharacterCollisionState2D
	{
		public bool right;
		public bool left;
		public bool above;
		public bool below;
		public bool becameGroundedThisFrame;
		public bool wasGroundedLastFrame;


		public void reset()
		{
			right = left = above = below =becameGroundedThisFrame = false;
		}

		public bool hasCollision()
		{
			return below || right || left || above;
		}
	}


	public LayerMask EnemyMask = 0;


	Transform _trans, _shadow;

	// the board between the ray origin and the edge of the character's bounds. Used for ray start/length calculations.
	const float kSkinWidth = 2f;


	[System.NonSerialized]
	[HideInInspector]
	public Vector2 velocity;

	public bool isGrounded {
		get {
			return collisionState.below;
		}
	}

	public bool wasGroundedLastFrame {
		get {
			return collisionState.wasGroundedLastFrame;
		}
	}


	public bool hitWall {
		get {
			return collisionState.left || collisionState.right;
		}
	}

	public bool hitSky {
		get {
			return collisionState.above;
		}
	}

	public bool becameGroundedThisFrame {
		get {
			return collisionState.becameGroundedThisFrame;
		}
	}


	[System.NonSerialized]
	[HideInInspector]
	public CharacterCollisionState2D collisionState = new CharacterCollisionState2D();


	// Use this for initialization
	void Awake () {
		_trans = transform;
		// Needs a MapInfo on an object tagged "MAP" and a child named "BODY" with a BoxCollider2D.
		// The SHADOW child may be absent.
		_mapInfo = GameObject.FindGameObjectWithTag("MAP").GetComponent<MapInfo>();
		_box = _trans.Find("BODY").GetComponent<BoxCollider2D>();
		_shadow = _box.transform.Find("SHADOW");
	}

	// Update is called once per frame
	void Update () {
		// Copied before reset, because reset clears below and the previous value would be lost;
		// reset leaves wasGroundedLastFrame alone.
		collisionState.wasGroundedLastFrame = collisionState.below;
		collisionState.reset();
		CheckMapCollider();
		if(!collisionState.wasGroundedLastFrame && collisionState.below) {
			collisionState.becameGroundedThisFrame = true;
		}
		
		if (_shadow != null) {
			_shadow.gameObject.SetActive(isGrounded);
			// Keeps the shadow's world x axis pointing right, whatever rotation the body has.
			_shadow.right = Vector3.right;
		}
	}

	public void CheckMapCollider() {
		// Uses the inspector's colliderSize, while the move clamps use the BODY box size.
		Vector2 halfSize = colliderSize / 2* 1f;
		// A gap under kSkinWidth counts as contact. With ground 0 and half height 10, y 11.5
		// leaves 1.5 and sets below, while y 12 leaves 2 and does not.
		if (_trans.position.y - halfSize.y - _mapInfo.ground < kSkinWidth) {
			collisionState.below = true;
		}

		if (_mapInfo.sky - (_trans.position.y + halfSize.y) < kSkinWidth) {
			collisionState.above = true;
		}

		if (_trans.position.x - halfSize.x - _mapInfo.left < kSkinWidth) {
			collisionState.left = true;
		}

		if (_mapInfo.right - (_trans.position.x + halfSize.x) < kSkinWidth) {
			collisionState.right = true;
		}
	}


	public Vector2 CalDashPosition(Vector2 opPos)
	{
		// Picks a random direction and scales it to length 20. It returns that offset; opPos
		// changes only locally.
		Vector2 direction =new Vector2(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f,1f));
		direction.Normalize();
		direction *= 20;

		opPos += direction;
		return direction;
	}
	
	public void move( Vector2 deltaMovement)
	{

		if(deltaMovement.x != 0) {
			checkMapbound(ref deltaMovement);
		}
		
		if (deltaMovement.y != 0) {
			checkMapHeight(ref deltaMovement);
		}
		
		_trans.Translate(deltaMovement, Space.World);
		
		//we can calculate our velocity here for external sources to use
		if (Time.deltaTime > 0)
			velocity = deltaMovement / Time.deltaTime;
	}

	public void moveATK( Vector2 deltaMovement)
	{
		if(deltaMovement.x != 0) {
			checkMapbound(ref deltaMovement);
		}
		
		if (deltaMovement.y != 0) {
			checkMapHeight(ref deltaMovement);
		}
		
		if (deltaMovement.x != 0 || deltaMovement.y != 0) {
			checkOpositeDirectionToKeepDistance(ref deltaMovement);
		}
		
		_trans.Translate(deltaMovement, Space.World);
		
		//we can calculate our velocity here for external sources to use
		if (Time.deltaTime > 0)
			velocity = deltaMovement / Time.deltaTime;
	}

	void checkOpositeDirectionToKeepDistance(ref Vector2 deltaMovement) 
	{
		//Check opposite position
		Vector2 pos 	 = _trans.position;
		
		//Get center
		float dist 		= Mathf.Sqrt(deltaMovement.SqrMagnitude());
		float distToCenter;
		distToCenter  = _box.size.x / 2f * 1f;
		
		float distToTarget = dist + distToCenter;
		// Casts from the centre along the step and reaches half the box width further, so the
		// front edge is covered.
		RaycastHit2D hit = Physics2D.Raycast(pos, deltaMovement, distToTarget, EnemyMask);
		
		if (hit) {
			float distance = Vector2.Distance(pos, hit.point);
			if (distance > distToCenter) {	
				float distanceFromEdge = distance - distToCenter;
				// Example: a step of 10, half width 5 and a hit 12 away leave a gap of 7, so scale
				// is 0.7 and the step shrinks to 7. A hit within half width stops the movement
				// entirely.
				float scale = distanceFromEdge / dist;
				deltaMovement.x = deltaMovement.x * scale;
				deltaMovement.y = deltaMovement.y * scale;
			} else 
			{
				deltaMovement = Vector2.zero;
			}
		}
	}
	
	void checkMapbound(ref Vector2 deltaMovement) 
	{
		Vector2 size = _box.size / 2 * 1f;
		bool _directionRight = deltaMovement.x > 0;
		if (_directionRight) {
			float xPosCenter =  _trans.position.x + size.x;
			// Example: right 100, centre x 85 and half width 10 put the edge at 95. A step of 8
			// would reach 103, so it becomes 5 and the edge lands on 100.
			if (xPosCenter + deltaMovement.x > _mapInfo.right) {
				deltaMovement.x = _mapInfo.right - xPosCenter;
			}
		} else {
			float xPosCenter =  _trans.position.x - size.x;
			if (xPosCenter + deltaMovement.x < _mapInfo.left) {
				deltaMovement.x = _mapInfo.left - xPosCenter;
			}
		}
	}
	
	void checkMapHeight(ref Vector2 deltaMovement) 
	{
		Vector2 size = _box.size / 2 * 1f;
		bool _directionUp = deltaMovement.y > 0;
		if (_directionUp) {
			float yPosCenter =  _trans.position.y + size.y;
			if (yPosCenter + deltaMovement.y > _mapInfo.sky) {
				deltaMovement.y = _mapInfo.sky - yPosCenter;
			}
		} else {
			float yPosCenter =  _trans.position.y - size.y;
			if (yPosCenter + deltaMovement.y < _mapInfo.ground) {
				deltaMovement.y = _mapInfo.ground - yPosCenter;
			}
		}
	}
}
