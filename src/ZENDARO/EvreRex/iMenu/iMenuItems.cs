using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace EvreRex.iMenu {
  /// <summary>
  ///  Collection of items.
  /// </summary>
  public class iMenuItems : System.Collections.CollectionBase, INotifyPropertyChanged  {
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
    /// Forwards an item's change with an "Items." prefix, so a caption edit reaches collection
    /// listeners as "Items.Text".
    /// </summary>
    void itemPropertyChanged(object sender,PropertyChangedEventArgs e) {
      OnPropertyChanged(new PropertyChangedEventArgs("Items." + e.PropertyName));
    }

    
    /// <summary>
    /// When implemented in a derived class, performs additional custom processes when validating a value.
    /// </summary>
    /// <param name="value">The object to validate.</param>
    protected override void OnValidate(object value) {
      // Every insert and set passes through here, so the collection only ever holds iMenuItem
      // values.
      base.OnValidate(value);
      if(!(value is iMenuItem))
        throw new ArgumentException("Tried to add a non-item to an iMenu item collection");
    }
    
    /// <summary>
    /// Performs additional custom processes after removing a value from the <see cref="T:System.Collections.CollectionBase"/> instance.
    /// </summary>
    /// <param name="index">The zero-based index at which value can be found.</param>
    /// <param name="value">The value of the element to remove from index.</param>
    protected override void OnRemoveComplete(int index, object value) {
      base.OnRemoveComplete(index, value);
      iMenuItem i=value as iMenuItem;
      // Unsubscribing on removal stops a removed item from still reporting its changes through
      // this collection.
      if (i != null)  i.PropertyChanged -= itemPropertyChanged;
      OnPropertyChanged(new PropertyChangedEventArgs("Count"));
    }
    
    /// <summary>
    /// Each insert subscribes once; the same item inserted twice is subscribed twice and reports
    /// each change twice.
    /// </summary>
    protected override void OnInsertComplete(int index, object value) {
      base.OnInsertComplete(index, value);
      iMenuItem i=value as iMenuItem;
      // Clear does not pass through OnRemoveComplete, so items removed by Clear keep this
      // subscription.
      if (i != null) i.PropertyChanged += itemPropertyChanged;
      OnPropertyChanged(new PropertyChangedEventArgs("Count"));
    }
    
    /// <summary>
    /// Gets an Item by index (default property).
    /// </summary>
    /// <value></value>
    public iMenuItem this[int index] {
      get {
        // Reads outside 0..Count-1 throw ArgumentOutOfRangeException.
        if(index >= 0 && index < List.Count) 
          return (iMenuItem)List[index];
        else
          throw new System.ArgumentOutOfRangeException(); }
      set {
        // Unlike the getter, an out-of-range write is silently ignored instead of throwing.
        if(index >= 0 && index < List.Count)
          {
            iMenuItem old = (iMenuItem)List[index];
            List[index] = value;
            if (old != null) old.PropertyChanged -= itemPropertyChanged;
            if (value != null) value.PropertyChanged += itemPropertyChanged;
          }
     }
    }
    /// <summary>
    /// Adds an iMenuItem.
    /// </summary>
    /// <param name="value">The iMenuItem.</param>
    /// <returns></returns>
      public int Add(iMenuItem value) {
      // Returns the index where the item was placed, taken from the underlying list.
      return List.Add(value); 
      }

      /// <summary>
      /// Indexes the of.
      /// </summary>
      /// <param name="value">The iMenuItem.</param>
      /// <returns></returns>
      public int IndexOf(iMenuItem value) { return List.IndexOf(value);}

      /// <summary>
      /// Inserts the specified index.
      /// </summary>
      /// <param name="index">The index.</param>
      /// <param name="value">The value.</param>
      public void Insert(int index, iMenuItem value) {
       List.Insert(index, value);
      }
      /// <summary>
      /// Contains the specified value.
      /// </summary>
      /// <param name="value">The iMenuItem.</param>
      /// <returns></returns>
      public bool Contains(iMenuItem value) { return List.Contains (value); }
  }
}
