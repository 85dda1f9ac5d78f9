using System;
using System.Collections;

namespace ZENDARO.Gui.Common.Menus
{
    /// <summary>
    /// Typed wrapper over CollectionBase; CollectionBase validation rejects null menus.
    /// </summary>
    public class CollapsibleMenuCollection : CollectionBase
    {
        ///<summary>
        /// Add a menu to the collection
        ///</summary>
        public void Add(CollapsibleMenu menu)
        {
            List.Add(menu);
        }

        /// <summary>
        /// Removes a menu from the collection at the given index
        /// </summary>
        public void Remove(int index)
        {
            // Check to see if there is a menu at the supplied index.
            if (index > Count - 1 || index < 0)
            {
                // This throws IndexOutOfRangeException, not the ArgumentOutOfRangeException of
                // List.RemoveAt; callers must catch this type.
                throw new System.IndexOutOfRangeException("Supplied index is out of range.");
            }

            List.RemoveAt(index);
        }

        /// <summary>
        /// Inserts the supplied menu into the collection at the supplied index
        /// </summary>
        public void Insert(int index, CollapsibleMenu menu)
        {
            // Insert a menu at the appropriate position in the list.
            List.Insert(index, menu);
        }

        /// <summary>
        /// Gets the menu at the supplied index of the collection
        /// </summary>
        public CollapsibleMenu Item(int index)
        {
            // The appropriate menu is returned from the List object
            // which holds the elements of the CollectionBase.
            if (index > Count - 1 || index < 0)
            {
                throw new System.IndexOutOfRangeException("Supplied index is out of range.");
            }

            return (CollapsibleMenu)List[index];
        }

        /// <summary>
        /// Gets the menu at the supplied index of the collection
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Menu")]
        public CollapsibleMenu this[int index]
        {
            get { return Item(index); }
        }

        /// <summary>
        /// Gets the index of the supplied menu
        /// </summary>
        public int IndexOf(CollapsibleMenu menu)
        {
            return List.IndexOf(menu);
        }
        /// <summary>
        /// Gets the index of the supplied menu
        /// </summary>
        public int IndexOf(string name)
        {
            // Returns the first menu whose KeyName equals name exactly (case-sensitive), or -1. A
            // menu with a null KeyName throws.
            int index = -1;
            for (int i = 0; i < List.Count; i++)
            {
                CollapsibleMenu menu = Item(i);
                if (menu.KeyName.Equals(name))
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        public void CopyTo(Array array, int index)
        {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// Returns true if the supplied menu is in the collection and false on 
        /// failure.
        /// </summary>
        public bool Contains(CollapsibleMenu menu)
        {
            return List.Contains(menu);
        }

    }
}
