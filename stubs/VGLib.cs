// Plain stand-in for the maker's service library: logs what would be sent, reads the remote
// settings from a local file in place of the maker's settings server (they stay empty without
// it) and checks the machine's own network state.
using System;
using System.Collections;
using System.IO;
using System.Net.NetworkInformation;
using UnityEngine;

public class VGLib
{
    public static VGLib vgLib = new VGLib();

    public DataInfo dataInfo = new DataInfo();
    public RewardInfo rewardInfo = new RewardInfo();
    public string RateURL = "";
    private static bool onlineForTest;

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

    /// <summary>
    /// Not the maker's: reads the remote values the game uses from key=value lines (RateURL,
    /// rate_condition, video_reward.coin); no file, or a key missing, leaves that value as it is.
    /// </summary>
    public void LoadSettings(string path)
    {
        if (!File.Exists(path))
        {
            return;
        }
        foreach (string line in File.ReadAllLines(path))
        {
            string[] parts = line.Split('=', 2);
            switch (parts[0].Trim())
            {
                case "RateURL":
                    RateURL = parts[1].Trim();
                    break;
                case "rate_condition":
                    dataInfo.number_level_passed_to_rate.rate_condition = parts[1].Trim();
                    break;
                case "video_reward.coin":
                    rewardInfo.video_reward.coin = int.Parse(parts[1]);
                    break;
            }
        }
    }

    public bool IsInternetConnection()
    {
        return onlineForTest || NetworkInterface.GetIsNetworkAvailable();
    }

    /// <summary>
    /// Only for a test's own call: answers online whatever the machine's network state.
    /// </summary>
    internal static void SetOnlineForTest(bool online)
    {
        onlineForTest = online;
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
    /// when one is ready and the reward pays coins, and hides it otherwise.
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
    }
}
