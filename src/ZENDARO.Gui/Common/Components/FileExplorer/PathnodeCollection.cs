/*
 * Keeps an ordered list of Pathnode objects on CollectionBase. Remove and Item throw
 * IndexOutOfRangeException for indexes outside 0 to Count - 1, and the other members delegate
 * directly to the inner List.
 */
using System.Collections;

namespace ZENDARO.Gui.Common.Components.FileExplorer
{
    #region PathnodeCollection

    internal class PathnodeCollection : CollectionBase
    {
        public void Add(Pathnode area)
        {
            // Invokes OnInsertComplete
            List.Add(area);
        }

        public void Remove(int index)
        {
            // Invokes OnRemoveComplete
            if (index > Count - 1 || index < 0)
            {
                throw new System.IndexOutOfRangeException("Supplied index is out of range.");
            }

            List.RemoveAt(index);
        }

        public void Insert(int index, Pathnode node)
        {
            List.Insert(index, node);
        }

        public Pathnode Item(int index)
        {
            if (index > Count - 1 || index < 0)
            {
                throw new System.IndexOutOfRangeException("Supplied index is out of range.");
            }

            return (Pathnode)List[index];
        }

        /// <summary>
        /// Returns -1 when the node is absent. Pair it with Remove to delete an entry by node
        /// instead of by index.
        /// </summary>
        public int IndexOf(Pathnode node)
        {
            // Find the 0 based index of the requested entry
            return List.IndexOf(node);
        }

        public void CopyTo(System.Array array, int index)
        {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// Scans the list from the start, so the cost grows with Count.
        /// </summary>
        public bool Contains(Pathnode node)
        {
            return List.Contains(node);
        }
    }
    #endregion
}
