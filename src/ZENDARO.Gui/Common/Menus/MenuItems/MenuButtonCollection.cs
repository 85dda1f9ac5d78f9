/*
 * Typed wrapper over CollectionBase that stores IButton items and looks them up by position, by
 * reference or by KeyName. Index-based access throws IndexOutOfRangeException outside 0..Count-1.
 * Key lookup returns null when nothing matches.
 */
using System;
using System.Collections;

namespace ZENDARO.Gui.Common.Menus.MenuItems
{
    internal class MenuButtonCollection : CollectionBase
    {
        public void Add(IButton menu)
        {
            List.Add(menu);
        }

        public void Remove(int index)
        {
            if (index >= Count || index < 0)
            {
                throw (new IndexOutOfRangeException("Supplied index is out of range."));
            }
            List.RemoveAt(index);
        }

        /// <summary>
        /// Takes no position and appends to the end, exactly like Add.
        /// </summary>
        public void Insert(IButton menu)
        {
            List.Add(menu);
        }

        public bool Contains(IButton menu)
        {
            return List.Contains(menu);
        }

        public IButton Item(int index)
        {
            if (index >= Count || index < 0)
            {
                throw (new IndexOutOfRangeException("Supplied index is out of range."));
            }
            return (IButton)(List[index]);
        }

        public IButton Item(String keyname)
        {
            IButton menu = null;
            // Inherits IndexOf's ArgumentNullException when the key is null or empty.
            int index = IndexOf(keyname);
            if (index != -1)
            {
                menu = (IButton)List[index];
            }
            return menu;
        }

        /// <summary>
        /// Linear scan where the first match wins, so duplicate keys resolve to the earliest entry.
        /// Example: keys A, B, A with "A" gives 0. A stored button with a null KeyName throws a
        /// NullReferenceException when it is reached.
        /// </summary>
        public int IndexOf(String keyname)
        {
            if (String.IsNullOrEmpty(keyname))
            {
                throw new ArgumentNullException();
            }
            int index = -1;
            for (int n = 0; n < List.Count; n++)
            {
                IButton menu = (IButton)List[n];
                if (menu.KeyName.Equals(keyname))
                {
                    index = n;
                    break;
                }
            }
            return index;
        }

        public int IndexOf(IButton menu)
        {
            return List.IndexOf(menu);
        }
    }
}
