/*
 * Holds a serializable, parameterless UnityEvent to which click listeners can be attached in the
 * Inspector.
 */
using UnityEngine;

public class CustomToggle : MonoBehaviour
{
    [System.Serializable]
    public class myToggleEvent: UnityEngine.Events.UnityEvent {};
    [SerializeField]
    public myToggleEvent OnClick;
}
