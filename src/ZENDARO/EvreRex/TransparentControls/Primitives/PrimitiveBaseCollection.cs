using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;

namespace EvreRex.TransparentControls.Primitives
{
  /// <summary>
  /// A typed list of child primitives. It hooks each inserted item's Changed and disposes items on
  /// remove and on clear.
  /// </summary>
  [Editor("EvreRex.TransparentControls.Designer.PrimitiveBaseCollectionEditor, EvreRex.TPanels.Designer.NET35, Version=3.5.0.0, Culture=neutral, PublicKeyToken=d07520d8a3e7b282",
 "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]    
  public class PrimitiveBaseCollection : CollectionBase, INotifyPropertyChanged
  {
    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion


    #region Constructors

    public PrimitiveBaseCollection()
   {
      _bDisposed = false;
    }

    protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, e);
    }

    #endregion


    #region CollectionBase Members, typed new element acceess

    public int Add(PrimitiveBase value)
    {
      // List.Add runs OnInsertComplete, which hooks the item and raises "Inserted".
      return (List.Add(value));
    }

    public int IndexOf(PrimitiveBase value)
    {
      return (List.IndexOf(value));
    }

    public void Insert(int index, PrimitiveBase value)
    {
      List.Insert(index, value);
    }

    public bool Contains(PrimitiveBase value)
    {
      return (List.Contains(value));
    }

    public PrimitiveBase this[int index]
    {
      get
      {
        // The index must be in 0..Count-1; otherwise ArgumentOutOfRangeException is thrown.
        if (index >= 0 && index < List.Count)
          return (PrimitiveBase)List[index];
        else
          throw new ArgumentOutOfRangeException();
      }
      set
      {
        if (index >= 0 && index < List.Count)
          List[index] = value;
        else
          throw new ArgumentOutOfRangeException();
      }
    }
    #endregion


    #region Overrides


    protected override void OnClear()
    {
      // OnClear runs before the list is emptied, so every item is still enumerable here to be
      // unhooked and disposed.
      base.OnClear();
      // Cast each item to primitive and unhook the changed event.
      foreach (object o in List)
      {
        PrimitiveBase prim = o as PrimitiveBase;
        if (prim != null)
        {
          prim.Changed -= new EventHandler(Prim_Changed);
          if (prim is IDisposable)
            (prim as IDisposable).Dispose();
          prim = null;
        }
      }
    }

    protected override void OnClearComplete()
    {
      // One "Cleared" notification covers the whole clear, not one per item.
      PropertyChangedEventArgs e = new PropertyChangedEventArgs("Cleared");
      OnPropertyChanged(e);
    }

    protected override void OnInsertComplete(int index, object value)
    {
      // Cast each item to primitive and hookup the changed event.
      PrimitiveBase prim = value as PrimitiveBase;
      // Items that are not PrimitiveBase are neither hooked nor announced.
      if (prim != null)
      {
        prim.Changed += new EventHandler(Prim_Changed);

        PropertyChangedEventArgs e = new PropertyChangedEventArgs("Inserted");
        OnPropertyChanged(e);
      }      
      base.OnInsertComplete(index, value);
    }

    protected override void OnSetComplete(int index, object oldValue, object newValue)
    {
      if (!object.ReferenceEquals(oldValue, newValue))
      {
        PrimitiveBase oldPrim = oldValue as PrimitiveBase;
        if (oldPrim != null)
        {
          oldPrim.Changed -= new EventHandler(Prim_Changed);
          if (oldPrim is IDisposable)
            (oldPrim as IDisposable).Dispose();
        }
        PrimitiveBase newPrim = newValue as PrimitiveBase;
        if (newPrim != null)
          newPrim.Changed += new EventHandler(Prim_Changed);
      }
      base.OnSetComplete(index, oldValue, newValue);
    }

    protected override void OnRemoveComplete(int index, object value)
    {
      // Cast each item to primitive and unhook the changed event.
      PrimitiveBase prim = value as PrimitiveBase;
      if (prim != null)
      {
        prim.Changed -= new EventHandler(Prim_Changed);
        // A removed item is disposed here, so it must not be reused after Remove.
        if (prim is IDisposable)
          (prim as IDisposable).Dispose();
        prim = null;

        // Notify.
        PropertyChangedEventArgs e = new PropertyChangedEventArgs("Removed");
        OnPropertyChanged(e);
      }      
      base.OnRemoveComplete(index, value);
    }
   #endregion

    #region IDisposable Members

    //Implement IDisposable.
    //Do not make this method virtual.
    //A derived class should not be able to override this method.
    public void Dispose()
    {
      Dispose(true);
      // Take yourself off the Finalization queue 
      // to prevent finalization code for this object
      // from executing a second time.
      GC.SuppressFinalize(this);
    }

    // Dispose(bool disposing) executes in two distinct scenarios.
    // If disposing equals true, the method has been called directly
    // or indirectly by a user's code. Managed and unmanaged resources
    // can be disposed.
    // If disposing equals false, the method has been called by the runtime 
    // from inside the finalizer and you should not reference other objects.
    // Only unmanaged resources can be disposed.
    protected virtual void Dispose(bool bDisposing)
    {
      if (_bDisposed == false)
      {
        if (bDisposing == true)
        {
          // Dispose all items
          foreach (object o in this)
          {
            // Items are disposed here but stay in the list and stay hooked.
            IDisposable item = o as IDisposable;
            if (item != null)
              item.Dispose();
          }
        }

        // Set in both paths, so a second Dispose does nothing.
        _bDisposed = true;
      }
    }

    //Use C# destructor syntax for finalization code.
    //This destructor will run only if the Dispose method 
    //does not get called.
    //It gives your base class the opportunity to finalize.
    //Do not provide destructors in types derived from this class.
    ~PrimitiveBaseCollection()
    {
      // Do not re-create Dispose clean-up code here.
      // Calling Dispose(false) is optimal in terms of
      // readability and maintainability.
      Dispose(false);
    }


    #endregion

    #region Dispose Pattern

    // Track whether Dispose has been called.
    private bool _bDisposed;

    #endregion

    /// <summary>
    /// An inner prmitive has changed.
    /// </summary>
    /// <remarks>
    /// The parent is notified via the PropertyChange event. It will call OnChanged, which in turn invokes the
    /// control invalidation.
    /// </remarks>
    void Prim_Changed(object sender, EventArgs e)
    {
      // Forwarded as PropertyChanged. The owning primitive turns it back into its own Changed.
      OnPropertyChanged(new PropertyChangedEventArgs("PrimitiveChanged"));
    }

    #region Drawing     

    public void Draw(Graphics gfx, Point parentOffset)
    {
      // Every item must be a PrimitiveBase, because the foreach casts each one. Items draw in list
      // order, so later ones paint over earlier ones.
      foreach (PrimitiveBase primitive in List)
      {
        primitive.Draw(gfx, parentOffset);
      }
    }

    #endregion

    #region Onvalid Resize
    public void ResizeItems(float dW, float dH)
    {
      foreach (PrimitiveBase primitive in List)
      {
        // dW and dH are the owner's own size change. Each child applies them according to its own
        // Anchor.
        primitive.ParentResized(dW, dH);
      }
    }

    public void ScaleItems(SizeF scaleFactor)
    {
      foreach (PrimitiveBase primitive in List)
      {
        primitive.ScalePrimitive(scaleFactor);
      }
    }

    #endregion


  } // of PrimitiveBaseCollection
} // namespace
