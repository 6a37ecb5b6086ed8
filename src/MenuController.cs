/*
 * Runs the main menu. On start it shows the AdMob banner, advances a saved launch status once per
 * app session and rescales the top, menu bar and bottom to the device aspect. When online, it lets
 * VGLib enable the free-coin button after waiting for a video ad. Button handlers set a game mode
 * and leave through LoadMapScene or LoadGamePlay, which start the buttons' move-out animations and
 * wait moveOutTime before changing scene. Game play loads through the LoadingHandler singleton, so
 * one must exist in this scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MenuController : MonoBehaviour {

	public GameObject top;
    public GameObject getCoinBtn;
    public GameObject menuBar;
	public GameObject bottom;
	public GameObject[] menuBtns;

	/// <summary>
	/// Delay in seconds between starting the move-out animations and switching scene.
	/// </summary>
	public float moveOutTime;

    public static readonly string STARTUP_APP_STATUS_KEY = "STARTUP_APP_STATUS_KEY";
    public static readonly string STARTUP_APP_STATUS_NONE = "STARTUP_APP_STATUS_NONE";
    public static readonly string STARTUP_APP_STATUS_FIRST = "STARTUP_APP_STATUS_FIRST";
    public static readonly string STARTUP_APP_STATUS_MORE = "STARTUP_APP_STATUS_MORE";
    public VGAdsController vGAdsController;

    /// <summary>
    /// This flag is static, so it survives scene reloads. Once it is true, the launch status is not
    /// advanced again during this run of the app.
    /// </summary>
    public static bool isFirstTime;


    void Awake()
    {
    }

	// Use this for initialization
	void Start ()
	{

        AdmobSetting.instance.showBanner();

        GamePlayController.isGamePlay = false;

        if (!isFirstTime)
        {
            isFirstTime = true;

            // A missing key reads as NONE. The stored status moves from NONE to FIRST on the first
            // launch and from FIRST to MORE on the second, and MORE then stays as it is.
            string status = PlayerPrefs.GetString(STARTUP_APP_STATUS_KEY, STARTUP_APP_STATUS_NONE);

            if (status.Equals(STARTUP_APP_STATUS_NONE))
            {
                PlayerPrefs.SetString(STARTUP_APP_STATUS_KEY, STARTUP_APP_STATUS_FIRST);
            }
            else if (status.Equals(STARTUP_APP_STATUS_FIRST))
            {
                PlayerPrefs.SetString(STARTUP_APP_STATUS_KEY, STARTUP_APP_STATUS_MORE);
            }
        }

        SetScaleHome ();

        if (VGLib.vgLib.IsInternetConnection())
        {
            StartCoroutine(VGLib.vgLib.HandleSetEnableGetFreeCoinButton(getCoinBtn, HomeController.secondsForLoadVideo, null));
        }

        MusicController.music.PlayOnHome();

        VGLib.vgLib.SendLogScreen("Home Screen");
    }

    void SetScaleHome()
    {
		// Uses the same ratio as HomeController, but here the whole scale vectors are multiplied,
		// so z is scaled as well.
		HomeController.ratioScale = (float)Screen.height / (float)Screen.width / (HomeController.BASE_SCREEN_SIZE.y / HomeController.BASE_SCREEN_SIZE.x);

        menuBar.transform.localScale = menuBar.transform.localScale * HomeController.ratioScale;
		top.transform.localScale = top.transform.localScale * HomeController.ratioScale;
		bottom.transform.localScale = bottom.transform.localScale * HomeController.ratioScale;

    }

	public void GotoHome()
	{
		Debug.Log("GotoMaps...");

		Application.LoadLevel("PreHome");

	}


    public void GotoMaps()
    {
        Debug.Log("GotoMaps...");

        Application.LoadLevel("MapScene");

    }

	public void GotoArcadeMap()
	{
		Debug.Log("GotoArcadeMap...");
		SoundController.sound.Click();

		CameraMovement.SetGameMode(CameraMovement.ARCADE);
		StartCoroutine(LoadMapScene());
	}

	public void GotoPuzzleMap()
	{
		Debug.Log("GotoPuzzleMap...");
		SoundController.sound.Click();

		CameraMovement.SetGameMode(CameraMovement.PUZZLE);
		StartCoroutine(LoadMapScene());
	}

    public void PlayChallengeGame()
    {
        Debug.Log("LoadGamePlay...");
        SoundController.sound.Click();

        InitGamePlay.SetGameMode(InitGamePlay.CHALLENGE);
        // Each mode starts from a fixed level file: challenge from 1_Level0 and action from
        // 0_Level0.
        string fileName = "1_Level0";
        InitGamePlay.SetMapFileName(fileName);

        StartCoroutine(LoadGamePlay());
    }

    public void PlayActionGame()
    {
        Debug.Log("PlayActionGame...");
        SoundController.sound.Click();

        InitGamePlay.SetGameMode(InitGamePlay.ACTION);
		string fileName = "0_Level0";
        InitGamePlay.SetMapFileName(fileName);

        StartCoroutine(LoadGamePlay());

    }

	IEnumerator LoadMapScene()
	{
		Debug.Log("LoadMapScene...");
        DataLoader.hasPopup = false;

		StartCoroutine(MoveOutButtons());
		yield return new WaitForSeconds(moveOutTime);

        // Loads synchronously, without the progress overlay used for game play.
        Application.LoadLevel("MapScene");

        
        
		yield return null;
	}

	IEnumerator LoadGamePlay()
	{
        
        Debug.Log("LoadGamePlay...");
        
        StartCoroutine(MoveOutButtons());

        yield return new WaitForSeconds(moveOutTime);
        

        // Yielding the nested coroutine keeps this one running until scene activation is allowed.
        yield return StartCoroutine(LoadingHandler.loading.HandleLoading("GamePlay", 0.2f));
      
        yield return null;
	}

	IEnumerator MoveOutButtons()
	{
		Debug.Log("MoveOutButtons");
		// Only active buttons that have an Animator get the moveOut flag. The method finishes
		// within one frame, so the callers do the waiting.
		for(int i = 0; i < menuBtns.Length; i++)
		{
			if(menuBtns[i].activeSelf)
			{
				Animator animator = menuBtns[i].GetComponent<Animator>();
				if(animator != null)
				{
					animator.SetBool("moveOut", true);
				}
			}
		}

		yield return null;
	}



    public void HandleMoreApp()
    {
        vGAdsController.ShowSmartMoreApps();

    }




}
