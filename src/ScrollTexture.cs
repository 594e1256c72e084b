using UnityEngine;

public class ScrollTexture : MonoBehaviour {
	public float scrollSpeed = 0.5F;
	private SpriteRenderer spriteRenderer;
		
	// Use this for initialization
	void Start () {
		spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		float offset =  Time.time * scrollSpeed;
        // Reading material makes a per-renderer copy, so other renderers that share the material
        // do not scroll.
        spriteRenderer.material.SetTextureOffset ("_MainTex", new Vector2(offset, 0));
	}
}
