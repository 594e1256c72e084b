/*
 * Battle loading screen that fades in, loads the battle scene asynchronously while showing percent
 * progress, and fades out and deactivates when hidden.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
public class LoadBattle : MonoBehaviour
{
    public CanvasGroup canv;
    public Text progressTx;
	public Image LoadingImage;
    public void EnterBattle(System.Action _callback)
    {
        gameObject.SetActive(true);
        //show
		LoadingImage.DOFade(1f, 0.3f);
		// The scene load and the callback both wait for the canvas fade to finish, so they start
		// only once the screen is fully opaque.
		canv.DOFade(1f, 0.3f).OnComplete(() => 
			{
				StartCoroutine(ShowLoad());
				_callback();
			});
		
    }

	public void HideLoadBattle()
	{
		LoadingImage.DOFade(0f, 0.3f);
		canv.DOFade(0f, 0.3f).OnComplete(() => {
			Hided();
		});
	}

    IEnumerator ShowLoad()
    {
        var load = SceneManager.LoadSceneAsync(SceneIndex.Battle);
		int progress = 0;
        while (progress < 100)
        {
            // Progress is cut down to a whole percent, and the loop ends only once that integer
            // reaches 100.
            progress = (int) (load.progress * 100);
            progressTx.text = string.Format("{0}%", progress);
            yield return null;
        }
    }

    void Hided()
    {
        gameObject.SetActive(false);
    }


}
