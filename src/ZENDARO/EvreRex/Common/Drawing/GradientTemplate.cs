using System;
using System.Collections;

namespace EvreRex.Common.Drawing
{
    /// <summary>
    /// A typed list of InkPosition stops. FillDirection is a plain field carried alongside the
    /// list; the collection methods themselves never read it.
    /// </summary>
    public class GradientTemplate : System.Collections.CollectionBase
    {
        public GradientFillDirection FillDirection;
        #region Constructor

        public GradientTemplate()
        {
        }

        #endregion

        #region Methods and Properties
        /// <summary>
        /// Adds an inkposition to the collection.
        /// </summary>
        /// <param name="value">The inkposition to add to the collection.</param>
        /// <returns>The index at which the inkposition was inserted.</returns>
        public int Add(InkPosition value)
        {
            return List.Add(value);
        }

        /// <summary>
        /// Determines the index of a specific inkposition in the <see cref="GradientTemplate"/> 
        /// </summary>
        /// <param name="value">The inkposition for which the index is returned.</param>
        /// <returns>The index of the specified inkposition if found; otherwise, -1.</returns>
        public int IndexOf(InkPosition value)
        {
            // The lookup is by reference, because InkPosition does not override Equals. Two stops
            // with the same position and colour are distinct entries.
            return List.IndexOf(value);
        }
        /// <summary>
        /// Inserts a value into the <see cref="GradientTemplate"/> at a specified index.
        /// </summary>
        /// <param name="index">The index at which to insert the inkpositions.</param>
        /// <param name="value">The inkposition to insert into the collection.</param>
        public void Insert(int index, InkPosition value)
        {
            List.Insert(index, value);
        }
        /// <summary>
        /// Gets or sets the inkposition at a specified index in the <see cref="GradientTemplate"/> 
        /// </summary>
        /// <param name="index">The index of the inkposition object to get or set.</param>
        public InkPosition this[int index]
        {
            get
            {
                // An explicit range check, so any out-of-range index throws
                // ArgumentOutOfRangeException.
                if (index >= 0 && index < this.List.Count)
                    return (InkPosition)List[index];
                else
                    throw new ArgumentOutOfRangeException();
            }

            set
            {
                if (index >= 0 && index < this.List.Count)
                    List[index] = value;
                else
                    throw new ArgumentOutOfRangeException();
            }
        }
        /// <summary>
        /// Removes the inkposition from the collection.
        /// </summary>
        /// <param name="value">The inkposition to remove from the collection.</param>
        public void Remove(InkPosition value)
        {
            // CollectionBase throws ArgumentException when the value is not in the list.
            List.Remove(value);
        }
        /// <summary>
        /// Determines whether the collection contains a specific inkposition.
        /// </summary>
        /// <param name="value">The inkposition to locate in the collection.</param>
        /// <returns><b>true</b> if the collection contains the inkposition; otherwise, <b>false</b>.</returns>
        public bool Contains(InkPosition value)
        {
            return List.Contains(value);
        }

        #endregion
    }
}
