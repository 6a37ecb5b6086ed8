/*
 * Runs the in-level flow of a Unity scene. It pauses and resumes on Escape, focus changes and
 * buttons, and shows the win, failure, rate and invite dialogs when LoadGameCompleteDlg or
 * LoadGameFailureDlg is called. State is shared through the static flags isPlay, isWin, isFail and
 * isGamePlay, and through the static gamePlayController reference that Start sets. A win plays the
 * chef animation and then shows either the rate dialog or the complete and share dialogs. RateApp
 * and CloseRate both lead from the rate dialog to that same complete dialog, and most button
 * handlers show an interstitial and request the next one before acting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class GamePlayController : MonoBehaviour
{
	/// <summary>
	/// PlayerPrefs key for the count of completed levels since the rate dialog last appeared;
	/// CheckPopupRateDlg reads it, increments it and writes it back.
	/// </summary>
	private const string PASSED_NUMBER_KEY = "PASSED_NUMBER_KEY";

	public CartController cartController;
	public string linkimage;
	public Texture2D imageGame;

	/// <summary>
	/// Pause clears this flag and continue sets it, but Start leaves it unchanged, so pausing only
	/// works once it has been set to true.
	/// </summary>
	public static bool isPlay;
	public static bool isWin;
	public static bool isFail;
	public static bool isGamePlay;

	/// <summary>
	/// True while the pause dialog is open, so that Escape alternates between pausing and
	/// continuing.
	/// </summary>
	private bool isEscape;

	public GameObject gamePauseDlg;
	public GameObject gameCompleteDlg;
	public GameObject shareapp;
	public GameObject gameFailureDlg;

	public GameObject inviteDlg;

	public GameObject rateDlg;

	public GameObject chefWinPrefab;
	public GameObject chefFailPrefab;

	public static bool isShowRate = false;

	/// <summary>
	/// Seconds each chef animation instance lives before it is destroyed and the following dialog
	/// starts.
	/// </summary>
	private float chefWinAnimationDuration = 2.068f;
	private float chefFailAnimationDuration = 4.120f;

	private float loadAdDuration = 0.3f;

	/// <summary>
	/// Default number of levels to pass before the rate dialog shows; it is replaced by the remote
	/// rate_condition whenever that value parses.
	/// </summary>
	private int levelCondition = 10;

	public static GamePlayController gamePlayController = null;

	// Use this for initialization
	void Start ()
	{
		isWin = false;
		isFail = false;
		isGamePlay = true;
		gamePlayController = this;
	}

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Escape is ignored once the level is won or failed, and while a reset or an
			// instruction is running.
			if (!isWin && !isFail && !ItemEventHandler.reseting && !SupportController.support.instructing && !ComboController.instructing) {
				// Escape pauses only while playing and not already paused, and resumes only while
				// paused; every other combination does nothing.
				if (!isEscape && isPlay) {
					isEscape = true;
					HandleGamePauseBtn ();
				} else if (isEscape && !isPlay) {
					HandleGameContinueBtn ();
					isEscape = false;
				}
			}
		}
	}

	private void OnApplicationFocus (bool focusStatus)
	{
		Debug.Log ("OnApplicationFocus: " + focusStatus);
		// Any focus change during live play opens the pause dialog; because the pause clears
		// isPlay, a repeated call only reaches the ad calls.
		if (isPlay && !isWin && !isFail) {
			HandleGamePauseBtn ();
		}
	}

	public void HandleGamePauseBtn ()
	{
		Debug.Log ("HandleGamePauseBtn");
		// The ad calls run before the check below, so an interstitial is shown even when the pause
		// itself is skipped.
		AdmobSetting.instance.showinterstitial ();
		AdmobSetting.instance.reqestInterstitial ();

		if (isPlay && !ItemEventHandler.reseting) {
			SoundController.sound.Click ();
			TimeController.timeController.SetClockAnimation (false);
			isPlay = false;
			isEscape = true;
			StartCoroutine (PopupController.popup.DropInDialog (gamePauseDlg, PopupController.dropInDuration));
		}
	}

	public void HandleGameContinueBtn ()
	{
		Debug.Log ("HandleGameContinueBtn");
		isPlay = true;
		isEscape = false;
		SoundController.sound.Click ();
		TimeController.timeController.SetClockAnimation (true);
		StartCoroutine (PopupController.popup.DropOutDialog (gamePauseDlg, PopupController.dropOutDuration, false));
	}

	public void HandleGameReplayBtn ()
	{
		AdmobSetting.instance.showinterstitial ();
		AdmobSetting.instance.reqestInterstitial ();
		Debug.Log ("HandleGamePauseBtn");
		SoundController.sound.Click ();
		gamePauseDlg.SetActive (false);
		gameCompleteDlg.SetActive (false);
		gameFailureDlg.SetActive (false);
		StartCoroutine (LoadingHandler.loading.HandleLoading ("GamePlay", 0.2f));
	}

	public void HandleHomeBtn ()
	{

		AdmobSetting.instance.showinterstitial ();
		AdmobSetting.instance.reqestInterstitial ();
		Debug.Log ("HandleGamePauseBtn");
		SoundController.sound.Click ();
		Application.LoadLevel ("Home");
	}

	public void HandleNextLevelBtn ()
	{

		AdmobSetting.instance.showinterstitial ();
		AdmobSetting.instance.reqestInterstitial ();
		Debug.Log ("HandleNextLevelBtn");
		DataLoader.hasPopup = true;
		SoundController.sound.Click ();
		Application.LoadLevel ("MapScene");
	}

	public void LoadGameCompleteDlg ()
	{
		Debug.Log ("LoadGameCompleteDlg");

		gamePauseDlg.SetActive (false);
		StartCoroutine (HandLoadGameCompleteDlg ());
		// Resets timeScale to 1, because the win coroutine's WaitForSeconds calls run on scaled
		// time.
		Time.timeScale = 1f;
		Debug.Log (Time.timeScale);
		VGLib.vgLib.SendLogScreen("Win Screen");
	}

	IEnumerator HandLoadGameCompleteDlg ()
	{
		Debug.Log ("HandLoadGameCompleteDlg");
		GameObject chefWin = (GameObject)Instantiate (chefWinPrefab, chefWinPrefab.transform.position, Quaternion.identity);
		SoundController.sound.LevelCompleteVoice ();
		yield return new WaitForSeconds (chefWinAnimationDuration);

		Destroy (chefWin);
		StartCoroutine (CheckPopupRateDlg ());

		yield return null;
	}

	IEnumerator CheckPopupRateDlg ()
	{
		string statusApp = PlayerPrefs.GetString (MenuController.STARTUP_APP_STATUS_KEY, MenuController.STARTUP_APP_STATUS_NONE);

		// The rate path runs only when the dialog has not been shown this session, the startup
		// status is not the first-run value, and KEY_RATE is still 0.
		if (!isShowRate && !statusApp.Equals (MenuController.STARTUP_APP_STATUS_FIRST) && PlayerPrefs.GetInt (CoinManager.KEY_RATE, 0) == 0) {

			int passedLevel = PlayerPrefs.GetInt (PASSED_NUMBER_KEY, 0);
			// With a stored count of 9 and a condition of 10, the count becomes 10 and the rate
			// dialog shows; with a stored count of 3, the count becomes 4 and the complete dialog
			// shows.
			passedLevel++;

			try {
				// If parsing throws, levelCondition keeps its previous value, which is 10 until a
				// parse succeeds.
				levelCondition = int.Parse (VGLib.vgLib.dataInfo.number_level_passed_to_rate.rate_condition);
			} catch (Exception e) {
				Debug.Log (e.Message);
			}

			// An empty RateURL skips the rate dialog, but the count still grows.
			if (!string.IsNullOrEmpty(VGLib.vgLib.RateURL)  && passedLevel >= levelCondition){
				passedLevel = 0;
				isShowRate = true;
				StartCoroutine (PopupController.popup.DropInDialog (rateDlg, PopupController.dropInDuration));
			} else {
				yield return new WaitForSeconds (loadAdDuration);
				SoundController.sound.LevelComplete ();
				StartCoroutine (PopupController.popup.DropInDialog (gameCompleteDlg, PopupController.dropInDuration));
				StartCoroutine (PopupController.popup.DropInDialog (shareapp, PopupController.dropInDuration));

				// WinUI.LoadUI runs 0.1 s after the complete dialog starts dropping in.
				yield return new WaitForSeconds (0.1f);

				WinUI winUI = gameCompleteDlg.GetComponent<WinUI> ();
				if (winUI != null) {
					winUI.LoadUI ();
				}
			}
				
			// Written after either branch, so the count returns to 0 only when the rate dialog is
			// shown.
			PlayerPrefs.SetInt (PASSED_NUMBER_KEY, passedLevel);

		} else {
			yield return new WaitForSeconds (loadAdDuration);
			SoundController.sound.LevelComplete ();
			StartCoroutine (PopupController.popup.DropInDialog (gameCompleteDlg, PopupController.dropInDuration));
			StartCoroutine (PopupController.popup.DropInDialog (shareapp, PopupController.dropInDuration));

			yield return new WaitForSeconds (0.1f);

			WinUI winUI = gameCompleteDlg.GetComponent<WinUI> ();
			if (winUI != null) {
				winUI.LoadUI ();
			}
		}

		yield return null;
	}

	public void RateApp ()
	{
		VGLib.vgLib.SendEvent("Game Play Rating", "Rating", "Click");
		StartCoroutine (HandleRate ());
	}

	IEnumerator HandleRate ()
	{
		yield return new WaitForSeconds (loadAdDuration);

		StartCoroutine (PopupController.popup.DropOutDialog (rateDlg, PopupController.dropOutDuration, true));
		// The complete dialog starts halfway through the rate dialog's drop-out; CloseRate instead
		// waits for the full drop-out plus loadAdDuration.
		yield return new WaitForSeconds (PopupController.dropOutDuration / 2);
		SoundController.sound.LevelComplete ();
		StartCoroutine (PopupController.popup.DropInDialog (gameCompleteDlg, PopupController.dropInDuration));
		StartCoroutine (PopupController.popup.DropInDialog (shareapp, PopupController.dropInDuration));

		yield return new WaitForSeconds (0.1f);

		WinUI winUI = gameCompleteDlg.GetComponent<WinUI> ();
		if (winUI != null) {
			winUI.LoadUI ();
		}
			
		yield return null;
	}

	public void CloseRate ()
	{
		StartCoroutine (HandleCloseRate ());
	}

	IEnumerator HandleCloseRate ()
	{
		StartCoroutine (PopupController.popup.DropOutDialog (rateDlg, PopupController.dropOutDuration, true));
		yield return new WaitForSeconds (PopupController.dropOutDuration);
		yield return new WaitForSeconds (loadAdDuration);
		SoundController.sound.LevelComplete ();
		StartCoroutine (PopupController.popup.DropInDialog (gameCompleteDlg, PopupController.dropInDuration));
		StartCoroutine (PopupController.popup.DropInDialog (shareapp, PopupController.dropInDuration));

		yield return new WaitForSeconds (0.1f);
		WinUI winUI = gameCompleteDlg.GetComponent<WinUI> ();
		if (winUI != null) {
			winUI.LoadUI ();
		}

		yield return null;
	}

	public void LoadGameFailureDlg ()
	{
		Debug.Log ("LoadGameFailureDlg");
		// Clearing isPlay stops Escape and focus changes from pausing while the failure sequence
		// runs.
		isPlay = false;
		StartCoroutine (HandLoadGameFailureDlg ());
		VGLib.vgLib.SendLogScreen("Lose Screen");
	}

	IEnumerator HandLoadGameFailureDlg ()
	{
		Debug.Log ("HandLoadGameFailureDlg");
		GameObject chefFail = (GameObject)Instantiate (chefFailPrefab, chefFailPrefab.transform.position, Quaternion.identity);
		SoundController.sound.LevelFailVoice();
		// The failure dialog appears chefFailAnimationDuration plus loadAdDuration seconds after
		// the call, about 4.42 s.
		yield return new WaitForSeconds (chefFailAnimationDuration);
		Destroy (chefFail);
		yield return new WaitForSeconds (loadAdDuration);
		SoundController.sound.LevelFail ();
		StartCoroutine (PopupController.popup.DropInDialog (gameFailureDlg, PopupController.dropInDuration));

		yield return null;
	}

	/// <summary>
	/// The invite and failure dialogs swap places: showing one hides the other, and passing false
	/// restores the failure dialog.
	/// </summary>
	public void ShowInviteDlg (bool val)
	{
		inviteDlg.SetActive (val);
		gameFailureDlg.SetActive (!val);
	}

	public void CloseInviteDgl ()
	{
		ShowInviteDlg (false);
	}
}
