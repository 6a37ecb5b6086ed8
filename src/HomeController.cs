/*
 * Sets up the home screen when its scene starts: it marks gameplay as inactive, rescales the
 * title, menu bar and bottom panel to the device aspect ratio, applies the stored music and sound
 * on/off settings, and starts the home music. When the internet is reachable, a coroutine waits
 * for a Vungle video ad and then shows one of two button groups. ratioScale is a static value that
 * MenuController recomputes with the same formula.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class HomeController : MonoBehaviour
{

    /// <summary>
    /// Reference portrait resolution. At its height-to-width ratio (854/480 ≈ 1.779), ratioScale
    /// comes out as 1.
    /// </summary>
    public static readonly Vector2 BASE_SCREEN_SIZE = new Vector2(480, 854);
    public static float ratioScale = 1f;
    /// <summary>
    /// Limit on the polling passes in HandleSetEnableButton. Each pass waits one second, so the
    /// wait lasts about 30 seconds; MenuController passes the same limit to VGLib.
    /// </summary>
    public static readonly int secondsForLoadVideo = 30;

	public GameObject title;
	public GameObject menuBar;
	public GameObject bottom;

	public GameObject group1;
	public GameObject group2;


    public VGAdsController vGAdsController;

    #region
    public GameObject btnFacebookLogin;
    public GameObject btnFacebookLogout;

    #endregion

    // Use this for initialization
    void Start ()
    {
        GamePlayController.isGamePlay = false;

        SetScaleHome();

        LoadAudioSetting();

        if (VGLib.vgLib.IsInternetConnection())
        {
            StartCoroutine(HandleSetEnableButton());
        }

        MusicController.music.PlayOnHome();
    }

    /// <summary>
    /// Polls once per second until an ad is available or the limit is reached. It then shows group1
    /// only if an ad is ready and the video reward is above zero coins, and shows group2 in every
    /// other case.
    /// </summary>
    private IEnumerator HandleSetEnableButton()
    {
        int count = 0;
        while (!Vungle.isAdvertAvailable() && count < secondsForLoadVideo)
        {
            count++;

            yield return new WaitForSeconds(1f);
        }

        if (Vungle.isAdvertAvailable() && VGLib.vgLib.rewardInfo.video_reward.coin > 0)
        {
            group1.SetActive(true);
            group2.SetActive(false);
        }
        else
        {
            group1.SetActive(false);
            group2.SetActive(true);
        }

        yield return null;
    }

    void SetScaleHome()
	{
		// Example: a 1080x2340 screen gives 2.167 / 1.779 ≈ 1.22, so taller screens enlarge the
		// panels. The new scales multiply the existing ones, so running this twice in one scene
		// would compound them.
		ratioScale = (float)Screen.height / (float)Screen.width / (BASE_SCREEN_SIZE.y / BASE_SCREEN_SIZE.x);

		title.transform.localScale = new Vector3(title.transform.localScale.x * ratioScale, title.transform.localScale.y * ratioScale, 1);

		menuBar.transform.localScale = new Vector3(menuBar.transform.localScale.x * ratioScale, menuBar.transform.localScale.y * ratioScale, 1);

		bottom.transform.localScale = new Vector3(bottom.transform.localScale.x * ratioScale, bottom.transform.localScale.y * ratioScale, 1);

		// Bottom's x position is divided by the ratio while y stays as it was, and z is forced to
		// 1.
		bottom.transform.localPosition = new Vector3(bottom.transform.localPosition.x * (1/ratioScale) , bottom.transform.localPosition.y, 1);
	}

    void LoadAudioSetting()
    {

        string strMusicState = mellania.DataUtil.GetData(AudioSetting.MUSIC);

        // Only an exact match with OFF_STATE mutes; any other stored value turns the audio on.
        if (AudioSetting.OFF_STATE.Equals(strMusicState))
        {
            MusicController.music.MusicOff();

        }
        else
        {
            MusicController.music.MusicOn();
        }


        string strSoundState = mellania.DataUtil.GetData(AudioSetting.SOUND);

        if (AudioSetting.OFF_STATE.Equals(strSoundState))
        {
            SoundController.sound.SoundOff();
        }
        else
        {
            SoundController.sound.SoundOn();

        }
    }

    public void GotoHome()
    {
        Application.LoadLevel("Home");
    }



    public void HandleMoreApp()
    {
        vGAdsController.MoreAppShow();
    }

 
}
