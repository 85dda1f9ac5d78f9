/*
 * Wraps one selection button in a collapsible menu whose items are resource keys. The button shows
 * the localized text for those keys, while ValueChangedEvent reports the key that was picked.
 * MenuName and MenuTitle set the header: a title, once set, takes precedence over the menu name,
 * both here and in UpdateLanguages. Clicking the button makes the menu controller switch to the
 * menu named by InvokeMenuKeyName. Handlers wired in InitializeMenus are removed again in
 * OnDisposing.
 */
#region Namespace Dependencies

using System;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Common.Extensions;

#endregion
 
namespace ZENDARO.Gui.Components.Menus
{
    public class SelectionMenuWithNotification : CollapsibleMenu
    {
        private NSelectionButton _menu;
        /// <summary>
        /// Starts as an empty array so GetText has something to iterate when InitializeMenus runs
        /// before KeyNames is assigned.
        /// </summary>
        private string[] _keyNames = new string[0];
        private string _invokeKeyName;
        private string _menuName;
        private string _menuTitle;
        
        public event EventHandler<OneParamEventArg<string>> ValueChangedEvent;

        internal bool ShortcutAllowed
        {
            set
            {
                _menu.ShortcutAllowed = value;
            }
        }
       
        protected override void InitializeMenus()
        {
            // The key name is derived from the menu name, so it is recomputed whenever MenuName
            // changes.
            KeyName = _menuName + "SelectionMenuWithNotification";
            _menu = new NSelectionButton
            {
                ImageResx = Enumerations.NSelectionButtonImageResx,
                NItemsName = GetText(_keyNames),
                MenuKeyName = _menuName,
                MenuNames = _keyNames 
            };

            AddControl(_menu);
            _menu.ValueChangedEvent += MenuSelectionValueChangedEvent;
            _menu.ButtonClickedEvent += MenuSelectionButtonClickedEvent;
        }

        /// <summary>
        /// Keeps the keys and their localized labels in step on the button, then redoes the layout
        /// for the new item count. It relies on _menu already having been created by
        /// InitializeMenus.
        /// </summary>
        internal string[] KeyNames
        {
            set
            {
                _keyNames = value;
                _menu.MenuNames = _keyNames;
                _menu.NItemsName = GetText(_keyNames);

                UpdateLayout();
            }
        }

        internal string MenuName
        {
            get 
            {
                return _menuName; 
            }
            set 
            { 
                _menuName = value;
                _menu.MenuKeyName = value;
                KeyName = _menuName + "SelectionMenuWithNotification";

                // The name only drives the header while no title has been set. For example, if
                // MenuTitle is already "X", assigning MenuName leaves the header showing the text
                // for "X".
                if (_menuTitle == null)
                {
                    Header = ResourceManager.Instance.GetString(_menuName);
                }
            }
        }

        internal string MenuTitle
        {
            get
            {
                return _menuTitle;
            }
            set
            {
                // A null title is ignored, so once set, the title cannot be cleared back to
                // following the menu name.
                if (value == null)
                {
                    return;
                }
                _menuTitle = value;
                Header = ResourceManager.Instance.GetString(_menuTitle);
            }
        }

        internal string InvokeMenuKeyName
        {
            set { _invokeKeyName = value; }
        }
        
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            // Uses the same rule as the setters: the title wins, and the menu name is the
            // fallback.
            Header = ResourceManager.Instance.GetString(_menuTitle ?? _menuName);
            
            _menu.UpdateItems  = GetText(_keyNames);
        }

        /// <summary>
        /// Looks up each key through ResourceManager and returns a parallel array of the same
        /// length, e.g. two keys give two labels in the same order. An empty input returns an empty
        /// array.
        /// </summary>
        public string[] GetText(string[] names)
        {
            var text = new string[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                text[i] = ResourceManager.Instance.GetString(names[i]);
            }

            return text;
        }

        public IButton Button
        {
            get { return _menu; }
        }

        public Binding BindingData
        {
            set {_menu.BindingData = value; }
            get { return _menu.BindingData; }
        }

        #region Event Handling
        private void MenuSelectionValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            // Turns the selected index back into its key. Indexes at or past the end of _keyNames
            // are dropped: with 3 keys, an index of 3 raises nothing.
            if (ValueChangedEvent != null && _keyNames.Length > e.Arg1)
            {
                ValueChangedEvent.Fire(this, _keyNames[e.Arg1]);
            }
        }

        private void MenuSelectionButtonClickedEvent(object sender, ButtonEventArg e)
        {
            // Switches the controller's active menu to the one named by InvokeMenuKeyName.
            MenuCtrl.ActiveMenuKeyName = _invokeKeyName;
        }

        /// <summary>
        /// Removes the same two handlers added in InitializeMenus.
        /// </summary>
        protected override void OnDisposing()
        {
            base.OnDisposing();
            _menu.ValueChangedEvent -= MenuSelectionValueChangedEvent;
            _menu.ButtonClickedEvent -= MenuSelectionButtonClickedEvent;
        }
        #endregion

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, and only when one was
        /// created.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (null != components))
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets a fixed grey background between SuspendLayout and ResumeLayout(false), so no layout
        /// pass is forced here.
        /// </summary>
        private void InitializeComponent ()
        {
            this.SuspendLayout();
            // 
            // SelectionMenuWithNotification
            // 
            this.BackColor = Color.FromArgb(201, 201, 201);
            
            this.ResumeLayout(false);
        }
        #endregion
    }
}
