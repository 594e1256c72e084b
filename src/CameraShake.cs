/*
 * Jitters its transform's local position and z rotation around the offset captured in OnEnable
 * while a timer runs, then snaps back. Amplitude drops by 2 per second, so a default Shake goes
 * from 0.7 to about 0.1 over its 0.3 seconds.
 */
using UnityEngine;

/// <summary>
/// 摄像机抖动效果
/// </summary>
public class CameraShake : MonoBehaviour {
	public float maxShakeAmount = 0.7f;
	
	Transform thisTransform;
	
	float shake = 0;
	float shakeAmount = 0;
	Vector3 orginDelta;
	
	void Update () {
		
		// While the game is paused, the shake freezes in its current pose and its timer stops.
		if (Time.timeScale == 0f)
		{
			return;
		}

		if (shake > 0) {
			thisTransform.localPosition = orginDelta + Random.insideUnitSphere * shakeAmount;
			Vector3 rot = Vector3.zero;
			
			rot.z = Random.value * shakeAmount;
			thisTransform.localEulerAngles = rot;
			
			shake -= Time.deltaTime;
			shakeAmount -= Time.deltaTime * 2f;
		}else {
			shake = 0f;
			thisTransform.localPosition = orginDelta ;
			thisTransform.localEulerAngles = Vector3.zero;
		}
	}
	void OnEnable()
	{
		orginDelta = thisTransform.localPosition;
	}

	public void Shake()
	{
		shakeAmount = maxShakeAmount;
		shake = 0.3f;
	}
	/// <summary>
	/// 抖动（短）
	/// </summary>
	public void ShakeShort()
	{
		shakeAmount = maxShakeAmount/2f;
		shake = 0.15f;
	}
	
	void Awake () {
		thisTransform = transform.GetComponent(typeof(Transform)) as Transform;
	}
}
