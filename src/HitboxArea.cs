/*
 * Links a hit region to the BaseCharacter found on it or above it in the hierarchy.
 */
using UnityEngine;

public class HitboxArea : MonoBehaviour {
	[HideInInspector]
	public BaseCharacter parent;
	
	void Awake()
	{
		parent = GetComponentInParent<BaseCharacter>();
	}
}
