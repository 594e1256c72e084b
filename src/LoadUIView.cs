/*
 * Fade overlay that fades in and then runs an optional callback, or fades out, runs the callback
 * and deactivates.
 */
using UnityEngine;
using DG.Tweening;
public class LoadUIView : MonoBehaviour
{

    public CanvasGroup canv;
    public void StartoadView(System.Action _callback=null)
    {
        gameObject.SetActive(true);
		canv.DOFade(1f, 0.3f).OnComplete(() => {
			if(_callback!=null)
				_callback();
		});
    }

    public void EndLoadView(System.Action _callback=null)
    {
        canv.DOFade(0f, 0.3f).OnComplete(() => { 
            if(_callback != null)
                _callback();
            // Deactivation comes after the callback, so the object is still active while the
            // callback runs.
            this.gameObject.SetActive(false);
            });
    }

}
