/*
 * Keeps an ordered list of key strings tagged with a keyboard type, with helpers to add, remove,
 * replace in place and count them. The list is also exposed directly through KeyList, so callers
 * can swap or change it without going through these methods.
 */
using System;
using System.Collections.Generic;

namespace ZENDARO.Gui.Common.Components.KeyboardControl
{
    public class KeyboardKeys
    {
        private List<string> _listKey;

        public KeyboardKeys(KeyBoardTypeEnum type)
        {
            Type = type;
            _listKey = new List<string>();
        }

        #region Public Properties
        public KeyBoardTypeEnum Type { get; set; }
        public List<string> KeyList
        {
            get { return _listKey; }
            set { _listKey = value; }
        }


        #endregion

        #region Public Methods

        public void AddKey(string key)
        {
            _listKey.Add(key);
        }

        /// <summary>
        /// List.Remove drops only the first matching entry, so a duplicated key needs one call per
        /// copy.
        /// </summary>
        public void RemoveKey(string key)
        {
            if (_listKey.Contains(key))
            {
                _listKey.Remove(key);
            }
        }

        /// <summary>
        /// Only the first occurrence of oldKey is replaced, and an unknown oldKey is ignored.
        /// </summary>
        public void UpdateKey(string oldKey, string newKey)
        {
            int index = _listKey.IndexOf(oldKey);
            if (index < 0)
                return;
            UpdateKey(index, newKey);
        }

        /// <summary>
        /// The new key takes the old key's position, so order is kept. An idx outside 0..Count-1
        /// throws from RemoveAt.
        /// </summary>
        public void UpdateKey(int idx, string newKey)
        {
            // Remove this key
            _listKey.RemoveAt(idx);

            // insert new key at this position
            _listKey.Insert(idx, newKey);

        }
        public int TotalKeys()
        {
            return _listKey.Count;
        }

        #endregion
    }
}
