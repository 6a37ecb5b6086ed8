using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drops dialogs in and out of view, and shows the tutorial popups.
/// </summary>
public class PopupController : MonoBehaviour
{
    public static PopupController popup;
    public static float dropInDuration = 0.5f;
    public static float dropOutDuration = 0.4f;

    /// <summary>
    /// Index 0 match 3, 1 match 4, 2 match 5, 3 star, 4 cookie star.
    /// </summary>
    public GameObject[] instructionDlgs;
    public GameObject instructor;
    public GameObject arrow;
    public GameObject blur;

    private Vector3 dropDistance = new Vector3(0f, 20f, 0f);
    private Dictionary<GameObject, Vector3> places = new Dictionary<GameObject, Vector3>();

    void Awake()
    {
        popup = this;
    }

    /// <summary>
    /// Shows the dialog above the view and drops it in to its place over duration.
    /// </summary>
    public IEnumerator DropInDialog(GameObject dialog, float duration)
    {
        Vector3 place = GetPlace(dialog);
        dialog.SetActive(true);
        return MoveDialog(dialog, place + dropDistance, place, duration, false);
    }

    /// <summary>
    /// Drops the dialog from its place out of view over duration; with hide it is then hidden,
    /// without it stays active out of view until it is dropped in again.
    /// </summary>
    public IEnumerator DropOutDialog(GameObject dialog, float duration, bool hide)
    {
        Vector3 place = GetPlace(dialog);
        return MoveDialog(dialog, place, place - dropDistance, duration, hide);
    }

    /// <summary>
    /// The dialog's place is where the scene put it.
    /// </summary>
    private Vector3 GetPlace(GameObject dialog)
    {
        if (!places.ContainsKey(dialog))
        {
            places[dialog] = dialog.transform.localPosition;
        }
        return places[dialog];
    }

    private IEnumerator MoveDialog(GameObject dialog, Vector3 from, Vector3 to, float duration, bool hide)
    {
        for (float time = 0f; time < duration; time += Time.deltaTime)
        {
            dialog.transform.localPosition = Vector3.Lerp(from, to, time / duration);
            yield return null;
        }
        dialog.transform.localPosition = to;
        if (hide)
        {
            dialog.SetActive(false);
        }
    }

    /// <summary>
    /// Shows instruction dialog index at dialogPosition, the instructor at peoplePosition.x, the
    /// arrow at arrowPosition, and the dim overlay when blurBoard is true.
    /// </summary>
    public void PopupInstruction(Vector3 dialogPosition, Vector2 peoplePosition, Vector3 arrowPosition, int index, bool blurBoard)
    {
        instructionDlgs[index].SetActive(true);
        instructionDlgs[index].transform.localPosition = dialogPosition;
        instructor.SetActive(true);
        instructor.transform.localPosition = new Vector3(peoplePosition.x, instructor.transform.localPosition.y, instructor.transform.localPosition.z);
        arrow.SetActive(true);
        arrow.transform.position = arrowPosition;
        blur.SetActive(blurBoard);
    }

    public void HideInstruction()
    {
        foreach (GameObject dialog in instructionDlgs)
        {
            dialog.SetActive(false);
        }
        instructor.SetActive(false);
        arrow.SetActive(false);
        blur.SetActive(false);
    }
}
