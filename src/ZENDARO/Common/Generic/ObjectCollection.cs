/*
 * Wraps a List so callers can count, enumerate and index its items, while only code in the same
 * assembly can replace an item.
 */
using System.Collections;
using System.Collections.Generic;

namespace ZENDARO.Common.Generic
{
    
    public class ObjectCollection<S> : IObjectCollection<S>
    {
        private List<S> objects;

        public ObjectCollection()
        {
            this.objects = new List<S>();
        }
        public ObjectCollection(List<S> objects)
        {
            // Keeps the caller's list itself, so later changes to that list show through this
            // collection.
            this.objects = objects;
        }

        protected IList<S> Objects
        {
            get { return this.objects; }
        }

        #region ICollection<S> Members

        public int Count
        {
            get { return this.Objects.Count; }
        }

        public S this[object key]
        {
            get 
            {
                // The key is unboxed to int, so a key of any other type throws
                // InvalidCastException.
                return this.objects[(int)key]; 
            }
            internal set { this.objects[(int)key] = value; }
        }

        public IEnumerator<S> GetEnumerator()
        {
            return this.Objects.GetEnumerator();
        }

        #endregion
    }
}
