using UnityEngine;

namespace mellania
{
    public class DataUtil
    {
        /// <summary>
        /// The stored string, empty when none.
        /// </summary>
        public static string GetData(string key)
        {
            return PlayerPrefs.GetString(key, "");
        }
    }
}
