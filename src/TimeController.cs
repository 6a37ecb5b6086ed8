/*
 * Routes bonus-time and clock-animation requests to the handler for the game mode in
 * InitGamePlay.GAME_MODE. Arcade, challenge and action each have their own handler, while puzzle
 * mode and unmatched modes do nothing. Other scripts reach this class through the static
 * timeController, which Awake sets.
 */
using UnityEngine;

public class TimeController : MonoBehaviour
{
    public static TimeController timeController;
    public ArcadeHandler arcadeHandler;
    public ChallengeHandler challengeHandler;
    public ActionHandler actionHandler;
    public int bonusTime;
    /// <summary>
    /// These clock values are passed unchanged, together with bonusTime, to whichever mode's
    /// HandleBonusTime coroutine runs.
    /// </summary>
    private float timeMoveClock = 6f;
    private Vector3 clockScale = new Vector3(0.5f, 0.5f, 1f);
    public static readonly float clockScaleWhenBonusDuration = 0.25f;

    void Awake()
    {
        // Only the first instance is stored. A later instance is not destroyed; it stays alive
        // while the static field keeps pointing at the first one.
        if (timeController == null)
        {
            timeController = this;
        }
    }

    public void BonusTime(GameObject obj)
    {
        // The coroutine runs on this component, so it stops if this object is disabled or
        // destroyed.
        if (InitGamePlay.GAME_MODE.Equals(InitGamePlay.ARCADE))
        {
            StartCoroutine(arcadeHandler.HandleBonusTime(obj, clockScale, timeMoveClock, bonusTime));
        }
        else if (InitGamePlay.GAME_MODE.Equals(InitGamePlay.PUZZLE))
        {

        }
        else if (InitGamePlay.GAME_MODE.Equals(InitGamePlay.CHALLENGE))
        {
            StartCoroutine(challengeHandler.HandleBonusTime(obj, clockScale, timeMoveClock, bonusTime));
        }
        else if (InitGamePlay.GAME_MODE.Equals(InitGamePlay.ACTION))
        {
            StartCoroutine(actionHandler.HandleBonusTime(obj, clockScale, timeMoveClock, bonusTime));
        }
        // Runs after the mode check in every case, even when no coroutine was started.
        SoundController.sound.GetTime();
    }

    /// <summary>
    /// Forwards the flag to the current mode's handler. Puzzle mode and unmatched modes ignore it.
    /// </summary>
    public void SetClockAnimation(bool val)
    {
        if (InitGamePlay.GAME_MODE.Equals(InitGamePlay.ARCADE))
        {
            arcadeHandler.SetClockAnimation(val);
        }
        else if (InitGamePlay.GAME_MODE.Equals(InitGamePlay.PUZZLE))
        {

        }
        else if (InitGamePlay.GAME_MODE.Equals(InitGamePlay.CHALLENGE))
        {
            challengeHandler.SetClockAnimation(val);
        }
        else if (InitGamePlay.GAME_MODE.Equals(InitGamePlay.ACTION))
        {
            actionHandler.SetClockAnimation(val);
        }
    }
}
