/*
 * Keeps an ordered list of ClickArea objects on top of CollectionBase, whose inner List stores
 * them and raises its insert and remove hooks. Remove and Item check the index against Count first
 * and throw IndexOutOfRangeException; the other members pass straight through to the list.
 */
using System;
using System.Collections;

namespace ZENDARO.Gui.Common.Components.FileExplorer
{
    internal class ClickAreaCollection : CollectionBase
    {
        public void Add(ClickArea area)
        {
            // Invokes OnInsertComplete
            List.Add(area);
        }

        public void Remove(int index)
        {
            // Invokes OnRemoveComplete
            if (index > Count - 1 || index < 0)
                throw new System.IndexOutOfRangeException("Supplied index is out of range.");
            
            List.RemoveAt(index);
        }

        public void Insert(int index, ClickArea area)
        {
            List.Insert(index, area);
        }

        public ClickArea Item(int index)
        {
            // Valid indexes run from 0 to Count - 1, so on an empty collection every index throws.
            if (index > Count - 1 || index < 0)
                throw new System.IndexOutOfRangeException("Supplied index is out of range.");

            return (ClickArea)List[index];
        }

        /// <summary>
        /// Returns -1 when the area is not in the list.
        /// </summary>
        public int IndexOf(ClickArea area)
        {
            // Find the 0 based index of the requested entry
            return List.IndexOf(area);
        }

        public void CopyTo(Array array, Int32 index)
        {
            List.CopyTo(array, index);
        }

        public bool Contains(ClickArea area)
        {
            return List.Contains(area);
        }
    }
}
