using System;
using System.Collections;
using System.ComponentModel;
using EvreRex.ToolBar;

namespace EvreRex.ToolBar
{
    /// <summary>
    /// Represents the collection of TabPages that belong to the TabControl 
    /// </summary>
    public class TabPageCollection : CollectionBase, INotifyPropertyChanged 		
    {
        /// <summary>
        /// Parent TabControl where the TabPages belong.
        /// </summary>
        private TabControl mTabControl;

        /// <summary>
        /// Constructor for the TabPageCollection.
        /// </summary>
        /// <param name="parent">TabControl to which the TabPageCollection belongs</param>
        public TabPageCollection(TabControl parent)
        {
            // Every insert and remove calls AddTab or RemoveTab on this control, so it must not be
            // null.
            mTabControl = parent;
        }

        /// <summary>
        /// Method to add a TabPage to the TabControl
        /// </summary>
        /// <param name="value">TabPage object</param>
        /// <returns></returns>
        public int Add(TabPage value)
        {
            return (List.Add(value));
        }

        /// <summary>
        /// Method overriden from the CollectionBase class.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        protected override void OnInsertComplete(int index, Object value)
        {
            base.OnInsertComplete(index, value);
            // Subscribes so that any later change on the page bubbles up as a "TabPage"
            // notification from the collection.
            this[index].PropertyChanged += new PropertyChangedEventHandler(TabPage_PropertyChanged);
            this.OnPropertyChanged(new PropertyChangedEventArgs("TabPage"));
            TabPage myTabPage = this[index] as TabPage;
            if (myTabPage != null)
            {
                // The owning control is told only after the list already holds the page, so its
                // index is valid when AddTab runs.
                mTabControl.AddTab(myTabPage);
            }
        }

        /// <summary>
        /// override of OnRemoveComplete method from the CollectionBase
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        protected override void OnRemoveComplete(int index, Object value)
        {
            base.OnRemoveComplete(index, value);
            this.OnPropertyChanged(new PropertyChangedEventArgs("TabPage"));
        }

        /// <summary>
        /// Handler of the TabPage property change event
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">event data</param>
        private void TabPage_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs("TabPage"));
        }

        /// <summary>
        /// Method to find an item index in the TabPageCollection
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public int IndexOf(TabPage value)
        {
            return List.IndexOf(value);
        }

        /// <summary>
        /// Method to insert a TabPage at a specific index
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void Insert(int index, TabPage value)
        {
            List.Insert(index, value);
        }

        /// <summary>
        /// Method to remove an item from the list
        /// </summary>
        /// <param name="value"></param>
        public void Remove(TabPage value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// Method to remove an item from the list using its index
        /// </summary>
        /// <param name="index"></param>
        public void RemoveAt(int index)
        {
            // Goes through Remove so that the OnRemove hook unsubscribes the page and detaches it
            // from the control.
            Remove(this[index]);
        }

        /// <summary>
        /// Method to clear the current TabPages
        /// </summary>
        protected override void OnClear()
        {
            // Runs before the list is emptied, while the pages can still be enumerated, so each is
            // unsubscribed and removed from the control. A null entry would throw here.
            foreach (TabPage mytab in this.List)
            {
                mytab.PropertyChanged -= new PropertyChangedEventHandler(TabPage_PropertyChanged);
                mTabControl.RemoveTab(mytab);
            }
            base.OnClear();
        }

        /// <summary>
        /// override of the OnClear Complete method from the CollectionBase class
        /// </summary>
        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            this.OnPropertyChanged(new PropertyChangedEventArgs("TabPage"));
        }

        /// <summary>
        /// override of the OnRemove method from the CollectionBase class
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        protected override void OnRemove(int index, Object value)
        {
            TabPage page = value as TabPage;
            if (page != null)
            {
                // Unhooks the page before it leaves the list, so a removed page no longer raises
                // collection notifications.
                page.PropertyChanged -= new PropertyChangedEventHandler(TabPage_PropertyChanged);
                mTabControl.RemoveTab(page);
            }
            base.OnRemove(index, value);
        }

        /// <summary>
        /// Method to find if a specific TabPage is contained in the TabPageCollection
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool Contains(TabPage value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// Array indexer to access the items by index
        /// </summary>
        public TabPage this[int index]
        {
            get
            {
                if (index < 0 || index >= Count)
                {
                    throw new ArgumentOutOfRangeException();
                }
                // The bounds are checked here so an out-of-range index raises
                // ArgumentOutOfRangeException before the list is touched.
                return ((TabPage)List[index]);
            }
            set
            {
                if (index < 0 || index >= Count)
                {
                    throw new ArgumentOutOfRangeException();
                }
                TabPage oldPage = (TabPage)List[index];
                oldPage.PropertyChanged -= new PropertyChangedEventHandler(TabPage_PropertyChanged);
                mTabControl.RemoveTab(oldPage);
                ((TabPage)List[index]).Dispose();
                // Replacing an item does not trigger the insert or remove hooks, so the new page
                // is subscribed and added to the control here.
                List[index] = value;
                value.PropertyChanged += new PropertyChangedEventHandler(TabPage_PropertyChanged);
                mTabControl.AddTab(value);
                this.OnPropertyChanged(new PropertyChangedEventArgs("TabPage"));
            }
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <remarks>
        /// This method is vitual so that inheriting classes can new implementations.
        /// </remarks>
        /// <param name="e">A PropertyChangedEventArgs that contains the event data.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }
    }
}
