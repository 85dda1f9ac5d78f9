/*
 * Builds and hands out calibration objects for one measurement channel through a Funq container
 * tied to that channel's name. At construction it finds or creates the channel's object store in
 * the global repository. It then registers port, port-list, port-collection and calibration
 * factories for SOLT and SSLT on coaxial and waveguide lines, keyed by method plus line type, and
 * one user thru port. Callers get calibrations through GetCal, SetCurrentCal or GetCurrentCal,
 * which set the sub-type, port, response type and flags and then call CommitChanges. CalAccess
 * must be set before any calibration is resolved, because each calibration factory reads RFCalCore
 * from it.
 */
using ZENDARO.Configurable;
using ZENDARO.VnaApp.CalKits;
using ZENDARO.VnaApp.Calibrations.Core;
using ZENDARO.ObjectContainer;
using static ZENDARO.Core.MTEnum;
using CalEnum = ZENDARO.VnaApp.VnaEnum;
using Funq;

namespace ZENDARO.VnaApp.RFCalibration.Factory
{
    internal class CalModuleCreator : ICalModuleCreator
    {
        private const CalEnum.CalMethod DefaultCalMethod = CalEnum.CalMethod.SOLT;
        private const CalEnum.LineType DefaultLineType = CalEnum.LineType.Coaxial;
        private const PortNumberEnum DefaultCalPort = PortNumberEnum.Port1;
        private const CalConst.CalTypeSubEnum DefaultSubCalType = CalConst.CalTypeSubEnum.Reflection;
        /// <summary>
        /// Port handed to the user thru port registered under "UserThru".
        /// </summary>
        private const PortNumberEnum DefaultThruPort = PortNumberEnum.Port3;
        private const CalEnum.CalMeasurementType DefaultResponseType = CalEnum.CalMeasurementType.UncorrectedWithLive;
        /// <summary>
        /// Container obtained in GetContainer; all registrations and resolutions in this class go
        /// through it, and the lambdas' c parameter is this container.
        /// </summary>
        private Container _container;
        /// <summary>
        /// Key of the calibration held in _currentObject; SetCurrentCal compares against it to
        /// decide whether a new object is needed.
        /// </summary>
        private string _currentType;

        private readonly string _appName;
        private readonly string _channelAppName;
        private IRFCalBase _currentObject;

        /// <summary>
        /// Create a cal module
        /// </summary>
        /// <param name="appName">Cal controller application name under global accessor</param>
        /// <param name="channelNum">Cal controller channel number</param>
        internal CalModuleCreator(string appName, ChannelEnum channelNum)
        {
            // Channel-scoped key is appName followed by the channel enum's string form; it must be
            // set before RegistrateDependencies, which uses it in GetContainer.
            _channelAppName = appName + channelNum;
            _appName = appName;
            RegistrateDependencies();
        }

        #region Public Properties
        internal ICalAccess CalAccess { get; set; }
        /// <summary>
        /// Not cached: every access calls CalAccess.GetCurrentCal(), so a null CalAccess throws
        /// here.
        /// </summary>
        internal IRfCalCore RFCalCore => CalAccess.GetCurrentCal();

        #endregion

        #region Interface ICalModuleCreator Implementation
        public ICalPortCollection GetCalPortCollection(CalEnum.CalMethod calMethod, CalEnum.LineType lineType)
        {
            // The key must match the one used at registration, e.g. SOLT with Coaxial gives
            // "SOLTCoaxial". Only SOLT and SSLT with Coax or Waveguide are
            // registered.
            return _container.ResolveNamed<IICalPortCollection, CalEnum.LineType>(calMethod + lineType.ToString(), lineType);
        }

        public void SetCurrentCal(CalEnum.CalMethod calMethod, CalEnum.LineType lineType, PortNumberEnum calPort,
                                        CalConst.CalTypeSubEnum subCalType, CalEnum.CalMeasurementType responseType,
                                        bool isScalar, bool isThruUpdate)
        {
            var id = ConfigCalIdString(calMethod, lineType);
            // A new object is resolved only when the method/line-type pair changes; otherwise the
            // existing object is reused and only its settings are overwritten.
            if (id != _currentType)
            {
                _currentType = id;

                _currentObject = _container.ResolveNamed<IRFCalBase, CalEnum.LineType>(_currentType, lineType);
            }

            // The settings are applied whether or not the object was just resolved, and
            // CommitChanges runs only after all five are assigned.
            _currentObject.SubCalType = subCalType;
            _currentObject.CalPort = calPort;
            _currentObject.ResponseType = responseType;
            _currentObject.IsScalar = isScalar;
            _currentObject.IsThruUpdate = isThruUpdate;
            _currentObject.CommitChanges();
    }

        /// <summary>
        /// Resolves a calibration for the given settings without touching _currentObject or
        /// _currentType, so what GetCurrentCal returns is unaffected.
        /// </summary>
        public IRFCalBase GetCal(CalEnum.CalMethod calMethod, CalEnum.LineType lineType, PortNumberEnum calPort, CalConst.CalTypeSubEnum subCalType, CalEnum.CalMeasurementType responseType, bool isScalar, bool isThruUpdate)
        {
            var id = ConfigCalIdString(calMethod, lineType);
            var curRf = _container.ResolveNamed<IRFCalBase, CalEnum.LineType>(id, lineType);
            curRf.SubCalType = subCalType;
            curRf.CalPort = calPort;
            curRf.ResponseType = responseType;
            curRf.IsScalar = isScalar;
            curRf.IsThruUpdate = isThruUpdate;
            curRf.CommitChanges();
            return curRf;
        }

        public IRFCalBase GetCurrentCal()
        {
            // On first use with no prior SetCurrentCal, falls back to SOLT coax, port 1
            // reflection, uncorrected with live, vector, no thru update.
            if (_currentObject != null) return _currentObject;

            // Storing the key here means a later SetCurrentCal with SOLT and Coaxial reuses this
            // object instead of resolving again.
            _currentType = ConfigCalIdString(DefaultCalMethod, DefaultLineType);
            _currentObject = _container.ResolveNamed<IRFCalBase, CalEnum.LineType>(_currentType, DefaultLineType);
            _currentObject.SubCalType = CalConst.CalTypeSubEnum.Reflection;
            _currentObject.CalPort = PortNumberEnum.Port1;
            _currentObject.ResponseType = CalEnum.CalMeasurementType.UncorrectedWithLive;
            _currentObject.IsScalar = false;
            _currentObject.IsThruUpdate = false;
            _currentObject.CommitChanges();
            return _currentObject;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Looks up the channel's IAppObjectStore in the singleton repository by _channelAppName,
        /// registers a factory for it when none is found, and takes its NamedStore as _container.
        /// </summary>
        private void GetContainer()
        {
            var store = ObjectRepository.Instance();
            var channelCtrl = store.TryResolveNamed<IAppObjectStore>(_channelAppName);  
            if (channelCtrl == null)
            {
                store.Register<IAppObjectStore>(_channelAppName, c => new AppObjectStore());
            }

            // Resolved again after a possible registration, so the new and the existing case both
            // end by reading the store from the repository.
            channelCtrl = store.ResolveNamed<IAppObjectStore>(_channelAppName);
            _container = channelCtrl.NamedStore;
        }

        private void RegistrateDependencies()
        {
            GetContainer();

            // The thru port that every port-collection factory below resolves by the name
            // "UserThru", fixed to DefaultThruPort and built from the calibration kits for
            // _appName.
            _container.Register<IICalPort<IThruRecipModel>>("UserThru", c => new ThruRecipCalPort(CalKitFactory.GetCalKits(_appName), DefaultThruPort));

            // Register SOLX Coax Calibration and Cal Port Collection
            var solxCoaxString = CalEnum.CalMethod.SOLT + CalEnum.LineType.Coaxial.ToString();
            // The same key names both the port collection and the calibration; they are registered
            // under different service types, so they don't collide.
            RegisterSOLXCalPorts(CalEnum.LineType.Coaxial);
            // The factory runs at resolve time, so RFCalCore is read then and not at registration;
            // v is the line type passed to ResolveNamed and is forwarded to the port collection.
            _container.Register<IRFCalBase, CalEnum.LineType>(solxCoaxString, (c, v) => { return new RFCal(RFCalCore, c.ResolveNamed<IICalPortCollection, CalEnum.LineType>(solxCoaxString, v)); });

            // Register SOLX Waveguide Calibration and Cal Port Collection
            var solxWaveguideString = CalEnum.CalMethod.SOLT + CalEnum.LineType.Waveguide.ToString();
            RegisterSOLXCalPorts(CalEnum.LineType.Waveguide);
            _container.Register<IRFCalBase, CalEnum.LineType>(solxWaveguideString, (c, v) => { return new RFCal(RFCalCore, c.ResolveNamed<IICalPortCollection, CalEnum.LineType>(solxWaveguideString, v)); });

            // Register SSLT Waveguide Calibration and Cal Port Collection
            var ssltWaveguideString = CalEnum.CalMethod.SSLT + CalEnum.LineType.Waveguide.ToString();
            RegisterSSLTCalPorts(CalEnum.LineType.Waveguide);
            _container.Register<IRFCalBase, CalEnum.LineType>(ssltWaveguideString, (c, v) => { return new RFCal(RFCalCore, c.ResolveNamed<IICalPortCollection, CalEnum.LineType>(ssltWaveguideString, v)); });

            // Register SSLT Coax Calibration and Cal Port Collection
            var ssltCoaxString = CalEnum.CalMethod.SSLT + CalEnum.LineType.Coaxial.ToString();
            RegisterSSLTCalPorts(CalEnum.LineType.Coaxial);
            _container.Register<IRFCalBase, CalEnum.LineType>(ssltCoaxString, (c, v) => { return new RFCal(RFCalCore, c.ResolveNamed<IICalPortCollection, CalEnum.LineType>(ssltCoaxString, v)); });
        }

        /// <summary>
        /// Registers, for one line type, two SSLT port factories keyed with Port1 and Port2
        /// suffixes, a list factory combining them, and a collection factory wrapping the list with
        /// the user thru port. The connector type uses the lineType captured at registration, while
        /// the connector sex uses the line type v given at resolution.
        /// </summary>
        private void RegisterSSLTCalPorts(CalEnum.LineType lineType)
        {
            var tempIdString = CalEnum.CalMethod.SSLT + lineType.ToString();

            // Key is e.g. "SSLTWaveguidePort1"; s is the port number supplied when resolving.
            _container.Register<IICalPort<ICalKit>, CalEnum.LineType, PortNumberEnum>(
                tempIdString + PortNumberEnum.Port1,
                (c, v, s) =>
                    new SsltCalPort(CalKitFactory.GetCalKits(_appName), v, s, GetDefaultConnectorType(CalEnum.CalMethod.SSLT, lineType),
                                    GetDefaultConnectorSex(v)));
            _container.Register<IICalPort<ICalKit>, CalEnum.LineType, PortNumberEnum>(
                tempIdString + PortNumberEnum.Port2,
                (c, v, s) =>
                    new SsltCalPort(CalKitFactory.GetCalKits(_appName), v, s, GetDefaultConnectorType(CalEnum.CalMethod.SSLT, lineType),
                                    GetDefaultConnectorSex(v)));
            // The list always holds the port-1 entry first and the port-2 entry second, each
            // resolved with its own port number.
            _container.Register<System.Collections.Generic.IList<IICalPort<ICalKit>>, CalEnum.LineType>(
                tempIdString, (c, v) => new System.Collections.Generic.List<IICalPort<ICalKit>>
                                                        { 
                                                            c.ResolveNamed<IICalPort<ICalKit>, CalEnum.LineType, PortNumberEnum>(tempIdString + PortNumberEnum.Port1, v, PortNumberEnum.Port1), 
                                                            c.ResolveNamed<IICalPort<ICalKit>, CalEnum.LineType, PortNumberEnum>(tempIdString + PortNumberEnum.Port2, v ,PortNumberEnum.Port2)
                                                        });
            _container.Register<IICalPortCollection, CalEnum.LineType>(tempIdString,
                                                                        (c, v) =>
                                                                        new SsltCalPortCollection(
                                                                            c.ResolveNamed<System.Collections.Generic.IList<IICalPort<ICalKit>>, CalEnum.LineType>(tempIdString, v),
                                                                            c.ResolveNamed<IICalPort<IThruRecipModel>>("UserThru")));
        }

        /// <summary>
        /// Same structure as the SSLT registration but built from SolxCalPort and
        /// SolxCalPortCollection, and here both connector type and sex use the resolve-time line
        /// type v.
        /// </summary>
        private void RegisterSOLXCalPorts(CalEnum.LineType lineType)
        {
            var tempIdString = CalEnum.CalMethod.SOLT + lineType.ToString();
            _container.Register<IICalPort<ICalKit>, CalEnum.LineType, PortNumberEnum>(
                tempIdString + PortNumberEnum.Port1,
                (c, v, s) =>
                    new SolxCalPort(CalKitFactory.GetCalKits(_appName), v, s, GetDefaultConnectorType(CalEnum.CalMethod.SOLT, v), GetDefaultConnectorSex(v)));
            _container.Register<IICalPort<ICalKit>, CalEnum.LineType, PortNumberEnum>(
                tempIdString + PortNumberEnum.Port2,
                (c, v, s) =>
                    new SolxCalPort(CalKitFactory.GetCalKits(_appName), v, s, GetDefaultConnectorType(CalEnum.CalMethod.SOLT, v), GetDefaultConnectorSex(v)));
            _container.Register<System.Collections.Generic.IList<IICalPort<ICalKit>>, CalEnum.LineType>(
                tempIdString, (c, v) => new System.Collections.Generic.List<IICalPort<ICalKit>>
                                                        { 
                                                            c.ResolveNamed<IICalPort<ICalKit>, CalEnum.LineType, PortNumberEnum>(tempIdString + PortNumberEnum.Port1, v, PortNumberEnum.Port1), 
                                                            c.ResolveNamed<IICalPort<ICalKit>, CalEnum.LineType, PortNumberEnum>(tempIdString + PortNumberEnum.Port2, v ,PortNumberEnum.Port2)
                                                        });
            _container.Register<IICalPortCollection, CalEnum.LineType>(tempIdString,
                                (c, v) =>
                                new SolxCalPortCollection(c.ResolveNamed<System.Collections.Generic.IList<IICalPort<ICalKit>>, CalEnum.LineType>(tempIdString, v),
                                c.ResolveNamed<IICalPort<IThruRecipModel>>("UserThru")));
        }

        /// <summary>
        /// Picks the starting connector for a new port. Coaxial SSLT gets a user-defined coax
        /// connector. Other coaxial methods depend on the system's top frequency: 26.5e9 gives
        /// KConn_M, 18e9 gives NConn_F, and exactly 20e9 falls on the K side. Waveguide gives WG11
        /// for SSLT and a user-defined waveguide connector otherwise.
        /// </summary>
        private CalKitConst.ConnectorId GetDefaultConnectorType(CalEnum.CalMethod calMethod, CalEnum.LineType lineType)
        {
            if (lineType == CalEnum.LineType.Coaxial)
            {
                switch (calMethod)
                {
                    case CalEnum.CalMethod.SSLT:
                        return CalKitConst.ConnectorId.CoaxSsltUserDefined1;
                    default:
                        return (SystemConfigurable.MaxSystemFreq >= 20.0E9)
                                    ? CalKitConst.ConnectorId.KConn_M
                                    : CalKitConst.ConnectorId.NConn_F;
                }
            }

            switch (calMethod)
            {
                case CalEnum.CalMethod.SSLT:
                    return CalKitConst.ConnectorId.WG11;
                default:
                    return CalKitConst.ConnectorId.WaveguideSolxUserDefined1;
            }
        }

        /// <summary>
        /// Uses the same 20e9 threshold as the coaxial connector choice, so male pairs with the K
        /// connector and female with N; waveguide lines get None.
        /// </summary>
        private CalEnum.ConnectorSex GetDefaultConnectorSex(CalEnum.LineType lineType)
        {
            if (lineType == CalEnum.LineType.Coaxial)
                return (SystemConfigurable.MaxSystemFreq >= 20.0e9) ? CalEnum.ConnectorSex.Male : CalEnum.ConnectorSex.Female;
            return CalEnum.ConnectorSex.None;
        }

        /// <summary>
        /// Enum plus string concatenates the enum's name, so SSLT with Waveguide yields
        /// "SSLTWaveguide", the same form the registrations use.
        /// </summary>
        private string ConfigCalIdString(CalEnum.CalMethod calMethod, CalEnum.LineType lineType)
        {
            return calMethod + lineType.ToString();
        }

        #endregion
    }
}
