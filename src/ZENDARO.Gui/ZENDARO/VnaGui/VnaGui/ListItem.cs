/*
 * Holds one list entry: a fixed key, a title and two menu texts, and tells bound views through
 * PropertyChanged when the title or a menu text changes. Each setter stores its value, then raises
 * the event with its own property name. UpdateItems replaces both menu texts at once and raises a
 * single event named "ALL". IsSelectable is a plain flag that raises no event.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace ZENDARO.VnaGui.VnaGui
{
    public class ListItem : INotifyPropertyChanged
    {
        private string m_Header;
        private string m_menuItem1;
        private string m_menuItem2;
        private string keyName;
        private bool isSelectable = true;

        // Create the OnPropertyChanged method to raise the event
        private void OnPropertyChanged(string propName)
        {
            // The null check skips raising when no handler is subscribed, since invoking a null
            // delegate would throw NullReferenceException.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        /// <summary>
        /// KeyName is set only here and has no setter, so it stays fixed for the item's life, while
        /// the title and menu texts can change later.
        /// </summary>
        public ListItem(string keyName, string header, string item1, string item2)
        {
            this.keyName = keyName;
            m_Header = header;
            m_menuItem1 = item1;
            m_menuItem2 = item2;
        }

        public string KeyName 
        {
            get { return keyName; }
        }

        public string Title
        {
            get { return m_Header; }
            set 
            { 
                m_Header = value;
                OnPropertyChanged("Title");
            }
        }

        public string MenuItem1
        {
            get { return m_menuItem1; }
            set
            {
                m_menuItem1 = value;
                OnPropertyChanged("MenuItem1");
            }
        }

        public string MenuItem2
        {
            get { return m_menuItem2; }
            set
            {
                m_menuItem2 = value;
                OnPropertyChanged("MenuItem2");
            }
        }

        /// <summary>
        /// 사용할 수 있는 항목인지의 여부.
        /// ex) OPC인 경우 Calibration Kit Type을 설정할 수 없음.
        /// </summary>
        public bool IsSelectable 
        {
            // Setting this raises no PropertyChanged, so a bound view sees the new value only when
            // it reads the property again.
            set { isSelectable = value; }
            get { return isSelectable; }
        }

        /// <summary>
        /// 이만 종속성 프로퍼티 값이 바껴도 TouchList가 Update를 인식하지 못함
        /// </summary>
        public void UpdateItems(string item1, string item2)
        {
            m_menuItem1 = item1;
            m_menuItem2 = item2;
            // Raises one event named "ALL" instead of separate "MenuItem1" and "MenuItem2" events.
            // A listener that filters on property names has to treat "ALL" as both texts having
            // changed.
            OnPropertyChanged("ALL");
        }
    }
}
