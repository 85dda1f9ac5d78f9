/*
 * Contract for the dialog manager that sits between the main window and the application. It tracks
 * the active dialog and control type, and exposes the forms, message box, file view and
 * synchronization context that dialogs need. It also offers calls to show keyboards, editors,
 * browsers, waiting bars, background images and test pages. Activation, deactivation, editor text
 * and browser results are reported through events.
 */
using System;
using System.Drawing;

using System.Windows.Forms;

using ZENDARO.Common.Events;
using ZENDARO.Configurable;
using ZENDARO.Gui.Common.Components;
using ZENDARO.Gui.Common.Components.TouchList.ThreeColumn;
using ZENDARO.Gui.Common.Components.FileExplorer;
using ZENDARO.Gui.Common.Components.TextViewer;
using ZENDARO.Gui.Common.Components.TextBoxControl;
using ZENDARO.Gui.Common.Interfaces;

using ZENDARO.Gui.Common.Forms.Dialogs;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.CommonGui.SharedComponents;

using static ZENDARO.SysServices.SSEnum;
using ZENDARO.Common.MessageCenters;
using ZENDARO.VnaGui.View;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

namespace ZENDARO.Gui
{
    /// <summary>
    /// Extends IDataView, so implementers also provide BindView and UnBindView.
    /// </summary>
    public interface IDialogsManager : IDataView
    {
        /// <summary>
        /// WindowsFormsSynchronizationContext here resolves, through the alias, to the CommonGui
        /// type, not the System.Windows.Forms one.
        /// </summary>
        WindowsFormsSynchronizationContext SyncContext { get; }

        /// <summary>
        /// ActiveType and AppCtrl are writable; the other properties are read-only.
        /// </summary>
        DialogType ActiveType { get; set; }

        ControlType ControlType { get; }

        Rectangle ClientRectangle { get; }

        IApplicationManager AppMngr { get; }

        DialogBaseControl AppCtrl { get; set; }

        DialogBaseForm ParentDialog { get; }

        /// <summary>
        /// get the dialog control by dialog type.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        IDialogControl GetDialogCtrl(DialogType type);

        /// <summary>
        /// Acquire the active application window.s
        /// </summary>
        Form ControlParent { get; }

        Form MainGui { get; }

        MessageBoxHandler MsgBox { get; }

        InstrumentEnum ModelId { get; }

        bool MenuShortcutActived { get; }

        string KeyboardCustomFileName { get; }
        
        int KeyboardHeight { get; }

        /// <summary>
        /// QuickSnapshot has an overload that also takes a title string.
        /// </summary>
        void QuickSnapshot();
        void QuickSnapshot (string title);
        void UpdateView();

        void LoadTouchScreenTest();
        void LoadKeyPadTest();

        void LoadHelpPage();

        void LoadMenuShortcut();

        void LoadIFGainDiagnosticsForm(IDiagnostics diagnosticsView);

        /// <summary>
        /// Keyboard control is split into separate activate, hide and show calls; KeyboardHeight
        /// reports its height.
        /// </summary>
        void ActivateKeyboard();

        void HideKeyboard();

        void ShowKeyboard();

        void HandleOnExit();

        void CloseCurrentDialog();

        // This method should only be used for emergency
        void CloseActiveWindow();

        void DeactivateEditorBox();

        /// <summary>
        /// ActivateEditorBox takes an EditorItem; edits come back through EditorTextChangedEvent as
        /// an int and the text, and closing raises EditorDeactivateEvent.
        /// </summary>
        void ActivateEditorBox(EditorItem item);

        /// <summary>
        /// ActivateBrowser pairs with BrowserSetEvent, which carries an int and a
        /// BrowserResultItem, and with BrowserDeactivateEvent.
        /// </summary>
        void ActivateBrowser(BrowserSetupItem setupItem);

        void Beep();

        void LoadCustomKeyboardSettings();

        void SendMessage(string message);

        /// <summary>
        /// This overload adds a display mode and an event log name to the message.
        /// </summary>
        void SendMessage(string message, DisplayModeEnum displayMode, EventLogNameEnum messageType);

        IFile FileView { get; }

        /// <summary>
        /// Waiting bar calls: show it with a message, update the message, then end it.
        /// </summary>
        void WaitingBarShow(string message);

        void WaitingBarEnd();

        void WaitingBarMessageUpdate(string message);

        /// <summary>
        /// ShowBackgroundImage pairs with EndBackgroundImage.
        /// </summary>
        void ShowBackgroundImage(Bitmap image, string message);

        void EndBackgroundImage();

        /// <summary>
        /// Activate/deactivate application control panel
        /// </summary>
        /// <param name="load"></param>
        void ActivateAppCtrlPanel(bool load);

        /// <summary>
        /// Add control to application control panel
        /// </summary>
        /// <param name="c"></param>
        void AddControlToAppCtrlPanel(Control c);

        bool ResumeSweepOnExitFlag { get; set; }

        /// <summary>
        /// Both events carry the ControlType and DialogType of the dialog concerned.
        /// </summary>
        event EventHandler<TwoParamEventArgs<ControlType, DialogType>> DialogsActivateEvent;
        event EventHandler<TwoParamEventArgs<ControlType, DialogType>> DialogsDeActivateEvent;
        event EventHandler<TwoParamEventArgs<int, string>> EditorTextChangedEvent;
        event EventHandler EditorDeactivateEvent;
        event EventHandler<TwoParamEventArgs<int, BrowserResultItem>> BrowserSetEvent;
        event EventHandler BrowserDeactivateEvent;
    }
}
