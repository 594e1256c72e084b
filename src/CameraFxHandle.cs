/*
 * Drives an orthographic follow camera for two player transforms. SetP must run first; until then
 * Update does nothing. Each frame it frames both players, or only the one chosen by ShowP1 or
 * ShowP2 (ResetShow returns to both). It picks an orthographic size of 130, or 175 when the
 * players are too far apart, and a centre kept inside the MapInfo bounds. It then eases the camera
 * toward both. Shake requests are passed to the child CameraShake.
 */
using UnityEngine;

public class CameraFxHandle : SingletonMono<CameraFxHandle>
{	
	
	Camera _camera;
	CameraShake _shake;

	private bool isInit = false;

	Transform __transform;
	Transform player1;//玩家1
	Transform player2;//玩家2

	Vector3 destPos;
	float destOrt;
	readonly float camaraMaxOrSize = 180f;
	float maxHeight;

	bool showP1;
	bool showP2;
	MapInfo mapInfo; 

	void Update()
	{
		if (isInit)
			UpdateTarget ();
	}
	// Use this for initialization
	/// <summary>
	/// 相机跟随脚本
	/// </summary>
	public void SetP (Transform p1_, Transform p2_) {
		mapInfo = GameObject.FindGameObjectWithTag ("MAP").GetComponent<MapInfo> ();

		__transform = transform;
		destPos = transform.position;
		destOrt = 130f;
		_camera = Camera.main;
		_shake = GetComponentInChildren (typeof(CameraShake)) as CameraShake;
		// The 180 width limit is scaled by aspect ratio, e.g. 180 * 1080 / 1920 = 101.25 on a
		// 1920x1080 screen.
		maxHeight = camaraMaxOrSize * Screen.height / Screen.width;

		player1 = p1_;
		player2 = p2_;

		showP1 = false;
		showP2 = false;
	
		isInit = true;
	}

	public void ShowP1()
	{
		showP1 = true;
		showP2 = false;
	}

	public void ShowP2()
	{
		showP1 = false;
		showP2 = true;
	}

	void UpdateTarget()
	{
		Vector3 t1 = player1.position;
		Vector3 t2 = player2.position;
		if (showP1) {
			t2 = t1;
		}else if (showP2) {
			t1 = t2;
		}

		float dy = Mathf.Abs (t1.y - t2.y);
		float dx = Mathf.Abs (t1.x - t2.x);
		if (dy > maxHeight || dx > camaraMaxOrSize) {
			destOrt = 175f;
		} else {
			destOrt = 130f;
		}


		float height = _camera.orthographicSize * 2f;
		float width = height * Screen.width / Screen.height;

		Vector3 destPossion = (t1 + t2) / 2;//lookat

		// If t2 is more than half a view width from the camera, the centre is shifted so t1 stays
		// in view with a 5-unit margin.
		if (Mathf.Abs (t2.x - __transform.position.x) > width / 2f) {
			if (t1.x > t2.x) {
				destPossion.x = t1.x - width / 2f + 5;
			} else {
				destPossion.x = t1.x + width / 2f - 5;
			}
		}

		if (Mathf.Abs (t2.y - __transform.position.y) > height / 2f) {
			if (t1.y > t2.y) {
				destPossion.y = t1.y - height / 2f + 20;
			} else {
				destPossion.y = t1.y + height / 2f - 20;
			}
		}

		// The bottom edge is kept at or above ground - 60, then the top edge at or below sky + 20;
		// when both cannot hold, the sky clamp runs last and wins.
		float dis = destPossion.y - height / 2f - (mapInfo.ground - 60);
		if (dis < 0)
			destPossion.y -= dis;
		
		dis = destPossion.y + height / 2f - (mapInfo.sky + 20);
		if (dis > 0)
			destPossion.y -= dis;

		dis = destPossion.x - width / 2f - (mapInfo.left - 20);
		if (dis < 0)
			destPossion.x -= dis;

		dis = destPossion.x + width / 2f - (mapInfo.right + 20);
		if (dis > 0)
			destPossion.x -= dis;
		destPossion.z = -30f;
		destPos = destPossion;

		_camera.orthographicSize = Mathf.Lerp (_camera.orthographicSize, destOrt, Time.deltaTime * 7f);
		// MoveTowards moves at most 10 units per frame whatever the frame time, while the size
		// lerp scales with deltaTime.
		__transform.position = Vector3.MoveTowards (__transform.position, destPos, 10);
	}

	/// <summary>
	/// 镜头抖动
	/// </summary>
	public void ShakeNormal()
	{
		_shake.Shake ();
	}

	/// <summary>
	/// 镜头抖动（短）
	/// </summary>
	public void ShakeShort()
	{
		_shake.ShakeShort ();
	}

	/// <summary>
	/// 镜头重置展示
	/// </summary>
	public void ResetShow()
	{
		showP1 = false;
		showP2 = false;
	}
}
