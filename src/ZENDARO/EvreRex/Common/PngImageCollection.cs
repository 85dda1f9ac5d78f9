using System;
using System.Collections;
using System.ComponentModel;

namespace EvreRex.Common
{
   /// <summary>
   /// Strongly typed collection of PngImage.
   /// </summary>
   public class PngImageCollection : CollectionBase, INotifyPropertyChanged, IDisposable
   {
      #region INotifyPropertyChanged Members
      public event PropertyChangedEventHandler PropertyChanged;

      protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
      {
         if (this.PropertyChanged != null)
         {
            PropertyChanged(this, e);
         }
      }
      #endregion
      
      bool isDisposed;

      public PngImageCollection()
      {
         isDisposed = false;
      }

      /// <summary>
      /// Adds a new PngImage to the collection
      /// </summary>
      /// <param name="value">A PngImage to add</param>
      public int Add(PngImage value)
      {
         return List.Add(value);
      }

      /// <summary>
      /// Gets the index of the specified PngImage
      /// </summary>
      /// <param name="value">The PngImage to find.</param>
      public int IndexOf(PngImage value)
      {
         return List.IndexOf(value);
      }

      /// <summary>
      /// Inserts a new PngImage at the specified index in the collection
      /// </summary>
      /// <param name="index">Index to insert image</param>
      /// <param name="value">PngImage to insert.</param>
      public void Insert(int index, PngImage value)
      {
         List.Insert(index, value);
      }

      /// <summary>
      /// Checks whether this collection already contains the PngImage
      /// </summary>
      /// <param name="value">The PngImage to find.</param>
      /// <returns></returns>
      public bool Contains(PngImage value)
      {
         return List.Contains(value);
      }


      /// <summary>
      /// Gets an item at a specified index.
      /// </summary>
      public PngImage this[int index]
      {
         get
         {
            // Checked here so that an out-of-range index throws ArgumentOutOfRangeException
            // without a parameter name.
            if ((index >= 0) && (index < this.List.Count))
            {
               return (PngImage)(this.List[index]);
            }
            throw new ArgumentOutOfRangeException();
         }
         set
         {
            if ((index >= 0) && (index < this.List.Count))
            {
               PngImage old = this.List[index] as PngImage;
               this.List[index] = value;
               if (!ReferenceEquals(old, value))
               {
                  if (old != null)
                  {
                     old.PropertyChanged -= new PropertyChangedEventHandler(OnPngImageChanged);
                     old.Dispose();
                  }
                  if (value != null)
                  {
                     value.PropertyChanged += OnPngImageChanged;
                  }
               }
            }
            else
            {
               throw new ArgumentOutOfRangeException();
            }
         }
      }

      /// <summary>
      /// Securely removes all elements of the collection
      /// </summary>
      protected override void OnClear()
      {
         // CollectionBase calls OnClear before emptying the list, so the items can still be
         // enumerated here to unsubscribe and dispose them.
         base.OnClear();
         foreach (object obj in this.List)
         {
            PngImage png = obj as PngImage;
            if (png != null)
            {
               png.PropertyChanged -= new PropertyChangedEventHandler(OnPngImageChanged);
               png.Dispose();
               png = null;
            }
         }
      }

      /// <summary>
      /// Callback for the collection being cleared.
      /// </summary>
      protected override void OnClearComplete()
      {
         base.OnClearComplete();
         PropertyChangedEventArgs pce = new PropertyChangedEventArgs("Cleared");
         // One "Cleared" notification is raised for the whole clear, not one per item.
         OnPropertyChanged(pce);
      }
      /// <summary>
      /// Callback for element added.
      /// </summary>
      /// <param name="index"></param>
      /// <param name="value"></param>
      protected override void OnInsertComplete(int index, Object value)
      {
         PngImage png = value as PngImage;
         // Null items are stored but get no subscription and no "Added" notification.
         if (png != null)
         {
            png.PropertyChanged += OnPngImageChanged;
            PropertyChangedEventArgs pce = new PropertyChangedEventArgs("Added");
            OnPropertyChanged(pce);
         }
         base.OnInsertComplete(index, value);
      }

      /// <summary>
      /// Callback for element removal.
      /// </summary>
      /// <param name="index"></param>
      /// <param name="value"></param>
      protected override void OnRemoveComplete(int index, Object value)
      {
         PngImage png = value as PngImage;
         if (png != null)
         {
            png.PropertyChanged -= new PropertyChangedEventHandler(OnPngImageChanged);
            // Removing an image from the collection disposes it, so a removed image cannot be
            // drawn again.
            png.Dispose();
            png = null;
            PropertyChangedEventArgs pce = new PropertyChangedEventArgs("Removed");
            OnPropertyChanged(pce);
         }
         base.OnRemoveComplete(index, value);
      }


      #region IDisposable interface
      /// <summary>
      /// Disposes all images in the collection
      /// </summary>
      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      /// <summary>
      /// Disposal
      /// </summary>
      /// <param name="bDisposing"></param>
      protected virtual void Dispose(bool bDisposing)
      {
         if (!this.isDisposed)
         {
            if (bDisposing)
            {
               foreach (IDisposable png in this)
               {
                  png.Dispose();
               }
            }
            isDisposed = true;
         }
      }

      ~PngImageCollection()
      {
         // The finalizer touches no images, because they may already have been finalized.
         Dispose(false);
      }

      #endregion
      void OnPngImageChanged(Object sender, PropertyChangedEventArgs e)
      {
         // Item changes are re-raised with the collection as sender and a prefixed name. For
         // example, a changed Name arrives as "PngImages.Name".
         OnPropertyChanged(new PropertyChangedEventArgs("PngImages." + e.PropertyName));
      }

   }
}
