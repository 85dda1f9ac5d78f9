/*
 * Lets the user pick the interface language from a touch list of ten entries. Each list position
 * is cast to LanguageEnum, so the position and the enum value are the same number. BindView turns
 * the system's current LanguageChoice into that position, and UpdateView turns a position back
 * into a LanguageChoice. A double-click, Enter, or the menu's Enter button runs HandleUpdates. It
 * saves the choice, switches the ResourceManager culture, and then closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Gui.Common.Components.TouchList;
using ZENDARO.Gui.Common.Interfaces;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;

namespace ZENDARO.Gui.Common.Forms.Dialogs.LanguageSelectorWindow
{
    public partial class LanguageSelectorControl : DialogBaseControl, IDataView
    {
        #region ---- Constructor ----

        public LanguageSelectorControl()
        {
            InitializeComponent();

            _itemList = new List<SelectableTouchItem>();

            DefaultMessage = "DefaultDialogEnterESCMessage";

            _menuCtrl = new LanguageSelectorMenuController(this) { Dock = DockStyle.Fill };
            AddMenu(_menuCtrl);

            // Entry i is labeled with the number i+1. For example, the entry for the enum value 0
            // reads "1. ..." at the top of the list.
            for (int i = 0; i < 10; i++)
            {
                string itemName = "";

                // Do not change the number order in the enumations (because it is also a key)
                var langIndex = (LanguageEnum)i;
                // A value with no case here keeps the empty name but still takes its slot, so the
                // positions stay aligned with the enum.
                switch (langIndex)
                {
                    case LanguageEnum.English:
                        itemName = (i + 1) + ". English";
                        break;
                    case LanguageEnum.French:
                        itemName = (i + 1) + ". French (Français)";
                        break;
                    case LanguageEnum.Chinese:
                        itemName = (i + 1) + ". Chinese";
                        break;
                    case LanguageEnum.German:
                        itemName = (i + 1) + ". German (Deutsch)";
                        break;
                    case LanguageEnum.Italian:
                        itemName = (i + 1) + ". Italian (Italiano)";
                        break;
                    case LanguageEnum.Japanese:
                        itemName = (i + 1) + ". Japanese ";
                        break;
                    case LanguageEnum.Korean:
                        itemName = (i + 1) + ". Korean";
                        break;
                    case LanguageEnum.Portugese:
                        itemName = (i + 1) + ". Portuguese (Português)";
                        break;
                    case LanguageEnum.Russian:
                        itemName = (i + 1) + ". Russian (Русский)";
                        break;
                    case LanguageEnum.Spanish:
                        itemName = (i + 1) + ". Spanish (Español)";
                        break;
                }
                _itemList.Add(new SelectableTouchItem(itemName));
            }
        }

        #endregion

        #region ---- Attributes ----
        private readonly LanguageSelectorMenuController _menuCtrl;
        private readonly List<SelectableTouchItem> _itemList;
        /// <summary>
        /// Shared list position. BindView and HandleUpdates set it, and OnActivation and UpdateView
        /// read it. It starts at 0 until BindView runs with a view set.
        /// </summary>
        private int _selectedIndex;
        private ISystemControl _systemCtrlView;
        readonly object _lockObj = new object();
        #endregion

        #region ---- Properties ----

        /// <summary>
        /// Write-only. If it is not set before activation, BindView and UpdateView do nothing and
        /// the list opens at the last stored position.
        /// </summary>
        public ISystemControl SystemCtrlView
        {
            set { _systemCtrlView = value; }
        }
        #endregion

        #region ---- Methods ----


        /// <summary>
        /// Any LanguageChoice without its own case, including English, falls back to
        /// LanguageEnum.English.
        /// </summary>
        public void BindView()
        {
            if (_systemCtrlView!= null)
            {
                var view = LanguageEnum.English;
                switch (_systemCtrlView.LanguageChoice)
                {
                    case LanguageChoice.Chinese:
                        view = LanguageEnum.Chinese;
                        break;
                    case LanguageChoice.French:
                        view = LanguageEnum.French;
                        break;
                    case LanguageChoice.German:
                        view = LanguageEnum.German;
                        break;
                    case LanguageChoice.Italian:
                        view = LanguageEnum.Italian;
                        break;
                    case LanguageChoice.Japanese:
                        view = LanguageEnum.Japanese;
                        break;
                    case LanguageChoice.Korean:
                        view = LanguageEnum.Korean;
                        break;
                    case LanguageChoice.Portugese:
                        view = LanguageEnum.Portugese;
                        break;
                    case LanguageChoice.Russian:
                        view = LanguageEnum.Russian;
                        break;
                    case LanguageChoice.Spanish:
                        view = LanguageEnum.Spanish;
                        break;
                }
                _selectedIndex = (int)view;
            }
        }

        public void UnBindView()
        {
            
        }



        /// <summary>
        /// The order matters here. ItemList is assigned before SelectedIndex so the index refers to
        /// loaded items, and BindView runs first so the index reflects the system's current
        /// language.
        /// </summary>
        internal override void OnActivation()
        {
            base.OnActivation();

            Title = ResourceManager.Instance.GetString("Language");
            TouchListCtrl.Dock = DockStyle.Fill;
            TouchListCtrl.Parent = this;
            AddControl(TouchListCtrl);
            TouchListCtrl.UpdateItemStyleFont("Arial");
            TouchListCtrl.ItemList = _itemList;
            BindView();
            TouchListCtrl.SelectedIndex = _selectedIndex;

            // This subscription is paired with the removal in OnDeactivation, so repeated
            // activations do not stack handlers.
            TouchListCtrl.RowItemDoubleClickedEvent += TouchListCtrlRowItemDoubleClickedEvent;
            TouchListCtrl.OnActivation();
        }

        void TouchListCtrlRowItemDoubleClickedEvent(object sender, OneParamEventArg<int> e)
        {
            HandleUpdates();
        }

        internal override void OnDeactivation()
        {
            UnBindView();
            TouchListCtrl.OnDeactivation();
            TouchListCtrl.RowItemDoubleClickedEvent -= TouchListCtrlRowItemDoubleClickedEvent;
            RemoveControl(TouchListCtrl);
            base.OnDeactivation();
        }

        /// <summary>
        /// Any position without its own case, English included, is written back as
        /// LanguageChoice.English.
        /// </summary>
        private void UpdateView()
        {
            if (_systemCtrlView != null)
            {
                var list = (LanguageEnum)_selectedIndex;
                switch (list)
                {
                    case LanguageEnum.Chinese:
                        _systemCtrlView.LanguageChoice = LanguageChoice.Chinese;
                        break;
                    case LanguageEnum.French:
                        _systemCtrlView.LanguageChoice = LanguageChoice.French;
                        break;
                    case LanguageEnum.German:
                        _systemCtrlView.LanguageChoice = LanguageChoice.German;
                        break;
                    case LanguageEnum.Italian:
                        _systemCtrlView.LanguageChoice = LanguageChoice.Italian;
                        break;
                    case LanguageEnum.Japanese:
                        _systemCtrlView.LanguageChoice = LanguageChoice.Japanese;
                        break;
                    case LanguageEnum.Korean:
                        _systemCtrlView.LanguageChoice = LanguageChoice.Korean;
                        break;
                    case LanguageEnum.Portugese:
                        _systemCtrlView.LanguageChoice = LanguageChoice.Portugese;
                        break;
                    case LanguageEnum.Russian:
                        _systemCtrlView.LanguageChoice = LanguageChoice.Russian;
                        break;
                    case LanguageEnum.Spanish:
                        _systemCtrlView.LanguageChoice = LanguageChoice.Spanish;
                        break;
                    default:
                        _systemCtrlView.LanguageChoice = LanguageChoice.English;
                        break;
                }
            }
        }

        /// <summary>
        /// Called from a list double-click, the Enter key, and the menu's Enter button.
        /// </summary>
        internal void HandleUpdates()
        {
            _selectedIndex = TouchListCtrl.SelectedIndex;
            UpdateView();
            try
            {
                // Enumerations.LanguageName is indexed by the same list position. A position
                // outside the array or an unknown culture name throws, and the catch below only
                // logs it.
                var languageChoice = Menus.Enumerations.LanguageName[_selectedIndex];
                CultureInfo ci = new CultureInfo(languageChoice);
                ResourceManager.Instance.Culture = ci;
                
            }
            catch (Exception debugEx)
            {
                MessageCenter.Instance.LogDebugMessage(this, debugEx);
            }
            finally
            {
                // The dialog is closed in finally, so it closes even when the culture switch
                // fails.
                OnEscapeKeyPressed();
            }
        }

        #endregion

        #region --- Overrides ---

        /// <summary>
        /// hasKey starts true and is cleared only in the default case, so only the listed keys are
        /// marked handled. Other keys go on to other handlers.
        /// </summary>
        protected override void DialogBaseControlKeyDown(object sender, KeyEventArgs e)
        {
            bool hasKey = true;
            lock (_lockObj)
            {
                switch (e.KeyCode)
                {
                    case Keys.Enter:
                        HandleUpdates();
                        break;
                    case Keys.Up:
                    // F5 steps the selection like Up, and F4 like Down.
                    case Keys.F5:
                        TouchListCtrl.HandleKeyTwiddle(false);
                        break;
                    case Keys.Down:
                    case Keys.F4:
                        TouchListCtrl.HandleKeyTwiddle(true);
                        break;
                    case Keys.Escape:
                        OnEscapeKeyPressed();
                        break;

                    default:
                        hasKey = false;
                        break;
                }
            }
            if (hasKey)
            {
                e.Handled = true;
            }
        }
        #endregion
    }
}
