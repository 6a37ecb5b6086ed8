using UnityEngine;

namespace mellania
{
    public class Common
    {
        /// <summary>
        /// The direct child of parent with that name, or null.
        /// </summary>
        public static GameObject GetChildGameObjectByName(GameObject parent, string name)
        {
            Transform child = parent.transform.Find(name);
            return child == null ? null : child.gameObject;
        }
    }
}
