/*
 * Drives a loading overlay. A coroutine shows the panel, plays a fade animation, loads a scene
 * asynchronously while filling a progress bar, and holds activation until a short delay has
 * passed. Each scene's first instance registers as the static handle on which others start the
 * coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingHandler : MonoBehaviour {

    public static LoadingHandler loading;

	public GameObject fade;
	public Image processbar;

	void Awake()
	{
		if (loading == null)
        {
            loading = this;
        }
        else if(loading != this)
		{
			Destroy(gameObject);
		}
	}

	public IEnumerator HandleLoading(string sceneName, float waitTime = 0.2f)
	{
		Debug.Log("HandleLoading....");
        processbar.transform.parent.transform.parent.transform.gameObject.SetActive(true);

        Animator fadeOut = fade.GetComponent<Animator>();
		if(fadeOut != null)
		{
			fadeOut.SetBool("isFadeOut",false);
			fadeOut.SetBool("isFadeOut",true);
		}
		processbar.fillAmount = 0f;
		yield return new WaitForSeconds(waitTime/10f);

		AsyncOperation async = Application.LoadLevelAsync(sceneName);
		async.allowSceneActivation = false;
		// While activation is held, Unity stops reporting progress near 0.9, so the loop exits
		// there rather than waiting for 1.
		while(async.progress < 0.89)
		{
			processbar.fillAmount = async.progress;
			yield return null;
		}
		yield return new WaitForSeconds(waitTime);
        
		processbar.fillAmount = 1f;
        async.allowSceneActivation = true;
        yield return null;
    }
}
