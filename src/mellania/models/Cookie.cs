using UnityEngine;

namespace mellania.models
{
    /// <summary>
    /// One piece of the board. A piece with no GameObject is an empty slot: it can't be eaten,
    /// swapped or selected.
    /// </summary>
    public class Cookie
    {
        public const string empty = "empty";
        public const string normal = "normal";
        public const string medal = "medal";
        public const string cookie = "cookie";
        public const string boom = "boom";
        public const string thunder = "thunder";

        private string itemType;
        private GameObject gameObject;
        private bool disableSelect;
        private bool isHint;

        public Cookie(string itemType, GameObject gameObject)
        {
            this.itemType = itemType;
            this.gameObject = gameObject;
        }

        public string GetItemType()
        {
            return itemType;
        }

        public GameObject GetGameObject()
        {
            return gameObject;
        }

        /// <summary>
        /// The GameObject's tag (its colour or kind), empty for an empty slot.
        /// </summary>
        public string GetGameObjectTagName()
        {
            return gameObject == null ? "" : gameObject.tag;
        }

        /// <summary>
        /// Colour pieces, booms and thunders are eaten by a match; medals and cookies are not.
        /// </summary>
        public bool GetCanEat()
        {
            return gameObject != null && (itemType == normal || itemType == boom || itemType == thunder);
        }

        public bool GetCanSwap()
        {
            return gameObject != null;
        }

        /// <summary>
        /// True while the piece can't be selected: an empty slot, or a piece DisableSelect locked.
        /// </summary>
        public bool GetSelected()
        {
            return gameObject == null || disableSelect;
        }

        public void DisableSelect(bool val)
        {
            disableSelect = val;
        }

        /// <summary>
        /// Magic pieces: the medal and the cookie (MellaNia).
        /// </summary>
        public bool CheckMagic()
        {
            return itemType == medal || itemType == cookie;
        }

        public bool CheckBoom()
        {
            return itemType == boom;
        }

        public bool CheckThunder()
        {
            return itemType == thunder;
        }

        public bool GetIsHint()
        {
            return isHint;
        }

        public void SetIsHint(bool isHint)
        {
            this.isHint = isHint;
        }
    }
}
