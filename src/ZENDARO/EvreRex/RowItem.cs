using System;

using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing;

namespace EvreRex
{
    /// <summary>
    /// Holds the data shown by one item and the drawing offset that ItemStyleText subtracts from
    /// the draw position.
    /// </summary>
    public class RowItem : INotifyPropertyChanged, IDisposable
    {
        public RowItem()
        {
        }

        #region Events
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs anEventArg)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, anEventArg);
            }
        }
        #endregion Events

        #region Properties

        /// <summary>
        /// Gets/sets the data object, which will be displayed in the row
        /// </summary>
        public object Data
        {
            get
            {
                return mData;
            }
            set
            {
                // Compared by reference, so assigning an equal but distinct object still raises
                // PropertyChanged.
                if (mData != value)
                {
                    mData = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Data"));
                }
            }
        }
        private object mData;

        /// <summary>
        /// Gets/sets the Tag property.
        /// </summary>
        public object Tag
        {
            get { return mTag; }
            set { mTag = value; }
        }
        private object mTag;

        /// <summary>
        /// Gets/sets the offset of the data. This offset is used for drawing the Data.
        /// </summary>
        public Point Offset
        {
            get { return mOffset; }
            set { mOffset = value; }
        }
        private Point mOffset = Point.Empty;
        #endregion Properties

        #region Methods
        /// <summary>
        /// Does nothing here; it exists so subclasses can override it.
        /// </summary>
        public virtual void Dispose()
        { }
        #endregion Methods
    }
}
