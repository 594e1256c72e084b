/*
 * Drives a character HUD with an avatar sprite, an HP fill bar, a ki percentage label and a
 * trailing delayed bar that catches up with the HP bar after a pause.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;
using DG.Tweening;

public class Hub : MonoBehaviour {
	public Image IMG_AVATAR;
	public Image IMG_HP;
	public Image IMG_DELAYHP;
	public Text TXT_KI;

	private const float delayTime = 0.8f;
	private float currentDelay;

	public void SetAvatar(string image)
	{
        IMG_AVATAR.sprite = Resources.Load<Sprite>(string.Format("UI/MenuAvatar/{0}",image));
	}

    public void SetHp(float hp_)
    {
		// If HP rose or the catch-up timer had run out, the trailing bar first snaps to the old HP
		// value. Each update then restarts the 0.8 s timer.
		if (IMG_HP.fillAmount > IMG_DELAYHP.fillAmount || currentDelay < 0)
			IMG_DELAYHP.fillAmount = IMG_HP.fillAmount;
		currentDelay = delayTime;
        IMG_HP.fillAmount = hp_;
    }

	public void SetKi(float ki_)
	{
		TXT_KI.text = string.Format("{0}%", (int)ki_);
	}

    public void SetAvatar(Sprite spr)
    {
        IMG_AVATAR.sprite = spr;
    }

	void Update()
	{
		currentDelay -= Time.deltaTime;
		// Once no update has come for 0.8 s, the trailing bar drains by 0.001 per frame and stops
		// at the HP fill, so going from 1.0 to 0.6 takes 400 frames.
		if(currentDelay < 0)
			IMG_DELAYHP.fillAmount = Mathf.Max(IMG_HP.fillAmount,IMG_DELAYHP.fillAmount - 0.001f);
	}
}
