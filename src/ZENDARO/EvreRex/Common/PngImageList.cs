/*
 * Wraps a PngImageCollection in a component so a designer can edit it, and passes the collection's
 * PropertyChanged events on to this list's own listeners. The constructor and the Images setter
 * subscribe OnImagesChanged to whichever collection is current, and Dispose unsubscribes and
 * disposes it.
 */
using System;
using System.ComponentModel;

namespace EvreRex.Common
{
   /// <summary>
   /// Collection class for PngImage.
   /// </summary>
   public class PngImageList : Component, INotifyPropertyChanged
   {
      PngImageCollection imageCollection;
      bool isDisposing;
        
      public PngImageList() :
         base()
      {
         imageCollection = new PngImageCollection();
         imageCollection.PropertyChanged += new PropertyChangedEventHandler(OnImagesChanged);
         isDisposing = false;
      }

      #region INotifyPropertyChanged Members
      public event PropertyChangedEventHandler PropertyChanged;

      protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
      {
         if (PropertyChanged != null)
         {
            PropertyChanged(this, e);
         }
      }
      #endregion
      /// <summary>
      /// Collection of PngImage images.
      /// </summary>
      [Browsable(true),
      Category("Images"),
      Description("PngImageList that can contain *.png image files of any size."),
      DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public PngImageCollection Images
      {
         get
         {
            return imageCollection;
         }
         set
         {
            // The old collection is unsubscribed first so its later changes stop reaching this
            // list's listeners. It is not disposed, so the caller still owns it.
            if (imageCollection != null)
            {
               imageCollection.PropertyChanged -= new PropertyChangedEventHandler(OnImagesChanged);
            }
            imageCollection = value;
	        imageCollection.PropertyChanged += new PropertyChangedEventHandler(OnImagesChanged);
         }
      }

      /// <summary>
      /// Securely removes all images in the collection
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         base.Dispose(disposing);
         // Disposing the collection also disposes each image in it. Setting the field to null
         // means Images returns null after disposal.
         if (disposing && imageCollection != null)
         {
            imageCollection.PropertyChanged -= new PropertyChangedEventHandler(OnImagesChanged);
            imageCollection.Dispose();
            imageCollection = null;
         }
      }



      void OnImagesChanged(Object sender, PropertyChangedEventArgs e)
      {
         // Passes on the collection as sender, not this list. Property names come from the
         // collection, e.g. "Added", "Cleared" or "PngImages.Name".
         if (PropertyChanged != null)
            PropertyChanged(sender, e);
      }
   }
}
