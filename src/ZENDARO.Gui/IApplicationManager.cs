/*
 * Contracts through which the GUI reaches the running instrument application. IApplicationManager
 * is the top-level entry: it hands out shared menus, routes key presses, switches the active
 * application, and carries save, recall, snapshot, auto-save and dialog calls. IApplicationMenu is
 * what each application supplies: its menu controller, status controls, and App-prefixed handlers
 * that parallel the manager's calls. IApplicationMenuCollection groups those applications in a
 * string-keyed dictionary, and IAutoSaveSettings describes automatic saving.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using ZENDARO.Configurable;
using ZENDARO.Core.View;
using ZENDARO.Common;

using ZENDARO.CommonGui.SharedComponents;

using ZENDARO.Gui.Common.Menus;

using static ZENDARO.Gui.Common.Menus.Enumerations;

using ZENDARO.Gui.Common.Menus.MenuItems;



using ZENDARO.Gui.Common.Interfaces;
using ZENDARO.Gui.Common.Forms.Dialogs;

using ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall;

using ZENDARO.Gui.VnaGui;

using ZENDARO.Gui.Common.Components;
using ZENDARO.Gui.Common.Components.TouchList.ThreeColumn;
using ZENDARO.Gui.Common.Components.TextViewer;

using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;


using ZENDARO.SysServices;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.Gui.Common.Forms.Dialogs.DisplayAudioSettings;

namespace ZENDARO.Gui
{
    /// <summary>
    /// Top-level application contract; dialogs reach it through IDialogsManager.AppMngr.
    /// </summary>
    public interface IApplicationManager
    {
        /// <summary>
        /// Shared panels are looked up by a string key, while shared menus use a
        /// SystemCollapsibleMenuEnum value.
        /// </summary>
        CollapsiblePanel  GetSharedCollapsiblePanel(string key);
        CollapsibleMenu GetSharedCollapsibleMenu(SystemCollapsibleMenuEnum key);        

        void UpdateCurrentApplicationMenus();
        
        void UpdateCurrentView();

        /// <summary>
        /// Its signature matches an event handler, so it can be attached directly to a key event
        /// that carries MenuKeysEventArgs.
        /// </summary>
        void HandleKeyPress(object sender, MenuKeysEventArgs e);

        /// <summary>
        /// The active applications are held as an ApplicationMenus value, the same type
        /// UpdateActiveMenu takes.
        /// </summary>
        ApplicationMenus ActiveApplications { get; set; }

        DialogBaseControl GetApplicationDebugControl();

        DialogBaseControl GetApplicationServiceControl();

        void UpdateActiveMenu(ApplicationMenus guiAppType);

        void UpdateColorScheme(ColorScheme colorScheme);

        void HandleApplicationActivation();

        /// <summary>
        /// Maps a core application enum value to the GUI's ApplicationMenus value.
        /// </summary>
        ApplicationMenus GetGuiAppType(ZENDARO.Core.View.CoreGuiEnum.ApplicationEnum appType);

        void EnabledFrontPanelControl(UserInputDisableType disableType);

        void ShowControlBox(bool minimized);

        IChannel ChannelView { get; set; }

        /// <summary>
        /// Save and recall descriptions; each SaveRecallInfo gives an extension and says whether
        /// save, recall and file management are permitted.
        /// </summary>
        List<SaveRecallInfo> SaveRecallInfoList { get; }

        /// <summary>
        /// Suggested name for the active application's files; IApplicationMenu exposes the matching
        /// SuggestedFilename.
        /// </summary>
        string SuggestedAppFilename { get; }

        /// <summary>
        /// Recall and save are chosen by FileType, the same type that SaveRecallInfo and
        /// IAutoSaveSettings carry.
        /// </summary>
        void HandleApplicationRecall(FileType fileType);

        void HandleApplicationSave(FileType fileType);

        /// <summary>
        /// Dialog activation and deactivation return a bool, as do the App-prefixed versions on
        /// IApplicationMenu.
        /// </summary>
        bool HandleOnDialogActivate(DialogType type);

        bool HandleOnDialogDeactivate(DialogType type);

        /// <summary>
        /// Handles a menu shortcut given a key, the collapsible panel and menu names, and a button
        /// value.
        /// </summary>
        void HandleMenuShortcut(int menuKey, string collapsablePanel, string collapsableMenu, int menuButtonValue);

        void UpdateMenuKeyName();

        InstrumentEnum GetInstrumentEnum();

        /// <summary>
        /// IsAutoSaveSet and HandleAutoSave return bools here, while
        /// IApplicationMenu.HandleAutoSave returns nothing.
        /// </summary>
        bool IsAutoSaveSet();

        bool HandleAutoSave();

        IAutoSaveSettings AutoSaveSettings { get; }

        /// <summary>
        /// Takes the screen capture settings and returns a bool, as AppHandleQuickSnapshot does on
        /// the application side.
        /// </summary>
        bool HandleApplicationSnapshot(IScreenCapture setup);
        
        bool IsSuperTestAllowed();

        void SendHibernateMessage();

        IApplicationMenu ActiveAppMenu { get; }
    }

    /// <summary>
    /// Contract each application implements to plug its menus, status controls, file handling and
    /// color scheme into the manager.
    /// </summary>
    public interface IApplicationMenu
    {
        bool ActivateMenus{get; set;}
        BaseMenuController MenuController {get;}
        Control StatusInfo { get; }
        Control ChannelStatusInfo { get; }
        string[] MenuKeysName { get; }
        string ApplicationName { get; }
        ApplicationMenus ApplicationMenu { get; }

        IAutoSaveSettings AutoSaveSettings { get; }
        void HandleAutoSave();

        DialogBaseControl GetApplicationDebugControl();

        DialogBaseControl GetApplicationServiceControl();

        List<SaveRecallInfo> SaveRecallInfoList { get; }

        string SuggestedFilename { get; }

        bool AppHandleOnDialogActivate(DialogType type);

        void AppHandleRecall(FileType fileType);

        void AppHandleSave(FileType fileType);

        bool AppHandleOnDialogDeactivate(DialogType type);

        bool AppHandleQuickSnapshot(IScreenCapture setup);

        void UpdateColorScheme(ColorScheme colorScheme);

        bool IsSuperTestAllowed { get; }

        /// <summary>
        /// Reports whether saving the given FileType is allowed, as a SaveAllowedInformation value.
        /// </summary>
        SaveAllowedInformation IsSavedAllowed(FileType fileType);
    }

    /// <summary>
    /// Inteface for IApplicationMenuCollection
    /// </summary>
    public interface IApplicationMenuCollection
    {
        /// <summary>
        /// Get Count
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Because this GetEnumerator exists, foreach can walk the applications even though the
        /// interface does not extend IEnumerable.
        /// </summary>
        IEnumerator<IApplicationMenu> GetEnumerator();

        /// <summary>
        /// inteface for indexer property
        /// </summary>
        IApplicationMenu this[object key]
        {
            // The indexer key is an object, while MenuCollection is keyed by string.
            get;
            set;
        }

        /// <summary>
        /// Get the collection of menu
        /// </summary>
        IDictionary<string, IApplicationMenu> MenuCollection { get; }
    }

    /// <summary>
    /// Automatic save settings: target folder, file name prefix and extension, start number, date
    /// option and FileType. Filename has only a getter.
    /// </summary>
    public interface IAutoSaveSettings
    {
        bool IsAutoSave { get; set; }
        string DirectoryPath { get; set; }
        string FilenamePrefix { get; set; }
        string FilenameExtension { get; set; }
        string Filename { get; }
        int StartNumber { get; set; }
        bool IncludeDate { get; set; }
        FileType FileType { get; set; }
    }
}
