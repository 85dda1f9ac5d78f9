using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace EvreRex.iMenu {
    /// <summary>
    /// Page containing and managing several items.
    /// </summary>
    public class iMenuPage : System.ComponentModel.INotifyPropertyChanged{

        /// <summary>
        /// Occurs when [property changed].
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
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
        /// Initializes a new instance of the <see cref="iMenuPage"/> class.
        /// </summary>
        public iMenuPage() {
            // The collection is created once here and Items has no setter, so this subscription
            // covers the page's whole lifetime.
            _Items = new iMenuItems();
            _Items.PropertyChanged += new PropertyChangedEventHandler( _Items_PropertyChanged);
        }

        void _Items_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // The prefix has a leading dot and no trailing dot, so a caption edit arrives as
            // ".ItemsItems.Text" and a count change as ".ItemsCount".
            OnPropertyChanged(new PropertyChangedEventArgs(".Items" + e.PropertyName));
        }
        /// <summary>
        /// Gets or sets the name of the page.
        /// </summary>
        /// <value>The name of the page.</value>
        [Category("Design")]
        public string Name {
            get { return _Name; }
            set {
                _Name = value;
            }
        }
        private string _Name;
        /// <summary>
        /// Gets the items managed by the page.
        /// </summary>
        /// <value>The items.</value>
        [Category("Data")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public iMenuItems Items {
            // Read-only; the Content serialization setting makes the designer write the items
            // themselves rather than replace the collection.
            get { return _Items; }
        }


        private iMenuItems _Items;
    }

    /// <summary>
    /// Ordered list of pages; besides its own count notices it forwards page changes with a
    /// "Pages." prefix.
    /// </summary>
    public class iMenuPages : System.Collections.CollectionBase, INotifyPropertyChanged
    {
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
      /// Gets or sets the <see cref="iMenuPage"/> at the specified index.
      /// </summary>
      /// <value></value>
      public iMenuPage this[int index] {
        get {
          if(index >= 0 && index < List.Count) 
            return (iMenuPage)List[index];
          else
            throw new System.ArgumentOutOfRangeException(); }
        set {
          // Unlike iMenuItems, an out-of-range write here throws instead of being ignored.
          if(index >= 0 && index < List.Count)
            List[index] = value;
          else
            throw new System.ArgumentOutOfRangeException();
        }
      }
      /// <summary>
      /// Adds the specified value.
      /// </summary>
      /// <param name="value">The value.</param>
      /// <returns></returns>
      public int Add(iMenuPage value) { return List.Add (value); }
      /// <summary>
      /// Indexes the of.
      /// </summary>
      /// <param name="value">The value.</param>
      /// <returns></returns>
      public int IndexOf(iMenuPage value) { return List.IndexOf (value);}
     /// <summary>
     /// Inserts the specified value.
     /// </summary>
     /// <param name="index">The index.</param>
     /// <param name="value">The value.</param>
      public void Insert(int index, iMenuPage value) { List.Insert(index,value);}
      /// <summary>
      /// Determines whether [contains] [the specified value].
      /// </summary>
      /// <param name="value">The value.</param>
      /// <returns>
      /// 	<c>true</c> if [contains] [the specified value]; otherwise, <c>false</c>.
      /// </returns>
      public bool Contains(iMenuPage value) { return List.Contains(value);}
      /// <summary>
      /// Raises the OnValidate event.
      /// </summary>
      /// <param name="value">The value.</param>
      protected override void OnValidate(object value) {
            base.OnValidate(value);
            // Every insert and set passes through here, so only iMenuPage values are stored.
            if(!(value is iMenuPage))
              throw new ArgumentException("Tried to add a non-Inputgroup to an iMenu inputset collection");
      }
      /// <summary>
      /// Raises the insert complete event.
      /// </summary>
      /// <param name="index">The index.</param>
      /// <param name="value">The value.</param>
      protected override void OnInsertComplete(int index, object value) {
        base.OnInsertComplete(index, value);
        iMenuPage ip=value as iMenuPage;
        // The anonymous handler cannot be removed later, so a removed page still forwards its
        // changes through this collection.
        if (ip  != null) ip.PropertyChanged += delegate(object sender, PropertyChangedEventArgs e) { OnPropertyChanged(new PropertyChangedEventArgs("Pages." + e.PropertyName)); };
        OnPropertyChanged(new PropertyChangedEventArgs("Count"));
      }


      /// <summary>
      /// Raises the OnRemove Complete event.
      /// </summary>
      /// <param name="index">The index.</param>
      /// <param name="value">The value.</param>
      protected override void OnRemoveComplete(int index, object value) {
        base.OnRemoveComplete (index, value);
        // No unsubscription is possible here because the insert handler was anonymous.
        OnPropertyChanged(new PropertyChangedEventArgs("Count"));
      }

      /// <summary>
      /// When implemented in a derived class, executes user-defined code when the contents of the <see cref="T:System.Collections.CollectionBase"/> instance are cleared.
      /// </summary>
      protected override void OnClear() {
        // OnClear runs before the items are removed, so the count is reported once clearing
        // has completed.
        base.OnClear ();
      }

      /// <summary>
      /// Raises the clear complete event.
      /// </summary>
      protected override void OnClearComplete() {
        base.OnClearComplete ();
        OnPropertyChanged(new PropertyChangedEventArgs("Count"));
      }
    }
    /// <summary>
    /// Event arguments used when switching pages, containing the old index and the new index.
    /// </summary>
    public class IndexChangedEventArgs : System.EventArgs
    {
      /// <summary>
      /// Initializes a new instance of the <see cref="IndexChangedEventArgs"/> class.
      /// </summary>
      /// <param name="anOldIdx">An old idx.</param>
      /// <param name="aNewIdx">A new idx.</param>
      public IndexChangedEventArgs(int anOldIdx, int aNewIdx)
      {
        // The indexes are stored as given; nothing checks their range.
        _OldIndex = anOldIdx;
        _NewIndex = aNewIdx;
      }

       /// <summary>
      /// Gets or sets the new index.
      /// </summary>
      /// <value>The new index.</value>
      public int NewIndex {
        get { return _NewIndex; }
        set { _NewIndex = value; }
      }
      private int _NewIndex;

      /// <summary>
      /// Gets or sets the old index.
      /// </summary>
      /// <value>The old index.</value>
      public int OldIndex {
        get { return _OldIndex; }
        set { _OldIndex = value; }
      }
      private int _OldIndex;

    }

}
