/*
 * Lets the user pick one of three color schemes from a localized round combo box, and moves that
 * choice between the combo box and an ISystemControl. BindView copies the system control's
 * ColorScheme into the combo selection. UnBindView hides the control and writes the selection
 * back, so SystemCtrlView must be set before either method reads or writes anything. Key presses,
 * whether raised on the control or forwarded by the owning window, step the selection up or down
 * or close the open list. A culture change rebuilds the fonts, the item texts and the label
 * together.
 */
using System;
using System.Drawing;
using EvreRex.TransparentControls;
using ZENDARO.VnaGui.View;
using System.Windows.Forms;
using ZENDARO.Gui.Common.Interfaces;
using ZENDARO.Gui.Common.Components;

namespace ZENDARO.Gui.Common.Forms.Dialogs.DisplayAudioSettings
{
    public partial class ColorSchemesControl : UserControl, IDataView
    {
        /// <summary>
        /// Per-instance lock that keeps ColorSchemesControlKeyDown from running its check-then-step
        /// of the selection index in two places at once.
        /// </summary>
        private readonly object _lockObj = new object();
        private ISystemControl _systemCtrlView;

        public ColorSchemesControl()
        {
            InitializeComponent();
            // Fonts are set before UpdateLanguage, so they are already in place when the items and
            // the label text are assigned.
            UpdateFont();
            // Subscribes to the singleton's culture change. Dispose removes this handler, so the
            // singleton stops holding a reference to the control after disposal.
            ResourceManager.Instance.CultureChanged += InstanceCultureChanged;
            UpdateLanguage();
        }

        /// <summary>
        /// Picks the Gulim fonts only when the culture name is exactly "ko-KR" or "ko" under
        /// ordinal comparison. Every other name, including other Korean region names such as
        /// "ko-KP", gets the Arial set. Both branches replace the same three fonts that
        /// InitializeComponent assigned.
        /// </summary>
        private void UpdateFont()
        {
            var culture = ResourceManager.Instance.Culture.Name;

            // Korean Language
            if (string.CompareOrdinal(culture, "ko-KR") == 0 || string.CompareOrdinal(culture, "ko") == 0)
            {
                label1.Font = FontFactoryController.Instance.GetFont(FontTypeEnum.GulimBold10);
                SchemesSelectionComboBox.Font = FontFactoryController.Instance.GetFont(FontTypeEnum.GulimRegular10);
                SchemesSelectionComboBox.FontInList = FontFactoryController.Instance.GetFont(FontTypeEnum.GulimRegular12);
            }
            else
            {
                label1.Font = FontFactoryController.Instance.GetFont(FontTypeEnum.ArialBold10);
                SchemesSelectionComboBox.Font = FontFactoryController.Instance.GetFont(FontTypeEnum.ArialRegular10);
                SchemesSelectionComboBox.FontInList = FontFactoryController.Instance.GetFont(FontTypeEnum.ArialRegular12);
            }
        }

        /// <summary>
        /// Culture changed event
        /// </summary>
        private void InstanceCultureChanged(object sender, EventArgs e)
        {
            // Fonts are refreshed before the texts, in the same order the constructor uses.
            UpdateFont();
            UpdateLanguage();
        }
        private void UpdateLanguage()
        {
            // Replaces the whole item list with freshly translated strings. The positions stay
            // Standard 0, Daytime 1, Nighttime 2, as built by GetSchemeSelections.
            SchemesSelectionComboBox.Items = GetSchemeSelections();
            label1.Text = ResourceManager.Instance.GetString("ColorSchemes") + ":";
        }

        /// <summary>
        /// Get the scheme selections
        /// </summary>
        /// <returns>string array</returns>
        public string[] GetSchemeSelections()
        {
            // The item order here is the contract behind ActiveColorScheme and the BindView and
            // UnBindView mappings: position n in this array is read back as ColorSchemesEnum value
            // n.
            return new[]
                            {
                                ResourceManager.Instance.GetString("SchemeStandard"),
								ResourceManager.Instance.GetString("SchemeDaytime"),
								ResourceManager.Instance.GetString("SchemeNighttime")
                            };
        }

        /// <summary>
        /// Write-only. Until it is set, BindView leaves the selection as it is and UnBindView only
        /// hides the control.
        /// </summary>
        public ISystemControl SystemCtrlView
        {
            set { _systemCtrlView = value; }
        }

        /// <summary>
        /// Get or set the active scheme selection
        /// </summary>
        public ColorSchemesEnum ActiveColorScheme
        {
            // Casts the combo index straight to the enum, so each scheme's enum value must equal
            // its position in the item list.
            get { return (ColorSchemesEnum) SchemesSelectionComboBox.SelectedItemIndex; }
            set { SchemesSelectionComboBox.SelectedItemIndex = (int)value; }
        }

        /// <summary>
        /// Sets the visibility of the control
        /// </summary>
        public new bool Visible
        {
            get
            {
                return base.Visible;
            }

            set
            {
                // Collapses an open list before hiding, so the list does not stay expanded while
                // the control is invisible. Because this property hides Control.Visible rather
                // than overriding it, the collapse happens only through a
                // ColorSchemesControl-typed reference; a Control-typed reference sets base.Visible
                // directly.
                if (!value)
                {
                    SchemesSelectionComboBox.IsExpanded = false;
                }

                base.Visible = value;
            }
        }

        /// <summary>
        /// Gets if the control is into drop down mode
        /// </summary>
        public bool IsDropDown
        {
            get
            {
                // Reports the combo box's DroppedDown state. The window uses it to decide whether
                // Enter closes the list or commits the dialog.
                return SchemesSelectionComboBox.DroppedDown;
            }
        }

        private void SchemesSelectionComboBoxSelectedItemPressed(object sender, EventArgs e)
        {
            // Closes the list once an item is chosen. The key handler reuses this method for
            // Return and passes null event args, which the body never reads.
            SchemesSelectionComboBox.IsExpanded = false;
        }

        /// <summary>
        /// Commits through the dialog manager's current parent dialog. It assumes that dialog's
        /// AppControl is a DisplayAudioWindow; otherwise the cast throws InvalidCastException.
        /// HandleUpdates then calls that window's OnEscapeKeyPressed.
        /// </summary>
        private void ComboBoxEnterKeyUpEvent(object sender, KeyEventArgs e)
        {
            ((DisplayAudioWindow)GuiManagerFactory.Instance.GetDialogManager().ParentDialog.AppControl).HandleUpdates();
        }

        /// <summary>
        /// DisplayAudioWindow also calls this directly and passes its own event args, so e.KeyCode
        /// is whichever key the window forwarded.
        /// </summary>
        internal void ColorSchemesControlKeyDown(object sender, KeyEventArgs e)
        {
            var handle = true;

            lock (_lockObj)
            {
                switch (e.KeyCode)
                {
                    case Keys.Down:
                    case Keys.F4:
                        // Steps down only while the selection is not on the last item: with three
                        // items at index 2, Down or F4 leaves the selection at 2.
                        if (SchemesSelectionComboBox.SelectedItemIndex < SchemesSelectionComboBox.Items.Length - 1)
                        {
                            SchemesSelectionComboBox.SelectedItemIndex++;
                        }

                        break;

                    case Keys.Up:
                    case Keys.F5:
                        // Stops at the first item: at index 0, Up or F5 changes nothing.
                        if (SchemesSelectionComboBox.SelectedItemIndex > 0)
                        {
                            SchemesSelectionComboBox.SelectedItemIndex--;
                        }

                        break;

                    // Keys.Return has the same value as Keys.Enter, so an Enter that the window
                    // forwards while the list is open lands here and closes the list.
                    case Keys.Return:
                        SchemesSelectionComboBoxSelectedItemPressed(sender, null);
                        break;

                    default:
                        // Keys not listed leave e.Handled as it was.
                        handle = false;
                        break;
                }

                if (handle)
                {
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// Bind to all the appropraite settings
        /// </summary>
        public void BindView()
        {
            // With no system control, nothing is read and the current selection stays.
            if( _systemCtrlView == null ){ return; }
            // A ColorScheme value other than the three listed leaves the selection unchanged.
            switch (_systemCtrlView.ColorScheme)
            {
                    case GuiEnum.ColorScheme.Daytime:
                    SchemesSelectionComboBox.SelectedItemIndex = (int)ColorSchemesEnum.Daytime;
                    break;
                    case GuiEnum.ColorScheme.Standard:
                    SchemesSelectionComboBox.SelectedItemIndex =  (int)ColorSchemesEnum.Standard;
                    break;
                    case GuiEnum.ColorScheme.Nighttime:
                    SchemesSelectionComboBox.SelectedItemIndex =  (int)ColorSchemesEnum.Nighttime;
                    break;
            }
            
        }

        /// <summary>
        /// Unbind from all views
        /// </summary>
        public void UnBindView()
        {
            // Hides first, through the property above, so an open list is collapsed even when
            // there is no system control to write to.
            Visible = false;

            if( _systemCtrlView == null){return;}

            // An index that matches none of the three cases writes nothing back.
            switch (SchemesSelectionComboBox.SelectedItemIndex)
            {
                case (int)ColorSchemesEnum.Daytime:
                    _systemCtrlView.ColorScheme = GuiEnum.ColorScheme.Daytime;
                    break;
                case (int)ColorSchemesEnum.Nighttime:
                    _systemCtrlView.ColorScheme = GuiEnum.ColorScheme.Nighttime;
                    break;
                case (int)ColorSchemesEnum.Standard:
                    _systemCtrlView.ColorScheme = GuiEnum.ColorScheme.Standard;
                    break;
            }
        }
    }
}
