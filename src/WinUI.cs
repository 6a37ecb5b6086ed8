using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The win dialog's content.
/// </summary>
public class WinUI : MonoBehaviour
{
    public Text levelText;

    public void LoadUI()
    {
        levelText.text = "Level " + InitGamePlay.levelConf.level;
    }
}
