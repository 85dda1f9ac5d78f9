/*
 * Runs a full-screen shortcut menu with three sets of slots: a side column of six (MenuShortcut1),
 * a paged main grid of three pages of 18 (MenuShortcut2), and a separate shortcut control fetched
 * from GuiManagerFactory (_menuShortcut) that shows the same side slots. The slot data lives in
 * ShortcutIconInfoFactory's side and main lists, and each add, delete or move that goes through is
 * written to ShortcutIconInfo.xml in the custom directory. ShortcutState decides what a slot click
 * does: None runs the shortcut, Add places the pending _tempShortcut built by CreateSetupIcon,
 * CreateSystemMenuIcon or CreateApplicationMenuIcon, and Move swaps with the slot picked by
 * press-and-hold. Running a shortcut either recalls a setup or easyTest file or switches
 * application mode and hands a menu key to the application manager, after which the form hides
 * itself. Grid event handlers are attached on Activated and detached on Deactivate and Closing.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.ComponentModel;

using EvreRex.TransparentControls;

using ZENDARO.VnaGui.View;
using ZENDARO.Builder;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Utilities;
using ZENDARO.Configurable;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.View;
using ZENDARO.Gui.Common.Forms.Dialogs.MenuPage;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.MenuShortcutFactory;

using Font=System.Drawing.Font;
using ApplicationEnum = ZENDARO.Core.View.CoreGuiEnum.ApplicationEnum;
using FileType = ZENDARO.SysServices.SSEnum.FileType;
using SaveRecallMessage = ZENDARO.SysServices.SaveRecall.SaveRecallMessage;
using MenuShortcutState = ZENDARO.Gui.MenuShortcutFactory.ShortcutEnums.MenuShortcutState;

namespace ZENDARO.Gui.Common.Forms.MenuShortcuts
{
    /// <summary>
    /// System Menu Shortcuts
    /// </summary>
    public partial class MenuShortcutForm : TForm
    {
        #region MenuShortcutForm Constructor
        /// <summary>
        /// Class Constructor
        /// </summary>
        /// <param name="dialogsManager">Handler reference to Dialogs Manager.</param>
        public MenuShortcutForm (IDialogsManager dialogsManager)
        {
            // InitializeComponent must run first: the designer creates the panels and both
            // shortcut controls that the steps below size and fill, and CreateSystemMenu reads
            // SystemPanel's designer size.
            this.InitializeComponent();
            //Application Initialization
            this.ShortcutState = MenuShortcutState.None;
            // Black is the starting text color for the message panel; MessageColor can only
            // replace it, never read it back.
            this._messageColor = Color.Black;
            // Font used by MessagePanelPaint whenever no mode-change notice is being shown.
            this._messageFont = new Font ("Arial", 12.0f, FontStyle.Regular);

            //mode selection
            this._modeSelectorControl = new ModeSelectorControl {Anchor = AnchorStyles.Left};
            //sub menu shortcuts
            this._imageResourceCollection = new Dictionary<int, string> ();
            // Maps image indexes 0 to 16 to resource names; every ShortcutIcon.ImageIndex is
            // looked up in this dictionary, so an index outside 0 to 16 makes the lookup throw
            // KeyNotFoundException.
            for (int i = 0; i < 17; i++)
            {
                this._imageResourceCollection.Add (i, ShortcutEnums.ImageIndexResx [i]);
            }

            //add to mode selector panel
            this.ModeSelectorPanel.Controls.Add(this._modeSelectorControl);
            // The system menu is built before the shortcut grids; it sizes the Help and easyTest
            // buttons from SystemPanel's current width and height.
            this.CreateSystemMenu();
            // Fills the side column from page 0 of the stored side list.
            this.CreateMenuShortcut1();
            // Fills the three main pages from the stored main list.
            this.CreateMenuShortcut2();

            //Add Event
            this._dialogsManager = dialogsManager;
            // _menuShortcut is a second view of the side list; every change to a side slot below
            // is pushed to both it and MenuShortcut1 so the two stay alike.
            this._menuShortcut = GuiManagerFactory.Instance.GetMenuShortcut ();
            // These two subscriptions live from construction until MenuShortcutFormClosing, unlike
            // the MenuShortcut1/MenuShortcut2 handlers, which are toggled on each activation.
            this._menuShortcut.MenuPressAndHoldEvent += new EventHandler<TwoParamEventArgs<int, int>>(this.MenuShortcutMenuPressAndHoldEvent);
            this._menuShortcut.MenuClickedEvent += new EventHandler<TwoParamEventArgs<int, int>>(this.MenuShortcutMenuClickedEvent);
            // A culture change re-translates soft-key labels; a shortcut reload redraws images and
            // text for every slot.
            ResourceManager.Instance.CultureChanged += this.InstanceCultureChanged;
            ShortcutIconInfoFactory.ShortcutReloaded += this.ShortcutIconInfoFactoryShortcutReloaded;
            // Centers the mode selector once at construction; MenuShortcutFormActivated centers it
            // again on each activation.
            this.InitializeModeSelector ();
        }

        /// <summary>
        /// Runs when ShortcutIconInfoFactory raises ShortcutReloaded and rebuilds all slots from
        /// the fresh data.
        /// </summary>
        private void ShortcutIconInfoFactoryShortcutReloaded(object sender, EventArgs e)
        {
            this.ReloadShortcutInfo();
        }

        /// <summary>
        /// Refreshes only the text of occupied slots after a culture change: SoftKey labels are
        /// resource keys looked up through ResourceManager, while Setup and EasyTest labels are
        /// file names shown as stored. Images are left unchanged, and empty slots keep whatever
        /// text they had.
        /// </summary>
        private void InstanceCultureChanged (object sender, EventArgs e)
        {
            ShortcutIconInfo shortcutIconInfo = ShortcutIconInfoFactory.GetShortcutIconInfo ();
            for (int i = 0; i < 6; i++)
            {
                if (shortcutIconInfo.ShortcutIconSideList [0][i].ShortcutType == ShortcutEnums.ShortcutType.None)
                    continue;
                string buttonText = shortcutIconInfo.ShortcutIconSideList [0][i].ShortcutType == ShortcutEnums.ShortcutType.SoftKey
                    ? ResourceManager.Instance.GetString (shortcutIconInfo.ShortcutIconSideList [0][i].ButtonText)
                    : shortcutIconInfo.ShortcutIconSideList [0][i].ButtonText;
                // Side text goes to both side views.
                this.MenuShortcut1.UpdateMenuText (0, i, buttonText);
                this._menuShortcut.UpdateMenuText (0, i, buttonText);
            }
            // Three pages of 18 slots; MenuShortcut2 shows each page as 3 rows by 6 columns, so j
            // runs 0 to 17 within page i.
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 18; j++)
                {
                    if (shortcutIconInfo.ShortcutIconMainList [i][j].ShortcutType == ShortcutEnums.ShortcutType.None)
                        continue;
                    string buttonText = shortcutIconInfo.ShortcutIconMainList [i][j].ShortcutType == ShortcutEnums.ShortcutType.SoftKey
                        ? ResourceManager.Instance.GetString (shortcutIconInfo.ShortcutIconMainList [i][j].ButtonText)
                        : shortcutIconInfo.ShortcutIconMainList [i][j].ButtonText;
                    this.MenuShortcut2.UpdateMenuText (i, j, buttonText);
                }
            }
        }

        /// <summary>
        /// Unlike the create methods and InstanceCultureChanged, this does not skip empty slots, so
        /// a slot that is now of type None is also redrawn from its stored image index and text
        /// instead of keeping a stale icon.
        /// </summary>
        private void ReloadShortcutInfo()
        {
            ShortcutIconInfo shortcutIconInfo = ShortcutIconInfoFactory.GetShortcutIconInfo();
            for (int i = 0; i < 6; i++)
            {
                ShortcutIcon sideShortcutIcon = shortcutIconInfo.ShortcutIconSideList[0][i];

                string buttonText = sideShortcutIcon.ShortcutType == ShortcutEnums.ShortcutType.SoftKey
                                        ? ResourceManager.Instance.GetString(sideShortcutIcon.ButtonText)
                                        : sideShortcutIcon.ButtonText;

                // Image and text are both pushed to MenuShortcut1 and _menuShortcut so the two
                // side views match.
                this.MenuShortcut1.UpdateMenuImage(0, i, this._imageResourceCollection[sideShortcutIcon.ImageIndex]);
                this._menuShortcut.UpdateMenuImage(0, i, this._imageResourceCollection[sideShortcutIcon.ImageIndex]);

                this.MenuShortcut1.UpdateMenuText(0, i, buttonText);
                this._menuShortcut.UpdateMenuText(0, i, buttonText);
            }

            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 18; j++)
                {
                    ShortcutIcon mainShortcutIcon = shortcutIconInfo.ShortcutIconMainList[i][j];

                    string buttonText = mainShortcutIcon.ShortcutType == ShortcutEnums.ShortcutType.SoftKey
                                            ? ResourceManager.Instance.GetString(mainShortcutIcon.ButtonText)
                                            : mainShortcutIcon.ButtonText;

                    // Main slots exist only in MenuShortcut2, so there is a single target here.
                    this.MenuShortcut2.UpdateMenuImage(i, j, this._imageResourceCollection[mainShortcutIcon.ImageIndex]);
                    this.MenuShortcut2.UpdateMenuText(i, j, buttonText);
                }
            }
        }

        /// <summary>
        /// Shapes the side control as a single headerless page of 6 rows by 1 column and fills only
        /// occupied slots; empty slots keep the control's own default look.
        /// </summary>
        private void CreateMenuShortcut1()
        {
            ShortcutIconInfo shortcutIconInfo = ShortcutIconInfoFactory.GetShortcutIconInfo();

            // 6 rows by 1 column gives exactly the 6 entries of side list page 0 read below.
            this.MenuShortcut1.MenuRow = 6;
            this.MenuShortcut1.MenuColumn = 1;
            this.MenuShortcut1.HasHeader = false;
            this.MenuShortcut1.TotalPages = 1;
            this.MenuShortcut1.BorderStyle = BorderStyle.None;

            // Only page 0 of ShortcutIconSideList is read; the side column never has more than one
            // page.
            for (int i = 0; i < 6; i++)
            {
                if (shortcutIconInfo.ShortcutIconSideList [0][i].ShortcutType == ShortcutEnums.ShortcutType.None)
                    continue;
                this.MenuShortcut1.UpdateMenuImage(0, i,
                    this._imageResourceCollection [shortcutIconInfo.ShortcutIconSideList [0][i].ImageIndex]);
                string buttonText =
                    shortcutIconInfo.ShortcutIconSideList [0][i].ShortcutType == ShortcutEnums.ShortcutType.SoftKey
                        ? ResourceManager.Instance.GetString (shortcutIconInfo.ShortcutIconSideList [0][i].ButtonText)
                        : shortcutIconInfo.ShortcutIconSideList [0][i].ButtonText;
                this.MenuShortcut1.UpdateMenuText (0, i, buttonText);
            }
        }

        /// <summary>
        /// Shapes the main control as 3 pages of 3 rows by 6 columns, which gives 18 slots per page
        /// and matches ShortcutIconMainList[0..2][0..17]; only occupied slots are drawn.
        /// </summary>
        private void CreateMenuShortcut2 ()
        {
            ShortcutIconInfo shortcutIconInfo = ShortcutIconInfoFactory.GetShortcutIconInfo ();

            this.MenuShortcut2.MenuRow = 3;
            this.MenuShortcut2.MenuColumn = 6;
            this.MenuShortcut2.TotalPages = 3;
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 18; j++)
                {
                    if (shortcutIconInfo.ShortcutIconMainList [i][j].ShortcutType == ShortcutEnums.ShortcutType.None)
                        continue;
                    // ImageIndex must be a key of _imageResourceCollection, that is 0 to 16.
                    this.MenuShortcut2.UpdateMenuImage (i, j, this._imageResourceCollection [shortcutIconInfo.ShortcutIconMainList [i][j].ImageIndex]);
                    string buttonText = shortcutIconInfo.ShortcutIconMainList [i][j].ShortcutType == ShortcutEnums.ShortcutType.SoftKey
                        ? ResourceManager.Instance.GetString (shortcutIconInfo.ShortcutIconMainList [i][j].ButtonText)
                        : shortcutIconInfo.ShortcutIconMainList [i][j].ButtonText;
                    this.MenuShortcut2.UpdateMenuText (i, j, buttonText);
                }
            }
        }

        /// <summary>
        /// Activates the mode selector and then centers it inside ModeSelectorPanel. With the
        /// designer panel of 468 by 178 and, say, a 300 by 100 control, the offset is ((468-300)/2,
        /// (178-100)/2) = (84, 39). If the control is wider or taller than the panel, that offset
        /// stays 0, so it sits at the left or top edge instead of a negative position.
        /// </summary>
        private void InitializeModeSelector ()
        {
            // OnActivation is paired with OnDeactivation in MenuShortcutFormDeactivate and
            // MenuShortcutFormClosing.
            this._modeSelectorControl.OnActivation();

            //Centralize ModeSelector Control
            int offsetX = 0;
            int offsetY = 0;
            int modeSelectorPanelWidth = this.ModeSelectorPanel.Width;
            int modeSelectorControlWidth = this._modeSelectorControl.Width;
            int modeSelectorPanelHeight = this.ModeSelectorPanel.Height;
            int modeSelectorControlHeight = this._modeSelectorControl.Height;
            if (modeSelectorPanelWidth > modeSelectorControlWidth)
            {
                offsetX = (modeSelectorPanelWidth - modeSelectorControlWidth)/2;
            }
            if (modeSelectorPanelHeight > modeSelectorControlHeight)
            {
                offsetY = (modeSelectorPanelHeight - modeSelectorControlHeight)/2;
            }
            this._modeSelectorControl.Location = new Point (offsetX, offsetY);
        }

        /// <summary>
        /// Lays out Help and easyTest in SystemPanel, each as wide as the panel and a quarter of
        /// its height, replacing the 100 by 50 designer size. With the designer panel of 86 by 426,
        /// rowHeight = 426/4 = 106 by integer division, easyTest is placed at y = 212-12 = 200 and
        /// Help at y = 318-12 = 306.
        /// </summary>
        private void CreateSystemMenu ()
        {
            int rowHeight = this.SystemPanel.Height/4;
            int nBank = this.SystemPanel.Width;

            //Help Button 
            this.HelpBtn.Anchor = AnchorStyles.None;
            this.HelpBtn.ImageAlignment = EvreRex.Common.Layout.Alignment.Center;
            this.HelpBtn.ImageResxNormal = "ZENDARO.Gui.Resources.44px-Grey_Help.png";
            this.HelpBtn.ImageResxPressed = "ZENDARO.Gui.Resources.44px-Grey_Help.png";
            this.HelpBtn.Name = "HelpButton";
            this.HelpBtn.Size = new Size (nBank, rowHeight);
            this.HelpBtn.TabIndex = 0;
            this.HelpBtn.Text = "Help\nShortcut";
            this.HelpBtn.TextAlignVertical = StringAlignment.Far;
            this.HelpBtn.TextAlignHorizontal = StringAlignment.Center;
            this.HelpBtn.TextMarginTop = 5;
            // Help sits at the start of the fourth quarter, moved up 12 pixels.
            int nBankOffset = (rowHeight*3) - 12;
            this.HelpBtn.Location = new Point (0, nBankOffset);
            this.SystemPanel.Controls.Add (this.HelpBtn);

            //Ett Button
            this.EttButton.Anchor = AnchorStyles.None;
            this.EttButton.ImageAlignment = EvreRex.Common.Layout.Alignment.Center;
            this.EttButton.ImageResxNormal = "ZENDARO.Gui.Resources.44px-EasyTest.png";
            this.EttButton.ImageResxPressed = "ZENDARO.Gui.Resources.44px-EasyTest.png";
            this.EttButton.Name = "EttButton";
            this.EttButton.Size = new Size (nBank, rowHeight);
            this.EttButton.TabIndex = 0;
            // The label is the product name, the trademark symbol and a newline, with text aligned
            // to the bottom (StringAlignment.Far).
            this.EttButton.Text = "easyTest" + Symbol.TradeMark + "\n";
            this.EttButton.TextAlignVertical = StringAlignment.Far;
            this.EttButton.TextAlignHorizontal = StringAlignment.Center;
            this.EttButton.TextMarginTop = 5;
            // easyTest sits exactly one row above Help, with the same 12-pixel lift.
            nBankOffset = (rowHeight*2) - 12;
            this.EttButton.Location = new Point (0, nBankOffset);
            this.SystemPanel.Controls.Add (this.EttButton);
        }

        /// <summary>
        /// Puts _tempShortcut into a slot. If the slot is occupied the user is asked to confirm;
        /// the buttons are {"No", "Yes"}, so index 0 means No and the method returns with the slot
        /// and file unchanged. Otherwise the slot receives the _tempShortcut object itself and the
        /// lists are written to _customShortcutFilePath. Callers redraw and close the form whether
        /// or not the add happened.
        /// </summary>
        private void AddShortcut (int page, int index, List<List<ShortcutIcon>> selectedList)
        {
            if (selectedList [page][index].ShortcutType != ShortcutEnums.ShortcutType.None)
            {
                MessageBoxHandler msgBox = this._dialogsManager.MsgBox;
                msgBox.Title = "Overwrite";
                msgBox.Text = "Overwrite selected shortcut?";
                msgBox.Buttons = new[] {"No", "Yes"};
                msgBox.AutoCloseDelay = 0;
                // ShowDialog blocks until the user answers, so ClickedButtonIndex is read only
                // after a choice; AutoCloseDelay 0 is set for this prompt.
                msgBox.ShowDialog (this);
                if (msgBox.ClickedButtonIndex == 0)
                    return;
            }
            selectedList [page][index] = this._tempShortcut;
            // Save to file
            ShortcutIconInfoFactory.Serialize(this._customShortcutFilePath);
        }

        /// <summary>
        /// Empties a slot by resetting the existing ShortcutIcon in place rather than removing it,
        /// so list lengths and slot indexes never shift: type None, text "-- --", image index 0,
        /// default mode, cleared path, panel and menu names, and zero key and button value. Any
        /// variable that still refers to this icon sees the reset values, which the callers rely on
        /// when redrawing.
        /// </summary>
        private void DeleteShortcut (int page, int nIndex, List<List<ShortcutIcon>> selectedList)
        {
            selectedList [page][nIndex].ApplicationMode = ApplicationMenus.MenuDefault;
            selectedList [page][nIndex].ShortcutType = ShortcutEnums.ShortcutType.None;
            selectedList [page][nIndex].ButtonText = "-- --";
            selectedList [page][nIndex].FilePath = "";
            selectedList [page][nIndex].ImageIndex = 0;
            selectedList [page][nIndex].MenuKey = 0;
            selectedList [page][nIndex].CollapsablePanel = string.Empty;
            selectedList [page][nIndex].CollapsableMenu = string.Empty;
            selectedList [page][nIndex].MenuButtonValue = 0;
            // Save to file
            ShortcutIconInfoFactory.Serialize(this._customShortcutFilePath);
        }

        /// <summary>
        /// Swaps two entries through a temporary, so both slots stay occupied by whatever was in
        /// the other. The two lists may be the same or different: moving side [0][2] onto main
        /// [1][5] puts the side icon at main [1][5] and the old main icon at side [0][2]. Choosing
        /// the same slot twice swaps an entry with itself and still saves.
        /// </summary>
        private void MoveShortcut (int sourcePage, int sourceIndex, List<List<ShortcutIcon>> sourceList, int destinationPage, int destinationIndex, List<List<ShortcutIcon>> destinationList)
        {
            ShortcutIcon destinationShortcut = destinationList [destinationPage][destinationIndex];
            destinationList [destinationPage][destinationIndex] = sourceList [sourcePage][sourceIndex];
            sourceList [sourcePage][sourceIndex] = destinationShortcut;
            // Save to file
            ShortcutIconInfoFactory.Serialize(this._customShortcutFilePath);
        }

        /// <summary>
        /// Runs the shortcut in a slot. State goes to Pending first; Setup and EasyTest handlers
        /// set it to Recall when the file exists (and back to None when the recall or easyTest run
        /// ends) or to None when it is missing, SoftKey returns to None after handling, and empty
        /// or unrecognised slots return to None at once. useEvent only matters for soft keys that
        /// need a mode change.
        /// </summary>
        private void SelectShortcut (int page, int index, List<List<ShortcutIcon>> selectedList, bool useEvent)
        {
            this.ShortcutState = MenuShortcutState.Pending;
            if (selectedList [page][index].ShortcutType != ShortcutEnums.ShortcutType.None)
            {
                switch (selectedList [page][index].ShortcutType)
                {
                    case ShortcutEnums.ShortcutType.Setup:
                        this.HandleSetupShortcutSelect (page, index, selectedList);
                        break;
                    case ShortcutEnums.ShortcutType.EasyTest:
                        this.HandleEasyTestShortcutSelect (page, index, selectedList);
                        break;
                    case ShortcutEnums.ShortcutType.SoftKey:
                        this.HandleButtonShortcutSelect (page, index, selectedList, useEvent);
                        this.ShortcutState = MenuShortcutState.None;
                        break;
                    default:
                        this.ShortcutState = MenuShortcutState.None;
                        break;
                }
            }
            else
            {
                this.ShortcutState = MenuShortcutState.None;
            }
        }

        /// <summary>
        /// Builds the file name as FilePath + ButtonText + ".ett"; CreateSetupIcon stores FilePath
        /// with a trailing backslash and ButtonText without extension, so "dir\" and "Test1" give
        /// "dir\Test1.ett". When the file exists the form takes the dialogs manager's FileView,
        /// enters Recall, starts easyTest and hides; otherwise a "Dismiss" box with AutoCloseDelay
        /// 5 is shown and state returns to None.
        /// </summary>
        private void HandleEasyTestShortcutSelect (int page, int index, List<List<ShortcutIcon>> selectedList)
        {
            string fileName = selectedList [page][index].FilePath + selectedList [page][index].ButtonText + ".ett";  // Include File Extension
            if (File.Exists (fileName))
            {
                this.FileView = this._dialogsManager.FileView;
                this.ShortcutState = MenuShortcutState.Recall;
                this.RecallEasyTestSetup (fileName);
                this.CloseMenuShortcutForm();
            }
            else
            {
                MessageBoxHandler msgBox = this._dialogsManager.MsgBox;
                msgBox.Title = "Error Recalling easyTest File";
                msgBox.Text = "File \"" + fileName + "\" does not exist.";
                msgBox.Buttons = new[] {"Dismiss"};
                msgBox.AutoCloseDelay = 5;
                msgBox.ShowDialog (this);
                this.ShortcutState = MenuShortcutState.None;
            }
        }

        /// <summary>
        /// Same flow as the easyTest case for ".stp" files, but RecallSetup takes the bare file
        /// name and the directory separately, and _menuShortcut is disabled until
        /// FileViewRecallEndEvent re-enables it, so it cannot start a second recall meanwhile.
        /// </summary>
        private void HandleSetupShortcutSelect (int page, int index, List<List<ShortcutIcon>> selectedList)
        {
            string fileName = selectedList [page][index].ButtonText + ".stp";
            string savedFileDirectoryPath = selectedList [page][index].FilePath + fileName;
            if (File.Exists (savedFileDirectoryPath))
            {
                this.FileView = this._dialogsManager.FileView;
                this.ShortcutState = MenuShortcutState.Recall;
                this._menuShortcut.Enabled = false;
                this.RecallSetup (fileName, selectedList [page][index].FilePath);
                this.CloseMenuShortcutForm();
            }
            else
            {
                MessageBoxHandler msgBox = this._dialogsManager.MsgBox;
                msgBox.Title = "Error Recalling File";
                msgBox.Text = "File \"" + fileName + "\" does not exist.";
                msgBox.Buttons = new[] {"Dismiss"};
                msgBox.AutoCloseDelay = 5;
                msgBox.ShowDialog (this);
                this.ShortcutState = MenuShortcutState.None;
            }
        }

        /// <summary>
        /// For a soft key bound to a specific application mode other than the current
        /// Main_Gui.AppMode, switches mode first. With useEvent false (from _menuShortcut) it sets
        /// AppMngr.ActiveApplications directly; with true (from the form's own grids) it raises
        /// ModeSelectedEvent with a display name via NotifyModeChanged. Default-mode shortcuts skip
        /// this. The form is then hidden and the key, panel, menu and button value go to
        /// AppMngr.HandleMenuShortcut.
        /// </summary>
        private void HandleButtonShortcutSelect (int page, int index, List<List<ShortcutIcon>> selectedList, bool useEvent)
        {
            string modeMenuStr = "";
            if ((selectedList [page][index].ApplicationMode != ApplicationMenus.MenuDefault) &&
                (selectedList [page][index].ApplicationMode != Main_Gui.AppMode))
            {
                if (!useEvent)
                {
                    this.AppMngr.ActiveApplications = selectedList [page][index].ApplicationMode;
                }
                else
                {
                    // A mode not listed below leaves modeMenuStr empty, so the notice shows only
                    // the localized "ChangingMode" text.
                    switch (selectedList [page][index].ApplicationMode)
                    {
                        case ApplicationMenus.MenuCAAdvance:
                            modeMenuStr = "Cable-Antenna Analyzer (Advanced)";
                            break;
                        case ApplicationMenus.MenuCAClassic:
                            modeMenuStr = "Cable-Antenna Analyzer (Classic)";
                            break;
                        case ApplicationMenus.MenuVna:
                            modeMenuStr = "Vector Network Analyzer";
                            break;
                        case ApplicationMenus.MenuPm:
                            modeMenuStr = "Power Meter";
                            break;
                        case ApplicationMenus.MenuHiPm:
                            modeMenuStr = "High Accuracy Power Meter";
                            break;
                        case ApplicationMenus.MenuVVM:
                            modeMenuStr = "Vector Volt Meter";
                            break;
                        case ApplicationMenus.MenuVIP:
                            modeMenuStr = "Video Inspection Probe";
                            break;
                    }
                    this.NotifyModeChanged (modeMenuStr, selectedList [page][index].ApplicationMode);
                }
            }
            this.CloseMenuShortcutForm();
            this.AppMngr.HandleMenuShortcut (selectedList [page][index].MenuKey, selectedList [page][index].CollapsablePanel, selectedList [page][index].CollapsableMenu, selectedList [page][index].MenuButtonValue);
        }

        /// <summary>
        /// Shows a green notice in bold while ModeSelectedEvent handlers run synchronously, then
        /// restores the panel color and clears the text. _processingNotice must be true before
        /// Message is set, because the Message setter calls Refresh, which repaints at once and
        /// picks the bold font only while the flag is set. The notice is therefore visible only for
        /// as long as the handlers take.
        /// </summary>
        private void NotifyModeChanged (string modeStr, ApplicationMenus mode)
        {
            this._processingNotice = true;
            Color original = this.MessagePanel.BackColor;
            this.MessagePanel.BackColor = Color.Lime;
            this.Message = ResourceManager.Instance.GetString ("ChangingMode") + @" " + modeStr;
            this.OnModeSelectedEvent (new OneParamEventArg<ApplicationMenus> (mode));
            this._processingNotice = false;
            this.MessagePanel.BackColor = original;
            this.Message = "";
        }
        #endregion

        #region System Control Methods
        /// <summary>
        /// System Control View singleton
        /// </summary>
        ISystemControl SystemControlView
        {
            // Looked up through ServiceFactory on every access; nothing is cached in the form.
            get { return ServiceFactory.GetInstance().GetView(); }
        }

        /// <summary>
        /// Recall setup file
        /// </summary>
        /// <param name="filename">file to recall</param>
        ///  <param name="path">directory where file is located</param>
        [Async]
        void RecallSetup (string filename, string path)
        {
            // Name, directory and type are set and all three handlers attached before Recall is
            // called, so messages and the end event raised by the recall reach this form.
            // Completion and failure go to the same end handler.
            this.FileView.FileName = filename;
            this.FileView.DirectoryPath = path;
            this.FileView.FileType = FileType.Setup;
            this.FileView.RecallMessageEvent += this.FileView_RecallMessageEvent;
            this.FileView.RecallCompletedEvent += this.FileViewRecallEndEvent;
            this.FileView.RecallFailedEvent += this.FileViewRecallEndEvent;
            this.FileView.Recall ();
        }

        /// <summary>
        /// Turns recall progress messages into a log entry or a message box with a single "Dismiss"
        /// button; any other SaveRecallMessage value is ignored.
        /// </summary>
        private void FileView_RecallMessageEvent (Object sender, OneParamEventArg<SaveRecallMessage> e)
        {
            switch (e.Arg1)
            {
                case SaveRecallMessage.LowBandwidthSettingBackupSettingRecalled:
                    MessageCenter.Instance.LogMessage (SourceEnum.MT, MessageEnum.LowBandwidthSettingBackupSettingRecalled);
                    break;
                case SaveRecallMessage.ClearingExistingCal:
                    MessageCenter.Instance.ShowMessageBox ("Warning - Existing Calibration Cleared",
                        "Existing calibration is no longer valid and" + "\n" + "has been cleared." +
                        "\n" + "Calibration in setup file is invalid and" + "\n" +
                        "was not recalled." + "\n" + "\n" +
                        "Please calibrate before proceeding.", 10, new List<string> {"Dismiss"});
                    break;
                case SaveRecallMessage.RecallingCalibrationAlgo:
                    MessageCenter.Instance.LogMessage (SourceEnum.MT, MessageEnum.RecallingCalibrationAlgo);
                    break;
                case SaveRecallMessage.RecalledSetupCal:
                    MessageCenter.Instance.ShowMessageBox ("Calibration Recalled",
                        "Recalled stored settings and calibration from setup file." + "\n" + "\n"
                        + "Please use the original test cables/adapters to minimize measurement errors. For highest accuracy, recalibration is recommended.", 10, new List<string> {"Dismiss"});
                    break;
            }
        }

        /// <summary>
        /// Recall complete event
        /// </summary>
        /// <param name="sender">Who invoked this event.</param>
        /// <param name="e">Event Arguments associated with this event.</param>
        [CrossThreadMethod]
        private void FileViewRecallEndEvent(object sender, EventArgs e)
        {
            // Detaches all three recall handlers so the next RecallSetup attaches them afresh,
            // then tells the application manager which file type was recalled, ends the Recall
            // state and re-enables _menuShortcut, which HandleSetupShortcutSelect disabled.
            this.FileView.RecallMessageEvent -= this.FileView_RecallMessageEvent;
            this.FileView.RecallCompletedEvent -= this.FileViewRecallEndEvent;
            this.FileView.RecallFailedEvent -= this.FileViewRecallEndEvent;
            this.AppMngr.HandleApplicationRecall (FileView.FileType);
            this.ShortcutState = MenuShortcutState.None;
            this._menuShortcut.Enabled = true;
        }

        /// <summary>
        /// Removing each handler before adding it keeps exactly one subscription even when an
        /// easyTest shortcut is run again before the previous run ended.
        /// </summary>
        [Async]
        private void RecallEasyTestSetup (string filename)
        {
            this.SystemControlView.EasyTestTool.ExitedEttModeEvent -= this.EasyTestToolExitedEttModeEvent;
            this.SystemControlView.EasyTestTool.ExitedEttModeEvent += this.EasyTestToolExitedEttModeEvent;
            SystemFactory.GetInstance().ViewController.ViewChangedEvent -= this.ViewControllerViewChangedEvent;
            SystemFactory.GetInstance().ViewController.ViewChangedEvent += this.ViewControllerViewChangedEvent;
            this.SystemControlView.EasyTestTool.EnterEttMode (filename);
        }

        /// <summary>
        /// After each view change, when the controller reports a LastView the exit handler is
        /// detached, and it is attached again only if EasyTestTool is still in ETT state; so the
        /// handler stays attached only while easyTest mode is active.
        /// </summary>
        private void ViewControllerViewChangedEvent (object sender, EventArgs e)
        {
            ISystemView currentView = SystemFactory.GetInstance ().ViewController.LastView;
            if (currentView != null)
            {
                this.SystemControlView.EasyTestTool.ExitedEttModeEvent -= this.EasyTestToolExitedEttModeEvent;
            }
            if (this.SystemControlView.EasyTestTool.InEttState)
            {
                this.SystemControlView.EasyTestTool.ExitedEttModeEvent += this.EasyTestToolExitedEttModeEvent;
            }
        }

        /// <summary>
        /// Runs when easyTest mode ends: detaches both easyTest-related handlers and returns
        /// ShortcutState from Recall to None.
        /// </summary>
        [CrossThreadMethod]
        private void EasyTestToolExitedEttModeEvent (object sender, OneParamEventArg<bool> e)
        {
            SystemFactory.GetInstance ().ViewController.ViewChangedEvent -= this.ViewControllerViewChangedEvent;
            this.SystemControlView.EasyTestTool.ExitedEttModeEvent -= this.EasyTestToolExitedEttModeEvent;
            this.ShortcutState = MenuShortcutState.None;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Created in the constructor and placed in ModeSelectorPanel; centered on construction and
        /// on each activation.
        /// </summary>
        private readonly ModeSelectorControl _modeSelectorControl;
        /// <summary>
        /// Assigned from _dialogsManager.FileView just before each setup or easyTest recall and
        /// settable from outside; only this class can read it, for example in EttButtonClick.
        /// </summary>
        public IFile FileView { private get; set; }
        private Font _messageFont;

        /// <summary>
        /// Font used for message text add color, etc.
        /// </summary>
        public Font MessageFont
        {
            // Setting a new font invalidates the message panel so the next paint uses it; the font
            // is skipped while a mode-change notice is shown.
            get { return this._messageFont; }
            set
            {
                this._messageFont = value;
                this.MessagePanel.Invalidate ();
            }
        }

        /// <summary>
        /// Brush color for the message text in MessagePanelPaint; written only through
        /// MessageColor.
        /// </summary>
        private Color _messageColor;

        /// <summary>
        /// Message text color
        /// </summary>
        public Color MessageColor
        {
            set { this._messageColor = value; }
        }

        /// <summary>
        /// Text drawn in the message panel; starts empty so nothing is drawn until a prompt is set.
        /// </summary>
        private string _strMessage = "";

        /// <summary>
        /// Message to display.
        /// </summary>
        public string Message
        {
            get { return this._strMessage; }

            set
                {
                // Setting the same text again returns early without repainting, so repeated
                // prompts cost nothing.
                if (this._strMessage == value)
                {
                    return;
                }

                this._strMessage = value;
                // Refresh repaints synchronously instead of waiting for the message loop, so the
                // text appears even when the caller keeps the UI thread busy right after, as
                // NotifyModeChanged does.
                MessagePanel.Refresh();
            }
        }

        #region Menu shortcut
        /// <summary>
        /// Source of the message boxes, file view, snapshots and active dialog type used throughout
        /// the form.
        /// </summary>
        private readonly IDialogsManager _dialogsManager;
        /// <summary>
        /// Image index to resource name, filled once in the constructor with keys 0 to 16.
        /// </summary>
        private readonly Dictionary<int, string> _imageResourceCollection;
        /// <summary>
        /// Records which list the Move source came from; together with page and index it names the
        /// slot to swap. All three go back to side list, page 0, index 0 after a move finishes or
        /// Esc cancels it.
        /// </summary>
        private ShortcutEnums.ListSelect _shortcutMovePanel;

        ///  <summary>
        ///  Menu Shortcut Panel Page Index
        ///  </summary>
        private int _shortcutMovePage;

        ///  <summary>
        ///  Menu Shortcut Button Index
        ///  </summary>
        private int _shortcutMoveIndex;

        /// <summary>
        /// Shortcut waiting to be placed while ShortcutState is Add; built by CreateSetupIcon,
        /// CreateSystemMenuIcon or CreateApplicationMenuIcon and consumed by AddShortcut.
        /// </summary>
        private ShortcutIcon _tempShortcut;

        /// <summary>
        /// Reference to MenuShortcut object.
        /// </summary>
        private readonly MenuShortcutControl _menuShortcut;

        /// <summary>
        /// File the shortcut lists are serialized to after each add, delete and move; the name is
        /// joined to Constants.CustomDirectory by plain concatenation, so that value has to end
        /// with a separator.
        /// </summary>
        private readonly string _customShortcutFilePath = Constants.CustomDirectory + "ShortcutIconInfo.xml";

        /// <summary>
        /// Property for Shortcut State
        /// </summary>
        private MenuShortcutState _shortcutState;

        /// <summary>
        /// Property for Shortcut State
        /// </summary>
        public MenuShortcutState ShortcutState
        {
            // Read from outside to learn whether the menu is idle, adding, moving or recalling;
            // only this class changes it.
            get
            {
                return this._shortcutState;
            }

            // Move disables the mode selector and system buttons so the user can only pick a
            // destination slot or press Esc; any other state enables both again. Add does not
            // disable them.
            private set
            {
                this._shortcutState = value;
                if (value == MenuShortcutState.Move)
                {
                    this.ModeSelectorPanel.Enabled = false;
                    this.SystemPanel.Enabled = false;
                }
                else
                {
                    this.ModeSelectorPanel.Enabled = true;
                    this.SystemPanel.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Disables every panel and MenuShortcut2; MenuShortcut1 is disabled through its parent
        /// ShortcutPanel1. _menuShortcut is not touched.
        /// </summary>
        internal void LockMenuShortcut ()
        {
            this.MenuShortcut2.Enabled = false;
            this.ModeSelectorPanel.Enabled = false;
            this.SystemPanel.Enabled = false;
            this.ShortcutPanel1.Enabled = false;
            this.MessagePanel.Enabled = false;
            this.HeaderPanel.Enabled = false;
        }

        /// <summary>
        /// Enables everything LockMenuShortcut disabled, including ModeSelectorPanel and
        /// SystemPanel even if a Move is still in progress.
        /// </summary>
        internal void UnlockMenuShortcut ()
        {
            this.MenuShortcut2.Enabled = true;
            this.ModeSelectorPanel.Enabled = true;
            this.SystemPanel.Enabled = true;
            this.ShortcutPanel1.Enabled = true;
            this.MessagePanel.Enabled = true;
            this.HeaderPanel.Enabled = true;
        }

        /// <summary>
        /// Prepares a Setup or easyTest shortcut from a saved file and enters Add. A ".ett" file,
        /// compared case-insensitively, becomes EasyTest with the mode left at MenuCAAdvance. Any
        /// other file is decrypted and its SystemControl/SkinType and
        /// Applications/ActiveApplication values decide the mode: "TransmissionReflection" with
        /// skin "Classic" gives MenuCAClassic, with any other skin MenuCAAdvance. A missing
        /// element, an unknown application name or a decrypt failure throws, is caught, shows a
        /// short message box and is logged, and the state stays as it was.
        /// </summary>
        internal void CreateSetupIcon (string filename)
        {
            ApplicationMenus applicationModeFile = ApplicationMenus.MenuCAAdvance;
            try
            {
                string displayName = System.IO.Path.GetFileNameWithoutExtension (filename);
                string fileExtension = System.IO.Path.GetExtension (filename);
                ShortcutEnums.ShortcutType shortcutType = ShortcutEnums.ShortcutType.Setup;
                if (fileExtension.Equals (".ett", StringComparison.OrdinalIgnoreCase))
                {
                    shortcutType = ShortcutEnums.ShortcutType.EasyTest;
                }
                else
                {
                    string fileVersion;
                    XElement document = EncryptDecryptUtility.GetDecryptedContent (filename, out fileVersion);
                    string skinType = document.Descendants("SystemControl").First().Element("SkinType").Value;
                    string appMode = document.Descendants("Applications").First().Element("ActiveApplication").Value;
                    // Enum.Parse with ignoreCase true accepts any letter case, such as "vna", but
                    // throws ArgumentException for a name that is not in ApplicationEnum, which
                    // ends in the catch below.
                    var enumAppmode = (ApplicationEnum)Enum.Parse(typeof(ApplicationEnum), appMode, true);
                    switch (enumAppmode)
                    {
                        case ApplicationEnum.TransmissionReflection:
                            applicationModeFile = (skinType == SkinType.Classic.ToString ()) ? ApplicationMenus.MenuCAClassic : ApplicationMenus.MenuCAAdvance;
                            break;
                        case ApplicationEnum.PowerMeter:
                            applicationModeFile = ApplicationMenus.MenuPm;
                            break;
                        case ApplicationEnum.HiAccuracyPM:
                            applicationModeFile = ApplicationMenus.MenuHiPm;
                            break;
                        case ApplicationEnum.TRClassic:
                            applicationModeFile = ApplicationMenus.MenuCAClassic;
                            break;
                        case ApplicationEnum.Vna:
                            applicationModeFile = ApplicationMenus.MenuVna;
                            break;
                        case ApplicationEnum.VVM:
                            applicationModeFile = ApplicationMenus.MenuVVM;
                            break;
                        case ApplicationEnum.VIP:
                            applicationModeFile = ApplicationMenus.MenuVIP;
                            break;
                        default:
                            applicationModeFile = ApplicationMenus.MenuDefault;
                            break;
                    }
                }
                // The name without extension becomes the button text, and the directory gets a
                // trailing backslash so the select handlers can append name and extension directly
                // to rebuild the full path.
                this._tempShortcut = new ShortcutIcon (shortcutType, applicationModeFile, displayName, System.IO.Path.GetDirectoryName (filename) + "\\");
                // Add state makes the next slot click in any shortcut grid place this shortcut.
                this.ShortcutState = MenuShortcutState.Add;
                this.Message = "Select slot to add shortcut to.";
            }
            catch (Exception e)
            {
                MessageCenter.Instance.ShowMessageBox ("Problem Creating Setup shortcut",
                    "There was a problem with creating Setup shortcut.", 2, new List<string> { "Dismiss" });
                MessageCenter.Instance.LogDebugMessage (this, e);
            }
        }

        /// <summary>
        /// Prepares a soft-key shortcut for a system menu button; MenuDefault means selecting it
        /// never changes application mode. For an NSelection button with names, the label is the
        /// name of the current choice, so MenuNames {"Off", "On"} with IValue 1 gives "On";
        /// otherwise MenuShortcutName is used.
        /// </summary>
        internal void CreateSystemMenuIcon (int hardKeyIndex, string panelName, ButtonEventArg info)
        {
            string menuShortcut;
            if ((info.Type == ButtonType.NSelection) && (info.MenuNames.Length > 0))
            {
                menuShortcut = info.MenuNames [info.IValue];
            }
            else
            {
                menuShortcut = info.MenuShortcutName;
            }
            this._tempShortcut = new ShortcutIcon (ApplicationMenus.MenuDefault, menuShortcut, hardKeyIndex, panelName, info.KeyName, info.IValue);
            this.ShortcutState = MenuShortcutState.Add;
            this.Message = "Select slot to add shortcut to.";
        }

        /// <summary>
        /// Same as CreateSystemMenuIcon but keeps the given mode, so selecting the shortcut later
        /// switches to that mode first when it is not the current one.
        /// </summary>
        internal void CreateApplicationMenuIcon (ApplicationMenus mode, int hardKeyIndex, string panelName, ButtonEventArg info)
        {
            string menuShortcut;
            if ((info.Type == ButtonType.NSelection) && (info.MenuNames.Length > 0))
            {
                menuShortcut = info.MenuNames [info.IValue];
            }
            else
            {
                menuShortcut = info.MenuShortcutName;
            }
            this._tempShortcut = new ShortcutIcon (mode, menuShortcut, hardKeyIndex, panelName, info.KeyName, info.IValue);
            this.ShortcutState = MenuShortcutState.Add;
            this.Message = "Select slot to add shortcut to.";
        }

        /// <summary>
        /// KeyPreview is on, so the form sees keys before its child controls. Esc, Left, Right and
        /// F3 are marked handled: Left and Right page MenuShortcut2 and F3 takes a snapshot, all
        /// inside the lock shared with KeyPress. Esc's work is done after the lock block, and any
        /// other key is left for normal processing.
        /// </summary>
        private void MenuShortcutFormKeyDown (object sender, KeyEventArgs e)
        {
            bool handled;
            bool escClicked = false;
            lock(this._lockObj)
            {
                switch(e.KeyCode)
                {
                    case Keys.Escape:
                        {
                            handled = true;
                            escClicked = true;
                        }
                        break;
                    case Keys.Left:
                        {
                            handled = true;
                            this.MenuShortcut2.MovedBackPanel();
                        }
                        break;
                    case Keys.Right:
                        {
                            handled = true;
                            this.MenuShortcut2.MovedNextPanel();
                        }
                        break;
                    case Keys.F3:
                        {
                            handled = true;
                            this._dialogsManager.QuickSnapshot("MenuShortcut");
                        }
                        break;
                    default:
                        {
                            handled = false;
                        }
                        break;
                }
            }
            if(escClicked)
            {
                this.HandleEscKeyPressed();
            }
            if(handled)
            {
                // Supress event.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Esc during Move cancels the move: the source slot is unhighlighted in the grid it came
        /// from, the move record is reset and the form stays open. In any other state, including a
        /// pending Add, the state becomes None and the form hides, which drops the pending
        /// shortcut. The message line is cleared in both cases.
        /// </summary>
        internal void HandleEscKeyPressed()
        {
            this.Message = "";
            if (this.ShortcutState == MenuShortcutState.Move)
            {
                this.ShortcutState = MenuShortcutState.None;
                if (this._shortcutMovePanel == ShortcutEnums.ListSelect.SideList)
                {
                    this.MenuShortcut1.HighlightMenu (this._shortcutMovePage, this._shortcutMoveIndex, false);
                }
                else
                {
                    this.MenuShortcut2.HighlightMenu (this._shortcutMovePage, this._shortcutMoveIndex, false);
                }
                this._shortcutMovePanel = ShortcutEnums.ListSelect.SideList;
                this._shortcutMovePage = 0;
                this._shortcutMoveIndex = 0;
            }
            else
            {
                this.ShortcutState = MenuShortcutState.None;
                this.CloseMenuShortcutForm();
            }
        }

        private void CloseButtonClick (object sender, EventArgs e)
        {
            // The close button goes through the same key handler as Esc, so it also cancels a Move
            // instead of closing.
            this.MenuShortcutFormKeyDown(this, new KeyEventArgs (Keys.Escape));
        }

        /// <summary>
        /// Each activation marks the form active, re-centers the mode selector, sets the title font
        /// from the font factory and reattaches the grid handlers that Deactivate removed.
        /// </summary>
        private void MenuShortcutFormActivated (object sender, EventArgs e)
        {
            this.IsActivated = true;
            this.InitializeModeSelector ();
            this.Title.Font = new Font(FontFactoryController.Instance.FontFamilyName, 12.0f, FontStyle.Bold);
            this.RegisteredEventOnActivated();
        }

        /// <summary>
        /// Grid handlers are detached while the form is not active so clicks on its controls are
        /// not handled; the mode selector is deactivated with them.
        /// </summary>
        private void MenuShortcutFormDeactivate (object sender, EventArgs e)
        {
            this.UnRegisteredEventOnDeactivated();
            this._modeSelectorControl.OnDeactivation();
        }

        /// <summary>
        /// Registered events when active.
        /// </summary>
        private void RegisteredEventOnActivated ()
        {   
            // Each handler is removed before it is added, so repeated Activated events never
            // attach one twice.
            this._modeSelectorControl.ModeSelectedEvent -= this.ModeSelectorControlModeSelectedEvent;
            this._modeSelectorControl.ModeSelectedEvent += this.ModeSelectorControlModeSelectedEvent;

            this.MenuShortcut1.MenuPressAndHoldEvent -= this.MenuShortcut1MenuPressAndHoldEvent;
            this.MenuShortcut1.MenuPressAndHoldEvent += this.MenuShortcut1MenuPressAndHoldEvent;
            this.MenuShortcut1.MenuClickedEvent -= this.MenuShortcut1MenuClickedEvent;
            this.MenuShortcut1.MenuClickedEvent += this.MenuShortcut1MenuClickedEvent;

            this.MenuShortcut2.MenuPressAndHoldEvent -= this.MenuShortcut2MenuPressAndHoldEvent;
            this.MenuShortcut2.MenuPressAndHoldEvent += this.MenuShortcut2MenuPressAndHoldEvent;
            this.MenuShortcut2.MenuClickedEvent -= this.MenuShortcut2MenuClickedEvent;
            this.MenuShortcut2.MenuClickedEvent += this.MenuShortcut2MenuClickedEvent;
        }

        /// <summary>
        /// Unregistered events when not active.
        /// </summary>
        private void UnRegisteredEventOnDeactivated ()
        {
            // Removing a handler that is not attached is harmless for events, so this can run both
            // on Deactivate and again on Closing.
            this._modeSelectorControl.ModeSelectedEvent -= this.ModeSelectorControlModeSelectedEvent;

            this.MenuShortcut1.MenuPressAndHoldEvent -= this.MenuShortcut1MenuPressAndHoldEvent;
            this.MenuShortcut1.MenuClickedEvent -= this.MenuShortcut1MenuClickedEvent;

            this.MenuShortcut2.MenuPressAndHoldEvent -= this.MenuShortcut2MenuPressAndHoldEvent;
            this.MenuShortcut2.MenuClickedEvent -= this.MenuShortcut2MenuClickedEvent;
        }

        /// <summary>
        /// Detaches both the per-activation handlers and those attached in the constructor, so
        /// ResourceManager.Instance, the static ShortcutIconInfoFactory event and _menuShortcut no
        /// longer call into this form. The close is not cancelled.
        /// </summary>
        private void MenuShortcutFormClosing (object sender, CancelEventArgs e)
        {
            this.UnRegisteredEventOnDeactivated();
            this._modeSelectorControl.OnDeactivation();

            this._menuShortcut.MenuPressAndHoldEvent -= this.MenuShortcutMenuPressAndHoldEvent;
            this._menuShortcut.MenuClickedEvent -= this.MenuShortcutMenuClickedEvent;
            ResourceManager.Instance.CultureChanged -= this.InstanceCultureChanged;
            ShortcutIconInfoFactory.ShortcutReloaded -= this.ShortcutIconInfoFactoryShortcutReloaded;
        }
        #endregion

        #region Event Section
        #region Public Event Objects
        /// <summary>
        /// Raised from NotifyModeChanged with the target application mode, both from the mode
        /// selector and from soft-key shortcuts that need a mode switch.
        /// </summary>
        public event EventHandler<OneParamEventArg<ApplicationMenus>> ModeSelectedEvent;

        /// <summary>
        /// Raise ModeSelectedEvent Event.
        /// </summary>
        /// <param name="e">Raised Event arguments of type OneParamEventArg.</param>
        private void OnModeSelectedEvent (OneParamEventArg<ApplicationMenus> e)
        {
            // Copying the delegate to a local before the null check means a handler removed
            // between the check and the call cannot cause a null invocation.
            EventHandler<OneParamEventArg<ApplicationMenus>> eventHandler = this.ModeSelectedEvent;
            if (eventHandler != null)
            {
                eventHandler (this, e);
            }
        }
        #endregion

        #region Form Event Section
        /// <summary>
        /// Maps the chosen mode image to an application mode and label, announces the change and
        /// hides the form. An image not listed keeps the current Main_Gui.AppMode with an empty
        /// label, and the event is raised even when the chosen mode is already active.
        /// </summary>
        private void ModeSelectorControlModeSelectedEvent (object sender, OneParamEventArg<MenuModeImages> e)
        {
            string modeStr = "";
            ApplicationMenus applicationMode = Main_Gui.AppMode;
            switch (e.Arg1)
            {
                case MenuModeImages.CableAntennaAnalyzer:
                    modeStr = "Cable-Antenna Analyzer (Advanced)";
                    applicationMode = ApplicationMenus.MenuCAAdvance;
                    break;
                case MenuModeImages.PowerMeter:
                    modeStr = "Power Meter";
                    applicationMode = ApplicationMenus.MenuPm;
                    break;
                case MenuModeImages.CableAntennaAnalyzerClassic:
                    modeStr = "Cable-Antenna Analyzer (Classic)";
                    applicationMode = ApplicationMenus.MenuCAClassic;
                    break;
                case MenuModeImages.HighAccuracyPowerMeter:
                    applicationMode = ApplicationMenus.MenuHiPm;
                    modeStr = "High Accuracy Power Meter";
                    break;
                case MenuModeImages.Vna:
                    modeStr = "Vector Network Analyzer";
                    applicationMode = ApplicationMenus.MenuVna;
                    break;
                case MenuModeImages.VVM:
                    modeStr = "Vector Volt Meter";
                    applicationMode = ApplicationMenus.MenuVVM;
                    break;
                case MenuModeImages.VIP:
                    modeStr = "Visual Inspection Probe";
                    applicationMode = ApplicationMenus.MenuVIP;
                    break;
            }
            this.NotifyModeChanged (modeStr, applicationMode);
            this.CloseMenuShortcutForm();
        }

        /// <summary>
        /// Paint Message Panel.
        /// </summary>
        /// <param name="sender">Who invoked this event.</param>
        /// <param name="e">Event Arguments associated with this event.</param>
        private void MessagePanelPaint (object sender, PaintEventArgs e)
        {
            // Draws a two-pixel bevel around the message panel, black then white on the top and
            // left, gray 167 then 96 on the bottom and right, and then the message text at (5, 4).
            // For the designer size of 640 by 30, the white top line runs 637 pixels from x = 1
            // and the outer bottom line lies at y = 29.
            Graphics g = e.Graphics;

            using (SolidBrush myBrush = new SolidBrush (Color.FromArgb (Convert.ToInt32 (0), Convert.ToInt32 (0), Convert.ToInt32 (0))))
            {
                g.FillRectangle (myBrush, 0, 0, this.MessagePanel.Width, 1);
                g.FillRectangle (myBrush, 0, 0, 1, this.MessagePanel.Height);

                myBrush.Color = Color.FromArgb (Convert.ToInt32 (255), Convert.ToInt32 (255), Convert.ToInt32 (255));

                g.FillRectangle (myBrush, 1, 1, this.MessagePanel.Width - 3, 1);
                g.FillRectangle (myBrush, 1, 1, 1, this.MessagePanel.Height - 3);

                myBrush.Color = Color.FromArgb (Convert.ToInt32 (167), Convert.ToInt32 (167), Convert.ToInt32 (167));

                g.FillRectangle (myBrush, 1, this.MessagePanel.Height - 1, this.MessagePanel.Width - 1, 1);
                g.FillRectangle (myBrush, this.MessagePanel.Width - 1, 1, 1, this.MessagePanel.Height - 1);

                myBrush.Color = Color.FromArgb (Convert.ToInt32 (096), Convert.ToInt32 (096), Convert.ToInt32 (096));

                g.FillRectangle (myBrush, 1, this.MessagePanel.Height - 2, this.MessagePanel.Width - 2, 1);
                g.FillRectangle (myBrush, this.MessagePanel.Width - 2, 1, 1, this.MessagePanel.Height - 2);

                myBrush.Dispose();
            }

            // While a mode-change notice is shown, the factory's bold 12-point font is used
            // instead of MessageFont.
            Font customFont = this._processingNotice ? FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold12) : this.MessageFont;
            g.DrawString (this._strMessage, customFont, new SolidBrush (this._messageColor), 5.0f, 4.0f);
        }

        /// <summary>
        /// Handle Menu Press and Hold Event.
        /// </summary>
        /// <param name="sender">Who invoked this event.</param>
        /// <param name="e">Event Arguments associated with this event.</param>
        private void MenuShortcut1MenuPressAndHoldEvent (object sender, TwoParamEventArgs<int, int> e) 
        {
            // Press-and-hold on a side slot offers Move, Delete or Cancel, but only when the state
            // is None; in Add, Move, Pending or Recall it does nothing. Move records the side slot
            // as source, highlights it and prompts for a destination. Delete empties the slot and
            // redraws it in both side views. Cancel (index 2) changes nothing.
            ShortcutIconInfo shortcutIconInfo = ShortcutIconInfoFactory.GetShortcutIconInfo ();
            ShortcutIcon shortcutIcon = shortcutIconInfo.ShortcutIconSideList [e.Arg1][e.Arg2];
            string buttonText = shortcutIcon.ShortcutType == ShortcutEnums.ShortcutType.SoftKey
                ? ResourceManager.Instance.GetString (shortcutIcon.ButtonText)
                : shortcutIcon.ButtonText;
            if (this.ShortcutState == MenuShortcutState.None)
            {
                MessageBoxHandler msgBox = this._dialogsManager.MsgBox;
                msgBox.Title = "Customize Shortcut";
                msgBox.Text = "Perform operation for selected shortcut (" + buttonText + ")";
                msgBox.Buttons = new[] {"Move", "Delete", "Cancel"};
                msgBox.AutoCloseDelay = 0;
                msgBox.ShowDialog (this);

                switch (msgBox.ClickedButtonIndex)
                {
                    case 0:
                        this.ShortcutState = MenuShortcutState.Move;
                        this._shortcutMovePanel = ShortcutEnums.ListSelect.SideList;
                        this._shortcutMovePage = e.Arg1;
                        this._shortcutMoveIndex = e.Arg2;
                        this.MenuShortcut1.HighlightMenu (e.Arg1, e.Arg2, true);
                        this.Message = "Select shortcut to switch location with.";
                        break;
                    case 1:
                        // tempShortcut is the same object DeleteShortcut resets, so by the time it
                        // is drawn below it already holds image index 0 and "-- --".
                        ShortcutIcon tempShortcut = shortcutIconInfo.ShortcutIconSideList [e.Arg1][e.Arg2];
                        this.DeleteShortcut (e.Arg1, e.Arg2, ShortcutIconInfoFactory.GetShortcutIconInfo().ShortcutIconSideList);
                        this.MenuShortcut1.UpdateMenuImage (e.Arg1, e.Arg2, this._imageResourceCollection [tempShortcut.ImageIndex]);
                        this._menuShortcut.UpdateMenuImage (e.Arg1, e.Arg2, this._imageResourceCollection [tempShortcut.ImageIndex]);
                        string emptyText = tempShortcut.ShortcutType == ShortcutEnums.ShortcutType.SoftKey
                            ? ResourceManager.Instance.GetString (tempShortcut.ButtonText)
                            : tempShortcut.ButtonText;
                        this.MenuShortcut1.UpdateMenuText (e.Arg1, e.Arg2, emptyText);
                        this._menuShortcut.UpdateMenuText (e.Arg1, e.Arg2, emptyText);
                        break;
                }
            }
        }

        /// <summary>
        /// Handle Menu Click Event
        /// </summary>
        /// <param name="sender">Who invoked this event.</param>
        /// <param name="e">Event Arguments associated with this event.</param>
        private void MenuShortcut1MenuClickedEvent (object sender, TwoParamEventArgs<int, int> e) 
        {
            // A click on a side slot depends on the state. Move swaps the recorded source, from
            // either list, with this slot, redraws both slots and unhighlights the source; the
            // form stays open. Add places the pending shortcut and closes the form. None runs the
            // shortcut with useEvent true. Pending and Recall ignore the click.
            ShortcutIconInfo shortcutIconInfo = ShortcutIconInfoFactory.GetShortcutIconInfo ();
            string tempString = " ";
            bool closeForm = false;
            switch (this.ShortcutState)
            {
                case MenuShortcutState.Move:
                    this.Message = "Moving shortcut.";
                    if (this._shortcutMovePanel == ShortcutEnums.ListSelect.MainList)
                    {
                        this.MoveShortcut (this._shortcutMovePage, this._shortcutMoveIndex, ShortcutIconInfoFactory.GetShortcutIconInfo().ShortcutIconMainList, e.Arg1,
                            e.Arg2, ShortcutIconInfoFactory.GetShortcutIconInfo().ShortcutIconSideList);
                        // After the swap the source slot holds the icon that was clicked, so it is
                        // read again from the list to redraw MenuShortcut2.
                        ShortcutIcon shortcutIcon = ShortcutIconInfoFactory.GetShortcutIconInfo().ShortcutIconMainList[this._shortcutMovePage][this._shortcutMoveIndex];
                        this.MenuShortcut2.UpdateMenuImage (this._shortcutMovePage, this._shortcutMoveIndex, this._imageResourceCollection [shortcutIcon.ImageIndex]);
                        tempString = shortcutIcon.ShortcutType == ShortcutEnums.ShortcutType.SoftKey
                            ? ResourceManager.Instance.GetString (shortcutIcon.ButtonText)
                            : shortcutIcon.ButtonText;
                        this.MenuShortcut2.UpdateMenuText (this._shortcutMovePage, this._shortcutMoveIndex, tempString);
                        this.MenuShortcut2.HighlightMenu (this._shortcutMovePage, this._shortcutMoveIndex, false);
                        
                    }
                    else
                    {
                        this.MoveShortcut (this._shortcutMovePage, this._shortcutMoveIndex, ShortcutIconInfoFactory.GetShortcutIconInfo().ShortcutIconSideList, e.Arg1,
                            e.Arg2, ShortcutIconInfoFactory.GetShortcutIconInfo().ShortcutIconSideList);
                        ShortcutIcon shortcutIcon = ShortcutIconInfoFactory.GetShortcutIconInfo().ShortcutIconSideList[this._shortcutMovePage][this._shortcutMoveIndex];
                        this.MenuShortcut1.UpdateMenuImage (this._shortcutMovePage, this._shortcutMoveIndex, this._imageResourceCollection [shortcutIcon.ImageIndex]);
                        this._menuShortcut.UpdateMenuImage (this._shortcutMovePage, this._shortcutMoveIndex, this._imageResourceCollection [shortcutIcon.ImageIndex]);
                        tempString = shortcutIcon.ShortcutType == ShortcutEnums.ShortcutType.SoftKey
                            ? ResourceManager.Instance.GetString (shortcutIcon.ButtonText)
                            : shortcutIcon.ButtonText;
                        this.MenuShortcut1.UpdateMenuText (this._shortcutMovePage, this._shortcutMoveIndex, tempString);
                        this._menuShortcut.UpdateMenuText (this._shortcutMovePage, this._shortcutMoveIndex, tempString);
                        this.MenuShortcut1.HighlightMenu (this._shortcutMovePage, this._shortcutMoveIndex, false);
                    }
                    // The clicked side slot now holds the moved icon and is redrawn in both side
                    // views.
                    ShortcutIcon tempShortcut = shortcutIconInfo.ShortcutIconSideList [e.Arg1][e.Arg2];
                    this.MenuShortcut1.UpdateMenuImage (e.Arg1, e.Arg2, this._imageResourceCollection [tempShortcut.ImageIndex]);
                    this._menuShortcut.UpdateMenuImage (e.Arg1, e.Arg2, this._imageResourceCollection [tempShortcut.ImageIndex]);
                    tempString = tempShortcut.ShortcutType == ShortcutEnums.ShortcutType.SoftKey
                            ? ResourceManager.Instance.GetString(tempShortcut.ButtonText)
                            : tempShortcut.ButtonText;
                    this.MenuShortcut1.UpdateMenuText (e.Arg1, e.Arg2, tempString);
                    this._menuShortcut.UpdateMenuText (e.Arg1, e.Arg2, tempString);
                    this.Message = "";
                    this._shortcutMovePanel = ShortcutEnums.ListSelect.SideList;
                    this._shortcutMovePage = 0;
                    this._shortcutMoveIndex = 0;
                    // Setting None also re-enables ModeSelectorPanel and SystemPanel, which Move
                    // disabled.
                    this.ShortcutState = MenuShortcutState.None;
                    break;

                case MenuShortcutState.Add:
                    this.Message = "Adding shortcut.";
                    // If the user declines to overwrite, AddShortcut leaves the slot unchanged;
                    // the redraw below then shows the old icon and the form still closes.
                    this.AddShortcut (e.Arg1, e.Arg2, ShortcutIconInfoFactory.GetShortcutIconInfo().ShortcutIconSideList);
                    ShortcutIcon icon = shortcutIconInfo.ShortcutIconSideList [e.Arg1][e.Arg2];
                    this.MenuShortcut1.UpdateMenuImage (e.Arg1, e.Arg2, this._imageResourceCollection [icon.ImageIndex]);
                    this._menuShortcut.UpdateMenuImage (e.Arg1, e.Arg2, this._imageResourceCollection [icon.ImageIndex]);
                    tempString = icon.ShortcutType == ShortcutEnums.ShortcutType.SoftKey
                        ? ResourceManager.Instance.GetString (icon.ButtonText)
                        : icon.ButtonText;
                    this.MenuShortcut1.UpdateMenuText (e.Arg1, e.Arg2, tempString);
                    this._menuShortcut.UpdateMenuText (e.Arg1, e.Arg2, tempString);
                    this.Message = "";
                    this.ShortcutState = MenuShortcutState.None;
                    closeForm = true;
                    break;

                case MenuShortcutState.None:
                    this.SelectShortcut (e.Arg1, e.Arg2, ShortcutIconInfoFactory.GetShortcutIconInfo ().ShortcutIconSideList, true);
                    break;
            }
            if (closeForm)
            {
                this.CloseMenuShortcutForm();
            }
        }

        /// <summary>
        /// Handle Menu Press and Hold Event.
        /// </summary>
        /// <param name="sender">Who invoked this event.</param>
        /// <param name="e">Event Arguments associated with this event.</param>
        private void MenuShortcut2MenuPressAndHoldEvent (object sender, TwoParamEventArgs<int, int> e) 
        {
            // Main-grid counterpart of MenuShortcut1MenuPressAndHoldEvent: acts only in None,
            // records a MainList source for Move, and on Delete redraws only MenuShortcut2. Here
            // the icon is read after DeleteShortcut, so it holds the reset values.
            ShortcutIconInfo shortcutIconInfo = ShortcutIconInfoFactory.GetShortcutIconInfo ();
            ShortcutIcon shortcutIcon = shortcutIconInfo.ShortcutIconMainList [e.Arg1][e.Arg2];
            string buttonText = shortcutIcon.ShortcutType == ShortcutEnums.ShortcutType.SoftKey
                ? ResourceManager.Instance.GetString (shortcutIcon.ButtonText)
                : shortcutIcon.ButtonText;
            if (this.ShortcutState == MenuShortcutState.None)
            {
                MessageBoxHandler msgBox = this._dialogsManager.MsgBox;
                msgBox.Title = "Customize Shortcut";
                msgBox.Text = "Perform operation for selected shortcut (" + buttonText + ")";
                msgBox.Buttons = new[] {"Move", "Delete", "Cancel"};
                msgBox.AutoCloseDelay = 0;
                msgBox.ShowDialog (this);
                switch (msgBox.ClickedButtonIndex)
                {
                    case 0:
                        this.ShortcutState = MenuShortcutState.Move;
                        this._shortcutMovePanel = ShortcutEnums.ListSelect.MainList;
                        this._shortcutMovePage = e.Arg1;
                        this._shortcutMoveIndex = e.Arg2;
                        this.MenuShortcut2.HighlightMenu (e.Arg1, e.Arg2, true);
                        this.Message = "Select shortcut to switch location with.";
                        break;
                    case 1:
                        this.DeleteShortcut (e.Arg1, e.Arg2, ShortcutIconInfoFactory.GetShortcutIconInfo().ShortcutIconMainList);
                        ShortcutIcon tempShortcut = shortcutIconInfo.ShortcutIconMainList [e.Arg1][e.Arg2];
                        this.MenuShortcut2.UpdateMenuImage (e.Arg1, e.Arg2, this._imageResourceCollection [tempShortcut.ImageIndex]);
                        string pressText = tempShortcut.ShortcutType == ShortcutEnums.ShortcutType.SoftKey
                            ? ResourceManager.Instance.GetString (tempShortcut.ButtonText)
                            : tempShortcut.ButtonText;
                        this.MenuShortcut2.UpdateMenuText (e.Arg1, e.Arg2, pressText);
                        break;
                }
            }
        }

        /// <summary>
        /// Handle Menu Click Event
        /// </summary>
        /// <param name="sender">Who invoked this event.</param>
        /// <param name="e">Event Arguments associated with this event.</param>
        private void MenuShortcut2MenuClickedEvent (object sender, TwoParamEventArgs<int, int> e) 
        {
            // Main-grid counterpart of MenuShortcut1MenuClickedEvent. When the move source is a
            // side slot, that source is redrawn in both MenuShortcut1 and _menuShortcut; the
            // clicked main slot is redrawn only in MenuShortcut2. Add closes the form through
            // clearForm, and Pending or Recall ignore the click.
            ShortcutIconInfo shortcutIconInfo = ShortcutIconInfoFactory.GetShortcutIconInfo ();
            bool clearForm = false;
            switch (this.ShortcutState)
            {
                case MenuShortcutState.Move:
                    this.Message = "Moving shortcut.";
                    if (this._shortcutMovePanel == ShortcutEnums.ListSelect.SideList)
                    {
                        this.MoveShortcut (this._shortcutMovePage, this._shortcutMoveIndex, ShortcutIconInfoFactory.GetShortcutIconInfo().ShortcutIconSideList, e.Arg1,
                            e.Arg2, ShortcutIconInfoFactory.GetShortcutIconInfo().ShortcutIconMainList);
                        ShortcutIcon shortcutIcon = ShortcutIconInfoFactory.GetShortcutIconInfo().ShortcutIconSideList[this._shortcutMovePage][this._shortcutMoveIndex];
                        this.MenuShortcut1.UpdateMenuImage (this._shortcutMovePage, this._shortcutMoveIndex, this._imageResourceCollection [shortcutIcon.ImageIndex]);
                        this._menuShortcut.UpdateMenuImage (this._shortcutMovePage, this._shortcutMoveIndex, this._imageResourceCollection [shortcutIcon.ImageIndex]);
                        string tempString = shortcutIcon.ShortcutType == ShortcutEnums.ShortcutType.SoftKey
                            ? ResourceManager.Instance.GetString (shortcutIcon.ButtonText)
                            : shortcutIcon.ButtonText;
                        this.MenuShortcut1.UpdateMenuText (this._shortcutMovePage, this._shortcutMoveIndex, tempString);
                        this._menuShortcut.UpdateMenuText (this._shortcutMovePage, this._shortcutMoveIndex, tempString);
                        this.MenuShortcut1.HighlightMenu (this._shortcutMovePage, this._shortcutMoveIndex, false);
                    }
                    else
                    {
                        this.MoveShortcut (this._shortcutMovePage, this._shortcutMoveIndex, ShortcutIconInfoFactory.GetShortcutIconInfo().ShortcutIconMainList, e.Arg1,
                            e.Arg2, ShortcutIconInfoFactory.GetShortcutIconInfo().ShortcutIconMainList);
                        ShortcutIcon shortcutIcon = ShortcutIconInfoFactory.GetShortcutIconInfo().ShortcutIconMainList[this._shortcutMovePage][this._shortcutMoveIndex];
                        this.MenuShortcut2.UpdateMenuImage (this._shortcutMovePage, this._shortcutMoveIndex, this._imageResourceCollection [shortcutIcon.ImageIndex]);
                        string tempString = shortcutIcon.ShortcutType == ShortcutEnums.ShortcutType.SoftKey
                            ? ResourceManager.Instance.GetString (shortcutIcon.ButtonText)
                            : shortcutIcon.ButtonText;
                        this.MenuShortcut2.UpdateMenuText (this._shortcutMovePage, this._shortcutMoveIndex, tempString);
                        this.MenuShortcut2.HighlightMenu (this._shortcutMovePage, this._shortcutMoveIndex, false);
                    }
                    ShortcutIcon tempShortcut = shortcutIconInfo.ShortcutIconMainList [e.Arg1][e.Arg2];
                    this.MenuShortcut2.UpdateMenuImage (e.Arg1, e.Arg2, this._imageResourceCollection [tempShortcut.ImageIndex]);
                    string text = tempShortcut.ShortcutType == ShortcutEnums.ShortcutType.SoftKey
                            ? ResourceManager.Instance.GetString (tempShortcut.ButtonText)
                            : tempShortcut.ButtonText;
                    this.MenuShortcut2.UpdateMenuText (e.Arg1, e.Arg2, text);
                    this.Message = "";
                    this._shortcutMovePanel = ShortcutEnums.ListSelect.SideList;
                    this._shortcutMovePage = 0;
                    this._shortcutMoveIndex = 0;
                    this.ShortcutState = MenuShortcutState.None;
                    break;
                case MenuShortcutState.Add:
                    this.Message = "Adding shortcut.";
                    this.AddShortcut (e.Arg1, e.Arg2, ShortcutIconInfoFactory.GetShortcutIconInfo().ShortcutIconMainList);
                    ShortcutIcon icon = shortcutIconInfo.ShortcutIconMainList [e.Arg1][e.Arg2];
                    this.MenuShortcut2.UpdateMenuImage (e.Arg1, e.Arg2, this._imageResourceCollection [icon.ImageIndex]);
                    string addText = icon.ShortcutType == ShortcutEnums.ShortcutType.SoftKey
                        ? ResourceManager.Instance.GetString (icon.ButtonText)
                        : icon.ButtonText;
                    this.MenuShortcut2.UpdateMenuText (e.Arg1, e.Arg2, addText);
                    this.Message = "";
                    this.ShortcutState = MenuShortcutState.None;
                    clearForm = true;
                    break;

                case MenuShortcutState.None:
                    this.SelectShortcut (e.Arg1, e.Arg2, ShortcutIconInfoFactory.GetShortcutIconInfo ().ShortcutIconMainList, true);
                    break;
            }
            if (clearForm)
            {
                this.CloseMenuShortcutForm();
            }
        }

        /// <summary>
        /// Handle Shortcut Sub Menu Click Event
        /// </summary>
        /// <param name="sender">Who invoked this event.</param>
        /// <param name="e">Event Arguments associated with this event.</param>
        private void MenuShortcutMenuClickedEvent (object sender, TwoParamEventArgs<int, int> e)
        {
            // A click on _menuShortcut acts only when the state is None. Setup and easyTest
            // shortcuts first ask for confirmation with "No" (index 1) as the default button, and
            // a No answer stops here; soft keys run directly. The shortcut is run with useEvent
            // false, so any mode switch sets ActiveApplications directly instead of raising
            // ModeSelectedEvent.
            List<List<ShortcutIcon>> shortcuts = ShortcutIconInfoFactory.GetShortcutIconInfo ().ShortcutIconSideList;
            ShortcutEnums.ShortcutType selectShotcutType = shortcuts [e.Arg1][e.Arg2].ShortcutType;
            if (this.ShortcutState == MenuShortcutState.None)
            {
                if (selectShotcutType == ShortcutEnums.ShortcutType.Setup || selectShotcutType == ShortcutEnums.ShortcutType.EasyTest)
                {
                    // The prompt shows only the name and extension, not the directory stored in
                    // FilePath.
                    string setupName = shortcuts [e.Arg1][e.Arg2].ButtonText + ".stp";
                    if (selectShotcutType == ShortcutEnums.ShortcutType.EasyTest)
                    {
                        setupName = shortcuts [e.Arg1][e.Arg2].ButtonText + ".ett";
                    }
                    MessageBoxHandler msgBox = this._dialogsManager.MsgBox;
                    msgBox.Title = "Confirm Setup File Recall";
                    msgBox.Text = "Are you sure you want to recall file (" + setupName + ")?";
                    msgBox.Buttons = new[] {"Yes", "No"};
                    msgBox.DefaultButton = 1;
                    msgBox.AutoCloseDelay = 0;
                    msgBox.ShowDialog (this);
                    // DefaultButton is set back to 0 after the dialog closes.
                    msgBox.DefaultButton = 0;

                    if (msgBox.ClickedButtonIndex == 1)
                        return;
                }
                this.SelectShortcut (e.Arg1, e.Arg2, ShortcutIconInfoFactory.GetShortcutIconInfo ().ShortcutIconSideList, false);
            }
        }

        /// <summary>
        /// Handle Menu Press and Hold Event.
        /// </summary>
        /// <param name="sender">Who invoked this event.</param>
        /// <param name="e">Event Arguments associated with this event.</param>
        private void MenuShortcutMenuPressAndHoldEvent (object sender, TwoParamEventArgs<int, int> e) 
        {
            // Press-and-hold on _menuShortcut works like the MenuShortcut1 handler, but choosing
            // Move also shows this form so the user can pick the destination; the highlight goes
            // on MenuShortcut1, which shows the same side slot.
            ShortcutIconInfo shortcutIconInfo = ShortcutIconInfoFactory.GetShortcutIconInfo();
            ShortcutIcon shortcutIcon = shortcutIconInfo.ShortcutIconSideList[e.Arg1][e.Arg2];
            string buttonText = shortcutIcon.ShortcutType == ShortcutEnums.ShortcutType.SoftKey
                ? ResourceManager.Instance.GetString (shortcutIcon.ButtonText)
                : shortcutIcon.ButtonText;
            if (this.ShortcutState == MenuShortcutState.None)
            {
                MessageBoxHandler msgBox = this._dialogsManager.MsgBox;
                msgBox.Title = "Customize Shortcut"; 
                msgBox.Text = "Perform operation for selected shortcut (" + buttonText + ")";
                msgBox.Buttons = new[] { "Move", "Delete", "Cancel" };
                msgBox.AutoCloseDelay = 0;
                msgBox.ShowDialog(this);
                switch (msgBox.ClickedButtonIndex)
                {
                    case 0:
                        this.ShortcutState = MenuShortcutState.Move;
                        this._shortcutMovePanel = ShortcutEnums.ListSelect.SideList;
                        this._shortcutMovePage = e.Arg1;
                        this._shortcutMoveIndex = e.Arg2;
                        this.MenuShortcut1.HighlightMenu (e.Arg1, e.Arg2, true);
                        this.Message = "Select shortcut to switch location with.";
                        this.Show();
                        break;
                    case 1:
                        ShortcutIcon tempShortcut = shortcutIconInfo.ShortcutIconSideList[e.Arg1][e.Arg2];
                        this.DeleteShortcut(e.Arg1, e.Arg2, ShortcutIconInfoFactory.GetShortcutIconInfo().ShortcutIconSideList);
                        this.MenuShortcut1.UpdateMenuImage(e.Arg1, e.Arg2, this._imageResourceCollection[tempShortcut.ImageIndex]);
                        this._menuShortcut.UpdateMenuImage(e.Arg1, e.Arg2, this._imageResourceCollection[tempShortcut.ImageIndex]);
                        string emptyText = tempShortcut.ShortcutType == ShortcutEnums.ShortcutType.SoftKey
                            ? ResourceManager.Instance.GetString(tempShortcut.ButtonText)
                            : tempShortcut.ButtonText;
                        this.MenuShortcut1.UpdateMenuText (e.Arg1, e.Arg2, emptyText);
                        this._menuShortcut.UpdateMenuText (e.Arg1, e.Arg2, emptyText);
                        break;
                }
            }
        }

        /// <summary>
        /// Opens the help form modally; this form waits until it is closed.
        /// </summary>
        private void HelpButtonClick (object sender, EventArgs e)
        {
            ShortcutHelpForm shortcutHelpForm = new ShortcutHelpForm();
            shortcutHelpForm.ShowDialog();
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Fetched from GuiManagerFactory on every access rather than stored.
        /// </summary>
        public IApplicationManager AppMngr
        {
            get { return GuiManagerFactory.Instance.GetApplicationManager (); }
        }

        /// <summary>
        /// Shared by the KeyDown and KeyPress handlers so their key handling does not overlap.
        /// </summary>
        private readonly object _lockObj = new object();

        /// <summary>
        /// Handle key press events, capture a screenshot on request.
        /// </summary>
        /// <param name="sender">Who invoked this event.</param>
        /// <param name="e">Event Arguments associated with this event.</param>
        private void MenuShortcutFormKeyPress (object sender, KeyPressEventArgs e)
        {
            // Only '4' is left unhandled, and it takes a snapshot only when the instrument is
            // configured as NA; every other character is marked handled, so typed characters never
            // reach the form's child controls.
            lock (this._lockObj)
            {
                char keyPressed = e.KeyChar;
                switch (keyPressed)
                {
                    case '4':
                        //Capture Screenshot
                        if (SystemConfigurable.InstrumentName == InstrumentEnum.NA)
                        {
                            this._dialogsManager.QuickSnapshot ("MenuShortcut");
                        }
                        break;
                    default:
                        e.Handled = true;
                        break;
                }
            }
        }

        /// <summary>
        /// When FileView reports valid data the menu hides and the dialogs manager switches to the
        /// easyTest tool; otherwise the dialog manager beeps and the menu stays open.
        /// </summary>
        private void EttButtonClick (object sender, EventArgs e)
        {
            if (this.FileView.IsDataValid ())
            {
                this.CloseMenuShortcutForm ();
                this._dialogsManager.ActiveType = DialogType.EasyTestTool;
            }
            else
            {
                GuiManagerFactory.Instance.GetDialogManager ().Beep ();
            }
        }

        /// <summary>
        /// True only while NotifyModeChanged runs; it picks the bold font in MessagePanelPaint.
        /// </summary>
        private bool _processingNotice;
        #endregion

        /// <summary>
        /// The form is hidden, not closed, so the same instance keeps its subscriptions, state and
        /// slot views for the next time it is shown; IsActivated stays false until the next
        /// Activated event.
        /// </summary>
        private void CloseMenuShortcutForm ()
        {
            this.IsActivated = false;
            this.Hide ();
        }

        /// <summary>
        /// Check If the shortcut menu is activated.
        /// </summary>
        public bool IsActivated { get; private set; }
        #endregion
        #endregion
    }
}
