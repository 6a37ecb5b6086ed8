using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A mode's clock: an object with an Animator, showing the remaining time in a Text. Each timed
/// mode has its own handler, which TimeController calls.
/// </summary>
public class ClockHandler : MonoBehaviour
{
    public GameObject clock;
    public Text timeText;
    public int remainingTime;

    private float clockScaleWhenBonus = 1.2f;

    /// <summary>
    /// Moves the bonus piece to the clock at timeMoveClock units a second while it shrinks to
    /// clockScale, destroys it there, adds bonusTime seconds, and enlarges the clock for
    /// TimeController.clockScaleWhenBonusDuration.
    /// </summary>
    public IEnumerator HandleBonusTime(GameObject obj, Vector3 clockScale, float timeMoveClock, int bonusTime)
    {
        Vector3 start = obj.transform.position;
        Vector3 startScale = obj.transform.localScale;
        Vector3 target = clock.transform.position;
        float distance = Vector3.Distance(start, target);
        float moved = 0f;
        while (moved < distance)
        {
            moved += timeMoveClock * Time.deltaTime;
            obj.transform.position = Vector3.Lerp(start, target, moved / distance);
            obj.transform.localScale = Vector3.Lerp(startScale, clockScale, moved / distance);
            yield return null;
        }
        Destroy(obj);

        remainingTime += bonusTime;
        timeText.text = remainingTime.ToString();

        Vector3 scale = clock.transform.localScale;
        clock.transform.localScale = scale * clockScaleWhenBonus;
        yield return new WaitForSeconds(TimeController.clockScaleWhenBonusDuration);
        clock.transform.localScale = scale;
    }

    public void SetClockAnimation(bool val)
    {
        clock.GetComponent<Animator>().SetBool("isAnimation", val);
    }
}
