/*
 * A reusable dialog frame that builds a header with a title and close button, a central area split
 * into a control panel and a right-hand menu panel, and a bottom message strip, all with
 * hand-painted bevelled borders. Status text is kept under a lock, and its background and drawing
 * style are chosen by MessageTypeEnum. The Escape key and the close button both go through the
 * virtual DialogBaseControlKeyDown, which raises EscapeKeyPressedEvent. OnActivation and
 * OnDeactivation must come in pairs: activation registers this control as the current dialog,
 * shows the default resource message and subscribes to the parameter entry box, and deactivation
 * disposes the message handler instance and unsubscribes.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using ZENDARO.Gui.Common.Components.KeyboardControl;
using ZENDARO.Gui.Common.Components.TouchList;
using ZENDARO.Gui.Common.Components.TextViewer;
using ZENDARO.Gui.Common.Components.ParameterEntry;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Common.Events;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.Interfaces;
using ZENDARO.Gui.Properties;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

namespace ZENDARO.Gui.Common.Forms.Dialogs
{
    /// <summary>
    /// Subclasses add content through AddControl and AddMenu and can override the key handlers and
    /// the activation hooks.
    /// </summary>
    public class DialogBaseControl: UserControl, IDialogControl
    {
        private string _title = " ";
        private Font _fontTitle;
        private string _strMessage = "";
        /// <summary>
        /// Only the Message property takes this lock; it guards the text that the message panel
        /// draws.
        /// </summary>
        private readonly object _statusMessageLock = new object();
        /// <summary>
        /// Held while DialogBaseControlKeyDown classifies a key, so escape handlers run inside this
        /// lock.
        /// </summary>
        private readonly object _lockObj = new object();
        /// <summary>
        /// Used for Normal, Error and ProcessingNotice text; Warning text is always drawn red
        /// regardless of this value.
        /// </summary>
        private Color _messageColor;
        private ParameterEntry _parameterEntryBox;
        private Font _messageFont;
        /// <summary>
        /// Captured once in the constructor from the designer colour, and restored by ShowMessage
        /// for Normal, Error and unknown types.
        /// </summary>
        private readonly Color _messageBackColor;
        private System.ComponentModel.IContainer components;

        #region Events
        /// <summary>
        /// This event occurs when Escape key is pressed.
        /// </summary>
        public event EventHandler EscapeKeyPressedEvent;
        #endregion

        #region Constructor
        /// <summary>
        /// InitializeComponent must run first, because UpdateFont writes to TitleLabel and
        /// refreshes MessagePanel, and _messageBackColor is read from MessagePanel after the
        /// designer has set it.
        /// </summary>
        public DialogBaseControl()
        {
            RequiredDisposed = false;
            
            InitializeComponent();

            SuspendLayout();

            //Set default message color to black.
            _messageColor = Color.Black;

            UpdateFont();

            //Get the default message.
            DefaultMessage = "DefaultDialogESCMessage";

            _messageBackColor = MessagePanel.BackColor;

            ResumeLayout();
            
        }
        #endregion 

        #region Private methods
        /// <summary>
        /// Fonts are fetched again on every activation as well as at construction, so each
        /// activation picks up whatever the font factory currently returns.
        /// </summary>
        private void UpdateFont()
        {
            FontTitle = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold12);
            MessageFont = FontFactoryController.Instance.GetFont(FontCulturedEnum.Regular12);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Shows or hides the menu panel and its 1-pixel separator together; the getter reports
        /// only the panel.
        /// </summary>
        public bool MenuVisible
        {
            get
            {
                return MenuPanel.Visible;
            }
            set
            {
                MenuPanel.Visible = value;
                MenuSeparator.Visible = value;
            }
        }

        public bool HasNumericEntry
        {
            get;
            set;
        }

        public bool RequiredDisposed
        {
            get;
            set;
        }

        /// <summary>
        /// Set the header
        /// </summary>
        public string Header { get; set; }

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                TitleLabel.Text = _title;
            }
        }

        /// <summary>
        /// Reassigning Title after the font change sets TitleLabel's text again so that the label
        /// is redrawn with the new font.
        /// </summary>
        public Font FontTitle
        {
            get
            {
                return _fontTitle;
            }
            set
            {
                _fontTitle = value;
                TitleLabel.Font = value;

                //Updated title font with the new font
                Title = _title;
            }
        }

        public Font MessageFont
        {
            get
            {
                return _messageFont;
            }
            set
            {
                _messageFont = value;
                // A new message font takes effect straight away through a repaint of the message
                // panel.
                RefreshPanel();
            }
        }

        [CrossThreadMethod]
        private void RefreshPanel()
        {
            // Skipped once the control is disposed, so a late message update does not touch a
            // disposed panel.
            if (!IsDisposed)
            {
                MessagePanel.Refresh();
            }
        }

        /// <summary>
        /// Write-only; the colour is used at the next paint and does not trigger a refresh itself.
        /// </summary>
        public Color MessageColor
        {
            set
            {
                _messageColor = value;
            }
        }

        public string Message 
        {
            get
            {
                lock (_statusMessageLock)
                {
                    return _strMessage;
                }
            }
            private set
            {
                lock (_statusMessageLock)
                {
                    // An unchanged text returns early and causes no repaint; the refresh for a new
                    // text happens after the lock is released.
                    if (_strMessage == value)
                    {
                        return;
                    }
                    _strMessage = value;
                }                
                RefreshPanel();
            }
        }

        /// <summary>
        /// This property returns default dialog message.
        /// </summary>
        protected string DefaultMessage { private get; set; }

        /// <summary>
        /// ControlPanel property getter
        /// </summary>
        public Panel AppControlPanel
        {
            get
            {
                return CtrlPanel;
            }
        }

        /// <summary>
        /// MenuPanel property getter
        /// </summary>
        public Panel AppMenuPanel
        {
            get
            {
                return MenuPanel;
            }
        }

        /// <summary>
        /// This function sets focus to the dialog.
        /// </summary>
        public virtual void SetActiveFocus()
        {
            // Requires DialogMngr to be set; focus goes to the manager's parent form, not to this
            // control.
            DialogMngr.ParentDialog.Focus();
        }

        /// <summary>
        /// This returns active form reference.
        /// </summary>
        public virtual Form ActiveForm
        {
            get
            {
                return DialogMngr.ParentDialog;
            }
        }

        /// <summary>
        /// This property sets context.
        /// </summary>
        public WindowsFormsSynchronizationContext SyncContext
        {
            get;
            set;
        }

        /// <summary>
        /// Parameter Entry
        /// </summary>
        public ParameterEntry ParameterEntryBox
        {
            get
            {
                return _parameterEntryBox;
            }
            set
            {
                // The box's right edge is aligned to MenuPanel's X plus half the CtrlSeparator
                // width, and it sits 2 pixels below the top of OuterCenter; with the designer
                // values (MenuPanel X 474, separator 20, OuterCenter Y 24), a 200-wide box on a
                // control at (0,0) lands at (284, 26). The event subscription is made in
                // OnActivation, not here.
                _parameterEntryBox = value;
                _parameterEntryBox.Location = new Point(Location.X + (MenuPanel.Location.X) + (CtrlSeparator.Width/2) - _parameterEntryBox.Width, Location.Y + OuterCenter.Location.Y + 2);
            }
        }

        private void _parameterEntryBox_OnStateChangedEvent(object sender, OneParamEventArg<bool> e)
        {
            // The close button stays disabled for as long as the entry box reports a true state.
            CloseButton.Enabled = !(e.Arg1);
        }

        /// <summary>
        /// This property sets message type.
        /// </summary>
        public MessageTypeEnum MessageType { get; set; }

        /// <summary>
        /// Keyboard control reference.
        /// </summary>
        public Keyboard KeyboardCtrl { get; internal set; }

        /// <summary>
        /// Touch List control reference.
        /// </summary>
        public SelectableTouchList TouchListCtrl { get; internal set; }

        /// <summary>
        /// Touch TextViewer reference.
        /// </summary>
        public TouchTextViewer TouchTextViewerCtrl { get; internal set; }

        /// <summary>
        /// Application manager reference.
        /// </summary>
        public IApplicationManager AppMngr { get; set; }

        /// <summary>
        /// Dialog manager reference.
        /// </summary>
        public IDialogsManager DialogMngr { get; set; }

        /// <summary>
        /// Gets or Sets the visibility of the separator just above the bottom panel.
        /// </summary>
        public bool ShowSeparator
        {
            get { return CtrlSeparator.Visible; }

            // CtrlSeparator is hidden by default in InitializeComponent.
            set { CtrlSeparator.Visible = value; }
        }
        #endregion

        #region Public methods
        public void AddControl(Control ctrl)
        {
            CtrlPanel.Controls.Add(ctrl);
        }

        public void RemoveControl(Control ctrl)
        {
            CtrlPanel.Controls.Remove(ctrl);
        }

        public void AddMenu(UserControl ctrl)
        {
            MenuPanel.Controls.Add(ctrl);
        }

        /// <summary>
        /// This function return dialog message.
        /// </summary>
        /// <param name="message">Message key.</param>
        /// <returns>Text message</returns>
        public string GetDialogMessage(string message)
        {
            // Looks up the given key through the shared ResourceManager singleton.
            return ResourceManager.Instance.GetString(message);
        }
        #endregion 

        #region Internal methods
        /// <summary>
        /// This funcition activates member dialog.
        /// </summary>
        internal virtual void OnActivation()
        {
            UpdateFont();

            //Set current dialog reference to this.
            DialogMessageHandler.Instance().CurrentDialog = this;

            //Show the default message.
            ShowDefaultMessage();

            // Hook up ParameterEntryBox changed event
            if (_parameterEntryBox != null)
            {
                // Each call adds another subscription, so every activation must be matched by one
                // OnDeactivation or the handler stays attached more than once.
                _parameterEntryBox.OnStateChangedEvent += _parameterEntryBox_OnStateChangedEvent;
                _parameterEntryBox.Location = new Point(Location.X + (MenuPanel.Location.X) + (CtrlSeparator.Width/2) - _parameterEntryBox.Width, Location.Y + OuterCenter.Location.Y + 2);
            }
        }

        /// <summary>
        /// This funcition deactivates member dialog.
        /// </summary>
        internal virtual void OnDeactivation()
        {
            // Calls Dispose on the shared handler instance before unhooking the entry box.
            DialogMessageHandler.Instance().Dispose();

            // Unhook ParameterEntryBox changed event
            if (_parameterEntryBox != null)
            {
                _parameterEntryBox.OnStateChangedEvent -= _parameterEntryBox_OnStateChangedEvent;
            }
        }
        #endregion Internal methods

        #region Key method handler
        /// <summary>
        /// This function triggers on control key down event.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event data.</param>
        /// 
        protected virtual void DialogBaseControlKeyDown(object sender, KeyEventArgs e)
        {
            bool handled;
            // Only Escape is classified as handled; OnEscapeKeyPressed is called while _lockObj is
            // held.
            lock (_lockObj)
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        handled = true;
                        OnEscapeKeyPressed();
                        break;
                    default:
                        handled = false;
                        break;
                }
            }

            if (handled)
            {
                // Other keys are left unhandled so that other handlers can still process them.
                e.Handled = true;
            }
        }

        /// <summary>
        /// This function triggers on control key press event.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event data.</param>
        protected virtual void DialogBaseControlKeyPress(object sender, KeyPressEventArgs e)
        {
        }
        #endregion Key method handler

        #region Event Handler methods
        internal void OnEscapeKeyPressed()
        {
            // Without subscribers, Escape is marked handled but has no effect.
            if (EscapeKeyPressedEvent != null)
            {
                EscapeKeyPressedEvent(this, new EventArgs());
            }
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Internal entry points that forward keys received elsewhere to the virtual handlers, so
        /// subclass overrides apply.
        /// </summary>
        internal void HandleKeyDown(object sender, KeyEventArgs e)
        {
            DialogBaseControlKeyDown(sender, e);
        }

        internal void HandleKeyPress(object sender, KeyPressEventArgs e)
        {
            DialogBaseControlKeyPress(sender, e);
        }

        /// <summary>
        /// This function triggers on status panel paint event.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event data.</param>
        void MessagePanelPaint(object sender, PaintEventArgs e)
        {
            // Draws a 2-pixel sunken bevel, with black then white along the top and left and light
            // grey then dark grey along the bottom and right, before drawing the text.
            Graphics g = e.Graphics;

            using (SolidBrush osb = new SolidBrush(Color.FromArgb(0, 0, 0)))
            {
                g.FillRectangle(osb, 0, 0, MessagePanel.Width, 1);
                g.FillRectangle(osb, 0, 0, 1, MessagePanel.Height);

                osb.Color = Color.FromArgb(255, 255, 255);
                g.FillRectangle(osb, 1, 1, MessagePanel.Width - 3, 1);
                g.FillRectangle(osb, 1, 1, 1, MessagePanel.Height - 3);

                osb.Color = Color.FromArgb(167, 167, 167);
                g.FillRectangle(osb, 1, MessagePanel.Height - 1, MessagePanel.Width - 1, 1);
                g.FillRectangle(osb, MessagePanel.Width - 1, 1, 1, MessagePanel.Height - 1);

                osb.Color = Color.FromArgb(96, 96, 96);
                g.FillRectangle(osb, 1, MessagePanel.Height - 2, MessagePanel.Width - 2, 1);
                g.FillRectangle(osb, MessagePanel.Width - 2, 1, 1, MessagePanel.Height - 2);
            }
            // Warning draws the icon at (2,3) and red text shifted right by the icon width plus 3;
            // ProcessingNotice always uses bold 12 instead of MessageFont; Normal falls to the
            // default branch with Error and draws at x 5.
            switch(MessageType)
            {
                case MessageTypeEnum.Warning:
                    Bitmap warningIcom = Resources.Warn_Black_22_21;
                    g.DrawImage(warningIcom, 2, 3);
                    g.DrawString(_strMessage, MessageFont, new SolidBrush(Color.Red), warningIcom.Width + 3, 4);
                    break;
                case MessageTypeEnum.ProcessingNotice:
                    Font textFont = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold12);
                    g.DrawString(_strMessage, textFont, new SolidBrush(_messageColor), 5, 4);
                    break;
                default:
                case MessageTypeEnum.Error:
                    g.DrawString(_strMessage, MessageFont, new SolidBrush(_messageColor), 5, 4);
                    break;
            }
        }

        /// <summary>
        /// The whole panel is cleared to the control's back colour first, then a bevel of lighter
        /// greys on the top and left and darker greys on the bottom and right is drawn.
        /// </summary>
        void BasePanelPaint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(this.BackColor);

            using (SolidBrush osb = new SolidBrush(Color.FromArgb(176, 176, 176)))
            {
                g.FillRectangle(osb, 0, 0, BasePanel.Width - 1, 1);
                g.FillRectangle(osb, 0, 0, 1, BasePanel.Height);

                osb.Color = Color.FromArgb(130, 130, 130);
                g.FillRectangle(osb, 1, 1, BasePanel.Width - 2, 1);
                g.FillRectangle(osb, 1, 1, 1, BasePanel.Height - 3);

                osb.Color = Color.FromArgb(59, 59, 59);
                g.FillRectangle(osb, 1, BasePanel.Height - 1, BasePanel.Width - 1, 1);
                g.FillRectangle(osb, BasePanel.Width - 1, 0, 1, BasePanel.Height);

                osb.Color = Color.FromArgb(72, 72, 72);
                g.FillRectangle(osb, 1, BasePanel.Height - 2, BasePanel.Width - 2, 1);
                g.FillRectangle(osb, BasePanel.Width - 2, 1, 1, BasePanel.Height - 2);
            }
        }

        /// <summary>
        /// Uses the same sunken bevel colours as the message panel, around the area that holds
        /// Center.
        /// </summary>
        void OuterCenterPaint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(this.BackColor);

            using (SolidBrush osb = new SolidBrush(Color.FromArgb(0, 0, 0)))
            {
                g.FillRectangle(osb, 0, 0, OuterCenter.Width, 1);
                g.FillRectangle(osb, 0, 0, 1, OuterCenter.Height);

                osb.Color = Color.FromArgb(255, 255, 255);
                g.FillRectangle(osb, 1, 1, OuterCenter.Width - 3, 1);
                g.FillRectangle(osb, 1, 1, 1, OuterCenter.Height - 3);

                osb.Color = Color.FromArgb(167, 167, 167);
                g.FillRectangle(osb, 1, OuterCenter.Height - 1, OuterCenter.Width - 1, 1);
                g.FillRectangle(osb, OuterCenter.Width - 1, 1, 1, OuterCenter.Height - 1);

                osb.Color = Color.FromArgb(96, 96, 96);
                g.FillRectangle(osb, 1, OuterCenter.Height - 2, OuterCenter.Width - 2, 1);
                g.FillRectangle(osb, OuterCenter.Width - 2, 1, 1, OuterCenter.Height - 2);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            // The hand-painted bevels depend on panel size, so both are invalidated to redraw at
            // the new dimensions.
            base.OnResize(e);

            OuterCenter.Invalidate();
            BasePanel.Invalidate();
        }
        #endregion Event handlers

        #region Show Display Message methods
        /// <summary>
        /// Shows the default dialog message
        /// </summary>
        public void ShowDefaultMessage()
        {
            // The default message always shows as MessageTypeEnum.Normal.
            ShowMessage(GetDialogMessage(DefaultMessage));
        }

        /// <summary>
        /// This function shows specific message on the status panel.
        /// </summary>
        /// <param name="message">Dialog message</param>
        internal void ShowMessage(string message)
        {
            ShowMessage(message, MessageTypeEnum.Normal);
        }

        /// <summary>
        /// Shows a message
        /// </summary>
        /// <param name="message">The message</param>
        /// <param name="messageType">The message type</param>
        internal void ShowMessage(string message, MessageTypeEnum messageType)
        {
            // MessageType is set before the text so that the repaint triggered by Message draws
            // with the new type.
            MessageType = messageType;

            Color messagePanelColor;
            // Warning uses a white background, ProcessingNotice lime, and Normal, Error or any
            // other value the colour captured at construction.
            switch (MessageType)
            {
                case MessageTypeEnum.Warning:
                    messagePanelColor = Color.White;
                    break;
                case MessageTypeEnum.ProcessingNotice:
                    messagePanelColor = Color.Lime;
                    break;
                default:
                case MessageTypeEnum.Error:
                    messagePanelColor = _messageBackColor;
                    break;
            }

            MessagePanel.BackColor = messagePanelColor;
            Message = message;
        }
        #endregion Show Display Message methods

        private void CloseButtonClick(object sender, EventArgs e)
        {
            // A synthetic Escape key-down makes the close button follow the same path as the
            // Escape key, including any subclass override.
            DialogBaseControlKeyDown(this, new KeyEventArgs(Keys.Escape));
        }

        #region IDisposable
        protected override void Dispose(Boolean disposing)
        {
            // Only the components container is disposed here; the child panels are released by the
            // base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);

            //Unhook key press method
            KeyPress -= DialogBaseControlKeyPress;

            //Unhook key down method
            KeyDown -= DialogBaseControlKeyDown;
        }

        /// <summary>
        /// BasePanel fills the control and holds BaseCtrlPanel inset at (10,2). Inside it,
        /// HeaderPanel is docked to the top with a height of 24, MessagePanel to the bottom with a
        /// height of 30, and an 8-pixel separator sits above MessagePanel. OuterCenter is added
        /// first, so it docks last and fills what remains. Center is placed at (2,2) inside
        /// OuterCenter to leave room for the bevel, and holds a filling CtrlPanel beside a 130-wide
        /// MenuPanel on the right.
        /// </summary>
        private void InitializeComponent()
        {
            Center = new Panel();
            CtrlPanel = new Panel();
            CtrlSeparator = new Panel();
            MenuSeparator = new Panel();
            MenuPanel = new Panel();
            MessagePanel = new Panel();
            MessageSeparator = new Panel();
            BasePanel = new Panel();
            BaseCtrlPanel = new Panel();
            OuterCenter = new Panel();
            HeaderPanel = new Panel();
            CloseButton = new EvreRex.TransparentControls.TImageButton();
            TitleLabel = new EvreRex.TransparentControls.TLabel();
            Center.SuspendLayout();
            CtrlPanel.SuspendLayout();
            BasePanel.SuspendLayout();
            BaseCtrlPanel.SuspendLayout();
            OuterCenter.SuspendLayout();
            HeaderPanel.SuspendLayout();
            SuspendLayout();
            // 
            // Center
            // 
            Center.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Center.BackColor = Color.FromArgb(201, 201, 201);
            Center.Controls.Add(CtrlPanel);
            Center.Controls.Add(MenuPanel);
            Center.Location = new Point(2, 2);
            Center.Name = "Center";
            Center.Size = new Size(604, 290);
            // 
            // CtrlPanel
            // 
            CtrlPanel.BackColor = Color.FromArgb(201, 201, 201);
            CtrlPanel.Controls.Add(CtrlSeparator);
            CtrlPanel.Controls.Add(MenuSeparator);
            CtrlPanel.Dock = DockStyle.Fill;
            CtrlPanel.Location = new Point(0, 0);
            CtrlPanel.Name = "CtrlPanel";
            CtrlPanel.Size = new Size(474, 290);
            // 
            // CtrlSeparator
            // 
            CtrlSeparator.BackColor = Color.FromArgb(201, 201, 201);
            CtrlSeparator.Dock = DockStyle.Right;
            CtrlSeparator.Location = new Point(453, 0);
            CtrlSeparator.Name = "CtrlSeparator";
            CtrlSeparator.Size = new Size(20, 290);
            CtrlSeparator.Visible = false;
            // 
            // MenuSeparator
            // 
            MenuSeparator.BackColor = Color.FromArgb(96, 96, 96);
            MenuSeparator.Dock = DockStyle.Right;
            MenuSeparator.Location = new Point(473, 0);
            MenuSeparator.Name = "MenuSeparator";
            MenuSeparator.Size = new Size(1, 290);
            // 
            // MenuPanel
            // 
            MenuPanel.BackColor = Color.FromArgb(201, 201, 201);
            MenuPanel.Dock = DockStyle.Right;
            MenuPanel.Location = new Point(474, 0);
            MenuPanel.Name = "MenuPanel";
            MenuPanel.Size = new Size(130, 290);
            // 
            // MessagePanel
            // 
            MessagePanel.BackColor = Color.FromArgb(201, 201, 201);
            MessagePanel.Dock = DockStyle.Bottom;
            MessagePanel.Location = new Point(0, 326);
            MessagePanel.Name = "MessagePanel";
            MessagePanel.Size = new Size(608, 30);
            MessagePanel.Paint += MessagePanelPaint;
            // 
            // MessageSeparator
            // 
            MessageSeparator.BackColor = Color.FromArgb(88, 88, 88);
            MessageSeparator.Dock = DockStyle.Bottom;
            MessageSeparator.Location = new Point(0, 318);
            MessageSeparator.Name = "MessageSeparator";
            MessageSeparator.Size = new Size(608, 8);
            // 
            // BasePanel
            // 
            BasePanel.BackColor = Color.FromArgb(88, 88, 88);
            BasePanel.Controls.Add(BaseCtrlPanel);
            BasePanel.Dock = DockStyle.Fill;
            BasePanel.Location = new Point(0, 0);
            BasePanel.Name = "BasePanel";
            BasePanel.Size = new Size(628, 368);
            BasePanel.Paint += BasePanelPaint;
            // 
            // BaseCtrlPanel
            // 
            BaseCtrlPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            BaseCtrlPanel.BackColor = Color.FromArgb(88, 88, 88);
            BaseCtrlPanel.Controls.Add(OuterCenter);
            BaseCtrlPanel.Controls.Add(MessageSeparator);
            BaseCtrlPanel.Controls.Add(MessagePanel);
            BaseCtrlPanel.Controls.Add(HeaderPanel);
            BaseCtrlPanel.Location = new Point(10, 2);
            BaseCtrlPanel.Name = "BaseCtrlPanel";
            BaseCtrlPanel.Size = new Size(608, 356);

            // 
            // OuterCenter
            // 
            OuterCenter.BackColor = Color.Yellow;
            OuterCenter.Controls.Add(Center);
            OuterCenter.Dock = DockStyle.Fill;
            OuterCenter.Location = new Point(0, 24);
            OuterCenter.Name = "OuterCenter";
            OuterCenter.Size = new Size(608, 294);
            OuterCenter.Paint += OuterCenterPaint;
            // 
            // HeaderPanel
            // 
            HeaderPanel.BackColor = Color.FromArgb(88, 88, 88);
            HeaderPanel.Controls.Add(CloseButton);
            HeaderPanel.Controls.Add(TitleLabel);
            HeaderPanel.Dock = DockStyle.Top;
            HeaderPanel.Location = new Point(0, 0);
            HeaderPanel.Name = "HeaderPanel";
            HeaderPanel.Size = new Size(608, 24);
            // 
            // CloseButton
            // 
            CloseButton.Dock = DockStyle.Right;
            CloseButton.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleRight;
            CloseButton.ImageResxNormal = "ZENDARO.Gui.Resources.X-Close_Window_Grey.png";
            CloseButton.ImageResxPressed = "ZENDARO.Gui.Resources.X-Close_Window_Green.png";
            CloseButton.Location = new Point(528, 0);
            CloseButton.Name = "CloseButton";
            CloseButton.Size = new Size(80, 24);
            CloseButton.TabIndex = 3;
            CloseButton.Text = String.Empty;
            CloseButton.Click += CloseButtonClick;
            // 
            // TitleLabel
            // 
            TitleLabel.BackColor = Color.FromArgb(88, 88, 88);
            TitleLabel.Dock = DockStyle.Fill;
            TitleLabel.ForeColor = SystemColors.Control;
            TitleLabel.Location = new Point(0, 0);
            TitleLabel.MarginLeftRight = 0;
            TitleLabel.MarginTopBottom = 0;
            TitleLabel.Name = "TitleLabel";
            TitleLabel.Size = new Size(476, 24);
            TitleLabel.Text = "tLabel1";
            TitleLabel.TextAlignVertical = StringAlignment.Center;

            // 
            // DialogBaseControl
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.FromArgb(88, 88, 88);
            Controls.Add(BasePanel);
            Name = "DialogBaseControl";
            Size = new Size(628, 368);
            KeyPress += DialogBaseControlKeyPress;
            KeyDown += DialogBaseControlKeyDown;
            Center.ResumeLayout(false);
            CtrlPanel.ResumeLayout(false);
            BasePanel.ResumeLayout(false);
            BaseCtrlPanel.ResumeLayout(false);
            OuterCenter.ResumeLayout(false);
            HeaderPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Child panels created by InitializeComponent; the properties and paint handlers above
        /// depend on them.
        /// </summary>
        private Panel Center;
        private Panel CtrlPanel;
        private Panel MenuPanel;
        private Panel CtrlSeparator;
        private Panel MessagePanel;
        private Panel MessageSeparator;
        private Panel BasePanel;
        private Panel BaseCtrlPanel;
        private Panel OuterCenter;
        private Panel MenuSeparator;
        private EvreRex.TransparentControls.TImageButton CloseButton;
        private Panel HeaderPanel;
        private EvreRex.TransparentControls.TLabel TitleLabel;
        #endregion

    }
}
