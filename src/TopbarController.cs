/*
 * At start, picks the top-bar background sprite by game mode: index 0 for arcade and index 1 for
 * puzzle. Any other mode leaves the Image's existing sprite in place.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopbarController : MonoBehaviour
{
    public Sprite[] topbarBgSources;
    public Image topbarBg;

    void Start()
    {
        SetTopbarBg();
    }

    private void SetTopbarBg()
    {
        if (InitGamePlay.GAME_MODE.Equals(InitGamePlay.ARCADE))
        {
            topbarBg.sprite = topbarBgSources[0];
        }
        else if (InitGamePlay.GAME_MODE.Equals(InitGamePlay.PUZZLE))
        {
            topbarBg.sprite = topbarBgSources[1];
        }
    }
}
