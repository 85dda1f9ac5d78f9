/*
 * Shows GPS receiver status and position in a nine-row text viewer and keeps it current from an
 * IGPSView. On activation it starts the view's monitor, builds the rows once (header, seven
 * label/value rows, footer) and then subscribes to the view's events: an update rewrites the
 * existing row objects in place and reloads the viewer, while a reset rebuilds the whole list.
 * UpdateItemLists derives one MenuEnum.GPSState from the view's connection and data states,
 * chooses status text and an icon index, fills or blanks the data rows, and then assigns GPSState,
 * whose setter recolours the rows. Deactivation undoes activation in reverse order, and
 * SyncSystemTimeWithGPS sets the system clock from the current fix.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZENDARO.Builder;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.Interfaces.Common.Events;
using ZENDARO.Gui.Common.Components.TextViewer;
using ZENDARO.Gui.Common.Interfaces;
using ZENDARO.VnaGui.View;
using ZENDARO.VnaGui.VnaGui;
using GuiGPSState = ZENDARO.VnaGui.View.GuiEnum.GPSState;
using DataState = ZENDARO.VnaGui.View.GuiEnum.DataState;
using Time = ZENDARO.Gui.Common.Utilities.Time;

namespace ZENDARO.Gui.Common.Forms.Dialogs.GPS
{
    public partial class GPSWindow : DialogBaseControl, IDataView
    {
        #region Fields & Properties

        /// <summary>
        /// Must be set before activation, because activation and every list build read it without a
        /// null check.
        /// </summary>
        private IGPSView _gpsView;
        /// <summary>
        /// Row layout by index: 0 header, 1 status, 2 satellites, 3 latitude, 4 longitude, 5
        /// altitude, 6 GPS UTC, 7 system time, 8 footer; the Update methods address rows by these
        /// fixed indexes.
        /// </summary>
        private List<TouchTextViewerItem> _listGPSInfo;
        private readonly GPSMenuController _menuCtrl;
        /// <summary>
        /// Style given to new plain rows; the GPSState setter switches it between normal and red
        /// variants.
        /// </summary>
        private TouchTextViewerRowTypes _rowStyle = TouchTextViewerRowTypes.ColumnNormalMedium;
        private TouchTextViewerRowTypes _rowStyleWithImage = TouchTextViewerRowTypes.ColumnNormalMediumImage;
        /// <summary>
        /// Starts at the enum default, NotConnected, and the setter only acts when a different
        /// state arrives.
        /// </summary>
        private MenuEnum.GPSState _gpsState;
        /// <summary>
        /// Icon resources in the order of the image indexes passed to UpdateTextRow: 0 gray, 1
        /// green X, 2 green check, 3 green X with warning, 4 grey warning.
        /// </summary>
        private readonly String[] _gpsImageResx = new[]{ "ZENDARO.Gui.Resources.GPS-gray.png", "ZENDARO.Gui.Resources.GPS-green-X.png", "ZENDARO.Gui.Resources.GPS-green-check.png", "ZENDARO.Gui.Resources.GPS-green-X-warning.png", "ZENDARO.Gui.Resources.GPS-grey-warning.png"};
        /// <summary>
        /// Only taken in the key handler, around the Escape check.
        /// </summary>
        private readonly Object _lockObj = new Object();
        #endregion

        public GPSWindow()
        {
            InitializeComponent();
            // The menu controller gets this window and later gets the same GPS view through the
            // GpsView setter.
            _menuCtrl = new GPSMenuController(this) { Dock = DockStyle.Fill };
            AddMenu(_menuCtrl);
        }

        /// <summary>
        /// Gets or sets the GPSView
        /// </summary>
        public IGPSView GpsView
        {
            get
            {
                return _gpsView;
            }
            set
            {
                // Unbinds from the old view before replacing it, then hands the new view to the
                // menu controller so both use the same source.
                UnBindView();
                _gpsView = value;
                _menuCtrl.GPSView = value;
                BindView();
            }
        }

        internal MenuEnum.GPSState GPSState
        {
            get
            {
                return _gpsState;
            }
            set
            {
                // Returning on an unchanged state means row styles are only rewritten when the
                // state really changes.
                if (value == _gpsState)
                {
                    return;
                }
                _gpsState = value;
                // Only a connected receiver with a current fix gets the normal style; every other
                // state uses the red styles.
                if (value == MenuEnum.GPSState.ConnectedSignalDetected)
                {
                    _rowStyle = TouchTextViewerRowTypes.ColumnNormalMedium;
                    _rowStyleWithImage = TouchTextViewerRowTypes.ColumnNormalMediumImage;
                }
                else
                {
                    _rowStyle = TouchTextViewerRowTypes.ColumnNormalMediumRed;
                    _rowStyleWithImage = TouchTextViewerRowTypes.ColumnNormalMediumRedImage;
                }
                // Before the first list build the new styles are only stored and used by rows
                // created later.
                if (_listGPSInfo == null)
                {
                    return;
                }
                // Stops at Count - 1, so the footer row at index 8 keeps its own style while row
                // 0, the header, gets the plain style.
                for (var i = 0; i < _listGPSInfo.Count - 1; i++)
                {
                    if (_listGPSInfo[i] is TouchTextViewerItemWithImage)
                    {
                        _listGPSInfo[i].RowType = _rowStyleWithImage;
                        _listGPSInfo[i].SelectedRowType = _rowStyleWithImage;
                    }
                    else
                    {
                        _listGPSInfo[i].RowType = _rowStyle;
                        _listGPSInfo[i].SelectedRowType = _rowStyle;   
                    }
                }
            }

        }
        #region Methods

        /// <summary>
        /// Creates item lists for display
        /// </summary>
        private void CreateItemLists()
        {
            // Rebuilds from scratch and starts with red styles, so every new row is red until the
            // following GPSState assignment.
            _listGPSInfo = new List<TouchTextViewerItem>();
            _rowStyle = TouchTextViewerRowTypes.ColumnNormalMediumRed;
            _rowStyleWithImage = TouchTextViewerRowTypes.ColumnNormalMediumRedImage;
            var gpsStatusStr = ResourceManager.Instance.GetString("GPSStatus") + ": ";
            var trackedSatelitesStr = ResourceManager.Instance.GetString("TrackedSatellites") + ": ";
            var latitudeStr = ResourceManager.Instance.GetString("Latitude") + ": ";
            var longitudeStr = ResourceManager.Instance.GetString("Longitude") + ": ";
            var altitudeStr = ResourceManager.Instance.GetString("Altitude") + ": ";
            var utcStr = ResourceManager.Instance.GetString("UTC") + ": ";
            var currentTimeStr = ResourceManager.Instance.GetString("CurrentSystemTime") + ": ";
            // Rows are appended in the exact index order the Update methods rely on; adding or
            // reordering rows shifts every index used there.
            AddHeaderFooterRow(string.Empty);
            // Only the status row starts with an icon (index 0, gray); the rows below pass -1.
            AddTextRow(gpsStatusStr, "No H/W Connected", 0);
            AddTextRow(trackedSatelitesStr, "--", -1);
            AddTextRow(latitudeStr, "--", -1);
            AddTextRow(longitudeStr, "--", -1);
            AddTextRow(altitudeStr, "--", -1);
            AddTextRow(utcStr, "--", -1);
            AddTextRow(currentTimeStr, "--", -1);
            AddHeaderFooterRow("Note: Connect Fabrikam approved GPS USB module");

            // Casts the view's state to the menu enum by underlying numeric value; the display
            // path calls UpdateItemLists right after, which assigns the mapped state.
            GPSState = (MenuEnum.GPSState)_gpsView.GPSState;
        }

        /// <summary>
        /// Updates the item lists.
        /// </summary>
        private void UpdateItemLists()
        {
            // Stays null when no data is to be shown, which blanks rows 2 to 6 below.
            IGPSInfo info = null;
            MenuEnum.GPSState gpsState;

            // Connected uses current data when present and last data otherwise; any other
            // connection state is treated as not connected.
            switch (_gpsView.GPSState)
            {
                case GuiGPSState.Connected:
                    switch (_gpsView.DataState)
                    {
                        case DataState.Current:
                            gpsState = MenuEnum.GPSState.ConnectedSignalDetected;
                            info = _gpsView.CurrentInfo;
                            // Any fix type other than ThreeD is shown as 2D.
                            var qualityStr = info.FixAvailable == GPSEnums.FixType.ThreeD ? "3D" : "2D";
                            // Icon 2 is the green check; the signal-lost case uses 3 and the
                            // no-signal case uses 1.
                            UpdateTextRow(1, "Good Fix (" + qualityStr + ")",2);
                            break;
                        case DataState.LastData:
                            gpsState = MenuEnum.GPSState.ConnectedSignalLost;
                            info = _gpsView.LastInfo;
                            UpdateTextRow(1, "No Fix - last known data shown", 3);
                            break;
                        default:
                            gpsState = MenuEnum.GPSState.ConnectedNoSignal;
                            UpdateTextRow(1, "No Fix", 1);
                            break;
                    }
                    // Clears the footer note while hardware is connected; the not-connected branch
                    // puts it back.
                    UpdateHeaderFooterRow(8, string.Empty);
                    break;
                case GuiGPSState.NotConnected:
                default:

                    // Without hardware, last known data is still shown when present, with icon 4.
                    switch (_gpsView.DataState)
                    {
                        case DataState.LastData:
                            gpsState = MenuEnum.GPSState.NotConnectedSignalLost;
                            info = _gpsView.LastInfo;
                            UpdateTextRow(1, "No H/W Connected - last known data shown",4);
                            break;
                        default:
                            gpsState = MenuEnum.GPSState.NotConnected;
                            UpdateTextRow(1, "No H/W Connected", 0);
                            break;
                    }
                    UpdateHeaderFooterRow(8, "Note: Connect Fabrikam approved GPS USB module");
                    break;
            }

            if (info != null)
            {
                UpdateTextRow(2, info.TrackedSatellite.ToString(), -1);
                UpdateTextRow(3, FormatGeoCoordinate(info.Latitude), -1);
                UpdateTextRow(4, FormatGeoCoordinate(info.Longitude), -1);
                // No fix means altitude has no meaning, so it is blanked even when latitude and
                // longitude are shown.
                if(info.FixAvailable == GPSEnums.FixType.None)
                    UpdateTextRow(5, "--", -1);
                else
                    UpdateTextRow(5, info.Altitude + " m/ " + UnitConversion.ConvertMeterToFt(info.Altitude).ToString("#0.00") + " ft", -1);
                // Format gives a three-letter month, two-digit day, four-digit year and 24-hour
                // time; ToUniversalTime leaves a Utc-kind value unchanged and converts Local or
                // Unspecified values.
                UpdateTextRow(6, info.UTC.ToUniversalTime().ToString("MMM dd, yyyy HH:mm:ss"), -1);
            }
            else
            {
                UpdateTextRow(2, "--", -1);
                UpdateTextRow(3, "--", -1);
                UpdateTextRow(4, "--", -1);
                UpdateTextRow(5, "--", -1);
                UpdateTextRow(6, "--", -1);
            }
            var currentTime = Time.LocalTime();
            // The two-argument overload leaves the row's image index as created (-1).
            UpdateTextRow(7, currentTime.ToString("MMM dd, yyyy HH:mm:ss")); 

            // Assigned last so the setter restyles rows that already hold the new text.
            GPSState = gpsState;
        }

        /// <summary>
        /// Joins ids as "a, b, " and cuts the last two characters, so [3, 7] gives "3, 7"; an empty
        /// list leaves an empty string, for which Remove with a start of -2 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private string FormatSatelliteIDs(List<int> ids)
        {
            var rtnStr = string.Empty;
            ids.ForEach(id => rtnStr += id + ", ");
            return rtnStr.Remove(rtnStr.Length - 2, 2);
        }

        private string FormatGeoCoordinate(IGeoCoordinate geoCoordinate)
        {
            // Produces direction, degrees, minutes and seconds separated by spaces with their
            // symbols between them.
            return geoCoordinate.RefDirection + " " + geoCoordinate.Degrees + Symbol.Degree + " " +
                   geoCoordinate.Minutes + Symbol.Minutes + " " + geoCoordinate.Seconds +
                   Symbol.Seconds;
        }

        /// <summary>
        /// Plain row with the label in Text and the value in Text2, styled with the current plain
        /// style.
        /// </summary>
        private void AddTextRow(String name, String val)
        {
            var item = new TouchTextViewerItem(name) { RowType = _rowStyle, SelectedRowType = _rowStyle, Text2 = val};
            _listGPSInfo.Add(item);
        }

        /// <summary>
        /// Row with an icon column; imageIndex selects from _gpsImageResx once the list is handed
        /// to the viewer.
        /// </summary>
        private void AddTextRow(String name, String val, int imageIndex)
        {
            var itemImage = new TouchTextViewerItemWithImage(name) { RowType = _rowStyleWithImage, SelectedRowType = _rowStyleWithImage, Text2 = val, ImageIndex = imageIndex };
            _listGPSInfo.Add(itemImage);
        }

        /// <summary>
        /// Header and footer rows carry their text in Text and use error styles rather than the GPS
        /// state styles.
        /// </summary>
        private void AddHeaderFooterRow(string val)
        {
            _listGPSInfo.Add(new TouchTextViewerItem(val) { RowType = TouchTextViewerRowTypes.ErrorSmall, SelectedRowType = TouchTextViewerRowTypes.ErrorMedium });
        }

        private void UpdateHeaderFooterRow(Int32 rowIndex, String val)
        {
            // Ignores every index other than the first and the last row, so only the header and
            // footer can be changed this way.
            if (rowIndex != 0 && rowIndex != (_listGPSInfo.Count - 1))
                return;
            _listGPSInfo[rowIndex].Text = val;
        }

        private void UpdateTextRow(Int32 rowIndex, String val)
        {
            _listGPSInfo[rowIndex].Text2 = val;
        }

        private void UpdateTextRow(Int32 rowIndex, String val, int imageIndex)
		{
			_listGPSInfo[rowIndex].Text2 = val;
		    // Plain rows keep their text update but have no image to change.
		    var itemImage = _listGPSInfo[rowIndex] as TouchTextViewerItemWithImage;
		    if (itemImage != null)
		    {
		        itemImage.ImageIndex = imageIndex;
		    }
		}

		/// <summary>
        /// Displays the GPS information
        /// </summary>
        [CrossThreadMethod]
        private void DisplayGPSInfo()
        {
            // Does nothing until a view is assigned; CreateItemLists would otherwise fail on
            // _gpsView.
            if (_gpsView != null)
            {
                CreateItemLists();
                UpdateItemLists();
                if (_listGPSInfo != null)
                {
                    // The image list is set before the item list so the viewer has the icons when
                    // it receives rows that refer to them.
                    TouchTextViewerCtrl.ImageResxList = new List<string>(_gpsImageResx);
                    TouchTextViewerCtrl.ItemList = _listGPSInfo;
                }
                    
            }
        }

        /// <summary>
        /// Updates the GPS info.
        /// </summary>
        [CrossThreadMethod]
        private void UpdateGPSInfo()
        {
            // Relies on the viewer still holding the same list, since rows are changed in place
            // and not reassigned.
            UpdateItemLists();
            TouchTextViewerCtrl.ReloadData();
        }

        #endregion

        #region Events
        #region General
        protected override void DialogBaseControlKeyDown(object sender, KeyEventArgs e)
        {
            Boolean isHandled;
            lock (_lockObj)
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        isHandled = true;
                        OnEscapeKeyPressed();
                        break;
                    default:
                        isHandled = false;
                        break;
                }
            }
            if(isHandled)
            {
                e.Handled = true;
                return;
            }
            // Any key other than Escape goes on to the text viewer, for example for scrolling.
            TouchTextViewerCtrl.TouchTextViewerKeyDown(sender, e);
        }

        internal override void OnActivation()
        {
            // Order matters: the viewer is attached before the list is shown, the monitor starts
            // before the first read, and handlers are added after the first build.
            base.OnActivation();
            Title = ResourceManager.Instance.GetString("GPSInfo");
            
            TouchTextViewerCtrl.Parent = this;
            TouchTextViewerCtrl.UpdateItemStyleFont(FontFactoryController.Instance.FontFamilyName);
            AddControl(TouchTextViewerCtrl);
            TouchTextViewerCtrl.OnActivation();
            GpsView.StartGPSInfoMonitor();
            DisplayGPSInfo();
            GpsView.GPSInfoUpdatedEvent += GpsViewGPSInfoUpdatedEvent;
            GpsView.GPSInfoResettedEvent += GpsViewGPSInfoResettedEvent;
        }

        void GpsViewGPSInfoResettedEvent(object sender, OneParamEventArg<IGPSInfo> e)
        {
            // A reset replaces the whole list, so row styles and icons start again from
            // CreateItemLists.
            DisplayGPSInfo();
        }

        void GpsViewGPSInfoUpdatedEvent(object sender, EventArgs e)
        {
            // A plain update only rewrites values in the existing rows.
            UpdateGPSInfo();
        }

        internal void SyncSystemTimeWithGPS()
        {
            // The box is preset as a failure message and shown only on the two failure branches;
            // success uses a separate message.
            var msgBox = DialogMngr.MsgBox;
            msgBox.Title = "System Time Sync with GPS Failed";
            msgBox.Buttons = new[] { "Dismiss" };
            msgBox.AutoCloseDelay = 5;
            msgBox.DefaultButton = 0;
            // Only NotConnected is rejected here; any other connection state falls through to the
            // fix check.
            if (_gpsView.GPSState == GuiGPSState.NotConnected)
            {
                msgBox.Text = "GPS is not connected.";
                msgBox.ShowDialog(this);
            }
            else
            {
                if (_gpsView.DataState == DataState.Current)
                {
                    // Uses the current fix's UTC, which the DataState.Current check guarantees is
                    // available.
                    SystemFactory.GetInstance().SystemServices.SystemTime.SetDataTime(_gpsView.CurrentInfo.UTC);
                    DialogMessageHandler.Instance().ShowMessage("System time successfully synchronized to GPS time.");
                    // Refreshes the rows so the system time row shows the new clock.
                    UpdateGPSInfo();
                }
                else
                {
                    msgBox.Text = "No Fix currently available";
                    msgBox.ShowDialog(this);
                }
            }

        }

        internal override void OnDeactivation()
        {
            // Handlers are removed before the monitor stops, in reverse order of OnActivation.
            GpsView.GPSInfoUpdatedEvent -= GpsViewGPSInfoUpdatedEvent;
            GpsView.GPSInfoResettedEvent -= GpsViewGPSInfoResettedEvent;
            GpsView.StopGPSInfoMonitor();
            TouchTextViewerCtrl.OnDeactivation();
            // Runs after the events are removed; the view reference itself is kept.
            UnBindView();
            RemoveControl(TouchTextViewerCtrl);
            base.OnDeactivation();
        }
        #endregion
        #region Data Binding
        /// <summary>
        /// Binds the view.
        /// </summary>
        public void BindView()
        {
        }

        /// <summary>
        /// Unbinds the view.
        /// </summary>
        public void UnBindView()
        {
        }
        #endregion
        #endregion
    }
}
