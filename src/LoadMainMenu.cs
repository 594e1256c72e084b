/*
 * Loading screen for any scene index. It fades in, loads that scene asynchronously with a percent
 * label, and fades out and deactivates when hidden.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
public class LoadMainMenu : MonoBehaviour
{
	public CanvasGroup canv;
	public Text progressTx;
	public Image LoadingImage;

	public void ShowBackground(int _insceneIndex)
	{
		gameObject.SetActive(true);
		//show
		LoadingImage.DOFade (1f, 0.3f);
		canv.DOFade (1f, 0.3f).OnComplete (() => 
			{
				// The load starts only after the canvas has fully faded in.
				StartCoroutine(LoadView(_insceneIndex));
			});
						
	}

	IEnumerator LoadView(int _index)
	{
		var load = SceneManager.LoadSceneAsync(_index);
		int progress = 0;
		while (progress<100)
		{
			progress = (int)(load.progress*100);
			progressTx.text = string.Format("{0}%", progress);
			yield return null;
		}
	}

	public void HideBackground()
	{
		LoadingImage.DOFade (0f, 0.3f);
		canv.DOFade (0f, 0.3f).OnComplete (() => {
			Hided();
		});
	}

	void Hided()
	{
		gameObject.SetActive(false);
	}
}
