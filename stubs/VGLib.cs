// Plain stand-in for the maker's service library: logs what would be sent, fetches no remote
// setting (they stay empty until something sets them) and checks the machine's own network state.
using System;
using System.Collections;
using System.Net.NetworkInformation;
using UnityEngine;

public class VGLib
{
    public static VGLib vgLib = new VGLib();

    public DataInfo dataInfo = new DataInfo();
    public RewardInfo rewardInfo = new RewardInfo();
    public string RateURL = "";

    public class DataInfo
    {
        public RateInfo number_level_passed_to_rate = new RateInfo();
    }

    public class RateInfo
    {
        public string rate_condition = "";
    }

    public class RewardInfo
    {
        public VideoReward video_reward = new VideoReward();
    }

    public class VideoReward
    {
        public int coin;
    }

    public bool IsInternetConnection()
    {
        return NetworkInterface.GetIsNetworkAvailable();
    }

    public void SendLogScreen(string screenName)
    {
        Debug.Log("VGLib: screen \"" + screenName + "\" logged");
    }

    public void SendEvent(string category, string action, string label)
    {
        Debug.Log("VGLib: event \"" + category + "\" / \"" + action + "\" / \"" + label + "\" sent");
    }

    /// <summary>
    /// Checks about once a second, up to seconds tries, for a ready video; then shows the button
    /// when one is ready and the reward pays coins, hides it otherwise, and calls the callback.
    /// </summary>
    public IEnumerator HandleSetEnableGetFreeCoinButton(GameObject button, int seconds, Action callback)
    {
        int count = 0;
        while (!Vungle.isAdvertAvailable() && count < seconds)
        {
            count++;
            yield return new WaitForSeconds(1f);
        }
        button.SetActive(Vungle.isAdvertAvailable() && rewardInfo.video_reward.coin > 0);
        if (callback != null)
        {
            callback();
        }
    }
}
