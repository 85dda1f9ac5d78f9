using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using System.CodeDom;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;


namespace EvreRex.iMenu {
    /// <summary>
    /// Summary description for Item.
    /// </summary>
    public class iMenuItem : INotifyPropertyChanged{
        /// <summary>
        /// Occurs when [property changed].
        /// </summary>
        public event  PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the <see cref="E:PropertyChanged"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) {
            //The null check is important. If no one is listening to the event
            //we would get an unchecked null reference exception. Really bad.
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }
        /// <summary>
        /// Gets or sets the index of the image in the list of images.
        /// </summary>
        /// <value>The index of the image.</value>
        [Category("Images")]
        public int ImageIndex {
            // Every set raises PropertyChanged, even when the new value equals the old one, so
            // listeners may see repeated notices.
            get { return _ImageIndex; }
            set {
                _ImageIndex = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ImageIndex"));
            }
        }

        /// <summary>
        /// Unlike the pressed index, this field has no -1 default and starts at zero, so a new item
        /// points at the first image.
        /// </summary>
        private int _ImageIndex;

        /// <summary>
        /// Gets or sets the index of the image when it is pressed.
        /// </summary>
        /// <value>The index of the item image pressed.</value>
        [Category("Images")]
        [DefaultValue(-1)]
        public int ImageIndexPressed
        {
            // A value of -1 means no pressed image has been chosen; the DefaultValue attribute
            // keeps the designer from serializing it.
            get { return _ItemImagePressedIndex; }
            set
            {
                _ItemImagePressedIndex = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ImageIndexPressed"));
            }
        }

        private int _ItemImagePressedIndex = -1;

        /// <summary>
        /// Gets or sets the list of images used by this item.
        /// </summary>
        /// <value>The menu images.</value>
        [Category("Images")]
        public EvreRex.Common.PngImageList iMenuImages {
          // The image list is held by reference; replacing it raises PropertyChanged but changes
          // made inside the list raise nothing here.
          get { return _Images;}
          set {
            _Images = value;
            OnPropertyChanged(new PropertyChangedEventArgs("iMenuImages"));
           }
        }
        
        private EvreRex.Common.PngImageList _Images;

        /// <summary>
        /// Gets or sets the text to display under the item.
        /// </summary>
        /// <value>The text.</value>
        [Category("Appearance")]
        public string Text {
          get { return _Text ;}
          set {
            _Text = value;
            OnPropertyChanged(new PropertyChangedEventArgs("Text"));
           }
          }
        
        
        private string _Text;

        /// <summary>
        /// Gets or sets the name of the item.
        /// </summary>
        /// <value>The name.</value>
        [Category("Design")]
        public string Name {
          // Name raises no PropertyChanged, so a rename never reaches the collection or page
          // listeners.
          get { return _Name ;}
          set {_Name = value;}
          }
        
        
        private string _Name;

        /// <summary>
        /// Gets or sets an object that contains data about the <see cref="T:System.Windows.Forms.Control"/>.
        /// </summary>
        /// <value>An <see cref="T:System.Object"/> that contains data about the formControl. The default is null.</value>
        [Description("User defined data.")]
        [Category("Data")]
        [Browsable(false)]
        public Object Tag {
          // Tag is hidden from the property grid and raises no change notice either.
          get { return _Tag ;}
          set {_Tag = value;}
          }
        
        private Object _Tag;

        /// <summary>
        /// The designer calls this by naming convention, so Tag is written to designer code only
        /// when it is not null.
        /// </summary>
        protected virtual bool ShouldSerializeTag() {
            return (Tag != null);
        }

    }
}
