/*
 * Scrolls the sprite material's texture horizontally, by speed times elapsed game time, for a
 * looping background.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
	private SpriteRenderer spriteRenderer;

	public float speed = 0.5f;

	private Vector2 offset = new Vector2(0f, 0f);

	private void Start()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	private void Update()
	{
		offset.x = Time.time * speed;
		spriteRenderer.material.mainTextureOffset = offset;
	}
}
