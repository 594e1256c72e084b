/*
 * Slides an object every frame along moveDirection at speed units per second.
 */
using UnityEngine;
using PathologicalGames;

public class AutoMoveFX : MonoBehaviour {

	public Vector3 moveDirection;
	public float speed;

	Transform _transform;

	void Start()
	{
		_transform = transform;
	}

	// Update is called once per frame
	void Update () {

		// moveDirection is not normalized, so its length multiplies speed.
		Vector3 velocity = moveDirection * speed * Time.deltaTime;
		_transform.position += velocity;
	}
}
