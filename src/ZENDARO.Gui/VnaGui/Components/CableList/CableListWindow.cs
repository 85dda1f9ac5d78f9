/*
 * Shows a selectable list of cable or waveguide names and writes the chosen index back to a
 * distance view. OnActivation registers the list's menu panel, seeds the list with the view's
 * current cable or waveguide index and subscribes to double clicks. OnDeactivation undoes each of
 * these steps and raises DeactivatedEvent. Enter and double click both store the selected index
 * into the view and then call OnEscapeKeyPressed. DistView has to be set before activation,
 * because OnActivation reads it without a null check.
 */
using EvreRex.WaitingBar;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common.Forms.Dialogs;
using System.Windows.Forms;
using ZENDARO.VnaGui.View;
using ZENDARO.Common.Utilities;
using static ZENDARO.VnaApp.VnaEnum;
using System;
using static ZENDARO.VnaGui.VnaGui.MenuEnum;
namespace ZENDARO.Gui.VnaGui.Components.CableList
{
    public class CableListWindow : DialogBaseControl
    {
        private readonly CableListControl _cableListControl;

        private IDistance _distView;
        /// <summary>
        /// Index last seeded into or picked from the list; starts at 0 and is overwritten on
        /// activation and on each choice.
        /// </summary>
        private int _selectedCableIdx = 0;
        private readonly CableListMenuController _menuCtrl;

        public event EventHandler DeactivatedEvent;

        public CableListWindow()
        {
            InitializeComponent();
            SuspendLayout();
            Title = Gui.Common.ResourceManager.Instance.GetString("CableList");

            _cableListControl = new CableListControl { Dock = DockStyle.Fill };
            AddControl(_cableListControl);

            _menuCtrl = new CableListMenuController(this) { Dock = DockStyle.Fill };
            AddMenu(_menuCtrl);
            ResumeLayout();

            DefaultMessage = "DialogMsgCableListDefault";

        }

        /// <summary>
        /// Write-only. The key and double-click handlers skip the write-back when it is null, but
        /// OnActivation does not check it.
        /// </summary>
        public IDistance DistView
        {
            set { _distView = value; }
        }

        public DutLineType DutLineType
        {
            get { return _dutLineType; }
            // Only a real change updates the list control, message key and title; assigning the
            // same value again does nothing.
            set
            {
                if (_dutLineType != value )
                {
                    _dutLineType = value;
                    _cableListControl.DutLineType = value;
                    if(value == DutLineType.Waveguide)
                    {
                        DefaultMessage = "DialogMsgWaveguideListDefault";
                        Title = Gui.Common.ResourceManager.Instance.GetString("WaveguideList");
                    }
                    else
                    {
                        DefaultMessage = "DialogMsgCableListDefault";
                        Title = Gui.Common.ResourceManager.Instance.GetString("CableList");
                    }
                }

            }
        }

        /// <summary>
        /// Serializes the key handler; no other member takes this lock.
        /// </summary>
        private readonly object _lockObj = new object();
        private DutLineType _dutLineType;

        /// <summary>
        /// Shrinks and centres the dialog inside DialogMngr's client area when it is too large. For
        /// a 900x600 client, the margins are 300 and 120. Any width of at least 600 or height of at
        /// least 480 then gives a 600x480 size placed at X+150, Y+60.
        /// </summary>
        private void AdjustControlSize()
        {

            var distanceX = DialogMngr.ClientRectangle.Width / 3;
            var distanceY = DialogMngr.ClientRectangle.Height / 5;

            if (Size.Width >= (DialogMngr.ClientRectangle.Width - distanceX)
                || Size.Height >= (DialogMngr.ClientRectangle.Height - distanceY))
            {
                Size =
                    new System.Drawing.Size(
                        DialogMngr.ClientRectangle.Width - distanceX,
                        DialogMngr.ClientRectangle.Height - distanceY);

                Location = new System.Drawing.Point(DialogMngr.ClientRectangle.X + (distanceX / 2), DialogMngr.ClientRectangle.Y + (distanceY / 2));
            }
            else
            {
                if (Size.Width > DialogMngr.ClientRectangle.Width
                || Size.Height > DialogMngr.ClientRectangle.Height)
                {
                    Size =
                        new System.Drawing.Size(
                            DialogMngr.ClientRectangle.Width - distanceX,
                            DialogMngr.ClientRectangle.Height - distanceY);

                    Location = new System.Drawing.Point(DialogMngr.ClientRectangle.X + (distanceX / 2), DialogMngr.ClientRectangle.Y + (distanceY / 2));
                }

            }
        }

        internal override void OnActivation()
        {
            base.OnActivation();

            _menuCtrl.AddCableListMenus(_cableListControl.CableListMenu);
            // The cable index is read first and is replaced by the waveguide index only in the
            // waveguide case.
            _selectedCableIdx = _distView.CableNameIndex;
            if(_dutLineType == DutLineType.Waveguide)
            {
                _selectedCableIdx = _distView.WaveguideIndex;
                DefaultMessage = "DialogMsgWaveguideListDefault";
                Title = Common.ResourceManager.Instance.GetString("WaveguideList");
            }
            else
            {
                DefaultMessage = "DialogMsgCableListDefault";
                Title = Common.ResourceManager.Instance.GetString("CableList");
            }
            _cableListControl.GatherCableNameList(_selectedCableIdx);

            // Subscribed here and removed in OnDeactivation, so each activation holds exactly one
            // handler as long as the two calls stay paired.
            _cableListControl.CableListDoubleClickedEvent +=
                CableListControlCableListDoubleClickedEvent;


            // Makes the list's own menu the active one in the controller, after it was registered
            // at the start of this method.
            _menuCtrl.ActiveMenuKeyName = _cableListControl.CableListMenuName;
            _cableListControl.OnActivation();
        }

        internal override void OnDeactivation()
        {
            _menuCtrl.RemovededCableListMenus(_cableListControl.CableListMenu);

            _cableListControl.CableListDoubleClickedEvent -=
                CableListControlCableListDoubleClickedEvent;

            _cableListControl.OnDeactivation();

            // Listeners are told before the base deactivation runs.
            OnDeactivatedEvent(null);
            base.OnDeactivation();
        }

        protected override void DialogBaseControlKeyDown(object sender, KeyEventArgs e)
        {
            // Only the keys listed below are marked handled; any other key is left for other
            // handlers.
            var isHandled = true;
            lock (_lockObj)
            {
              
                switch (e.KeyCode)
                {
                    case Keys.Enter:
                        _selectedCableIdx = _cableListControl.SelectedIndex;
                        if (_distView != null)
                        {
                            // Coaxial lines go through SetCableIndex; any other line type writes
                            // WaveguideIndex directly.
                            if (_distView.DutLineType == LineType.Coaxial)
                            {
                                _distView.SetCableIndex(_selectedCableIdx);
                            }
                            else
                            {
                                _distView.WaveguideIndex = _selectedCableIdx;
                            }
                        }
                        OnEscapeKeyPressed();
                        break;
                    case Keys.Escape:
                        OnEscapeKeyPressed();
                        break;
                    case Keys.Up:
                    case Keys.F5:
                        _cableListControl.HandleKeyTwiddle(false);
                        break;
                    case Keys.Down:
                    case Keys.F4:
                        _cableListControl.HandleKeyTwiddle(true);
                        break;
                    default:
                        isHandled = false;
                        break;
                }

                if (isHandled)
                {
                    e.Handled = true;
                }
            }
        }

        public void OnDeactivatedEvent(EventArgs e)
        {
            // Copying the delegate first means a listener removed between the check and the call
            // cannot cause a null invocation.
            EventHandler handler = DeactivatedEvent;
            if (handler != null)
                handler(this, e);
        }

        private void CableListControlCableListDoubleClickedEvent(object sender, OneParamEventArg<int> e)
        {
            // Same write-back as the Enter key, using the index carried by the double-click event.
            _selectedCableIdx = e.Arg1;
            if (_distView != null)
            {
                if (_distView.DutLineType == LineType.Coaxial)
                {
                    _distView.SetCableIndex(_selectedCableIdx);
                }
                else
                {
                    _distView.WaveguideIndex = _selectedCableIdx;
                }
            }
            OnEscapeKeyPressed();
        }

        /// <summary>
        /// Sets the designer default size of 600x450 with inherited scaling.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // CableListWindow
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Name = "CableListWindow";
            Size = new System.Drawing.Size(600, 450);
            ResumeLayout(false);

        }


    }
}
