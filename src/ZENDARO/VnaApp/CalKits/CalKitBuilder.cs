using System.Linq;
using System.Collections.Generic;
using ZENDARO.ObjectContainer;
using ZENDARO.VnaApp;

namespace ZENDARO.VnaApp.CalKits
{
    /// <summary>
    /// Singleton that registers every calibration kit in the application's named Funq container.
    /// Kits are keyed by a string made of the calibration method, the line type and the connector
    /// id. Each kit is built lazily by a factory that takes the ConnectorId as its argument.
    /// </summary>
    internal class CalKitBuilder : ICalKitBuilder
    {
        private static CalKitBuilder _instance;

        private Funq.Container _container;

        #region Const of the container
        /// <summary>
        /// The OpenModels. Format as (Key, Value) - (ConnectorId, OpenModel)
        /// </summary>
        internal static IDictionary<CalKitConst.ConnectorId, IOpenModel> OpenFemaleModels { get; private set; }
        /// <summary>
        /// The OpenModels. Format as (Key, Value) - (ConnectorId, OpenModel)
        /// </summary>
        internal static IDictionary<CalKitConst.ConnectorId, IOpenModel> OpenMaleModels { get; private set; }
        /// <summary>
        /// The ShortModels. Format as (Key, Value) - (ConnectorId, ShortModel)
        /// </summary>
        internal static IDictionary<CalKitConst.ConnectorId, IShortModel> ShortFemaleModels { get; private set; }
        /// <summary>
        /// The ShortModels. Format as (Key, Value) - (ConnectorId, ShortModel)
        /// </summary>
        internal static IDictionary<CalKitConst.ConnectorId, IShortModel> ShortMaleModels { get; private set; }
        /// <summary>
        /// The ThruModels. Format as (Key, Value) - (ConnectorId, ThruModel)
        /// </summary>
        internal static IDictionary<CalKitConst.ConnectorId, IThruRecipModel> ThruModels { get; private set; }
        /// <summary>
        /// The ShortModels. Format as (Key, Value) - (ConnectorId, ShortModel)
        /// </summary>
        internal static IDictionary<CalKitConst.ConnectorId, IShortModel> Short1Models { get; private set; }
        /// <summary>
        /// The ShortModels. Format as (Key, Value) - (ConnectorId, ShortModel)
        /// </summary>
        internal static IDictionary<CalKitConst.ConnectorId, IShortModel> Short2Models { get; private set; }
        /// <summary>
        /// The WaveGuideModels. Format as (Key, Value) - (ConnectorId, IWaveGuideParams)
        /// </summary>
        internal static IDictionary<CalKitConst.ConnectorId, IWaveGuideParams> WaveGuideModels { get; private set; }
        #endregion

        #region Model connector Ids combination
        /// <summary>
        /// The Connector set combination list of the coaxial SOLX kit male port.
        /// </summary>
        public static List<CalKitConst.ConnectorId> SolxCoaxMaleConnectorIds = new List<CalKitConst.ConnectorId>
        {
            
            CalKitConst.ConnectorId.KConn_M,
            CalKitConst.ConnectorId.NConn_M,
            CalKitConst.ConnectorId.NConn_M_1,
            CalKitConst.ConnectorId.NConn_M_8,
            CalKitConst.ConnectorId.NConn_M_18,
            CalKitConst.ConnectorId.NConn_M_T8,
            CalKitConst.ConnectorId.NConn_M_T18,
            CalKitConst.ConnectorId.KConn_M_T20,
            CalKitConst.ConnectorId.KConn_M_T40,
            CalKitConst.ConnectorId.SMA_M,
            CalKitConst.ConnectorId.TNC_M,
            CalKitConst.ConnectorId.SevenSixteen_M,
            CalKitConst.ConnectorId.SevenSixteen_M_767,

        };
        /// <summary>
        /// The Connector set combination list of the coaxial SOLT kit male port.
        /// </summary>
        public static List<CalKitConst.ConnectorId> SoltCoaxMaleConnectorIds = new List<CalKitConst.ConnectorId>
        {
            
           
            CalKitConst.ConnectorId.NConn_M_T8,
            CalKitConst.ConnectorId.NConn_M_T18,
            CalKitConst.ConnectorId.KConn_M_T20,
            CalKitConst.ConnectorId.KConn_M_T40,
           
        };

        /// <summary>
        /// The port connector set combination list of the coaxial SOLX kit female port.
        /// </summary>
        public static List<CalKitConst.ConnectorId> SolxCoaxFemaleConnectorIds = new List<CalKitConst.ConnectorId>
        {
            
            CalKitConst.ConnectorId.KConn_F,
            CalKitConst.ConnectorId.NConn_F,
            CalKitConst.ConnectorId.NConn_F_1,
            CalKitConst.ConnectorId.NConn_F_8,
            CalKitConst.ConnectorId.NConn_F_18,
            CalKitConst.ConnectorId.NConn_F_T8,
            CalKitConst.ConnectorId.NConn_F_T18,
            CalKitConst.ConnectorId.KConn_F_T20,
            CalKitConst.ConnectorId.KConn_F_T40,
            CalKitConst.ConnectorId.SMA_F,
            CalKitConst.ConnectorId.TNC_F,
            CalKitConst.ConnectorId.SevenSixteen_F,
            CalKitConst.ConnectorId.SevenSixteen_F_768,
     
        };
        /// <summary>
        /// The port connector set combination list of the coaxial SOLT kit female port.
        /// </summary>
        public static List<CalKitConst.ConnectorId> SoltCoaxFemaleConnectorIds = new List<CalKitConst.ConnectorId>
        {
          
            CalKitConst.ConnectorId.NConn_F_T8,
            CalKitConst.ConnectorId.NConn_F_T18,
            CalKitConst.ConnectorId.KConn_F_T20,
            CalKitConst.ConnectorId.KConn_F_T40,
        };

        /// <summary>
        /// The port connector set combination list of the WAVEGUIDE Kit.(SOLX).
        /// </summary>
        public static List<CalKitConst.ConnectorId> WaveguideIds = new List<CalKitConst.ConnectorId>
        {
            CalKitConst.ConnectorId.WG11,
            CalKitConst.ConnectorId.WG12,
            CalKitConst.ConnectorId.WG13,
            CalKitConst.ConnectorId.WG14,
            CalKitConst.ConnectorId.WG15,
            CalKitConst.ConnectorId.WG16,
            CalKitConst.ConnectorId.WG17,
            CalKitConst.ConnectorId.WG18,
            CalKitConst.ConnectorId.WG20,
            CalKitConst.ConnectorId.WG22
        };
        #endregion

        /// <summary>
        /// Prevents direct instantiation; use Instance() instead.
        /// </summary>
        protected CalKitBuilder()
        {
            // The dictionaries are created before RegistrateDependencies runs because the
            // factories capture these exact instances through their parameters. If a property were
            // later given a new dictionary, the registered factories would keep reading the old
            // one.
            OpenFemaleModels = new Dictionary<CalKitConst.ConnectorId, IOpenModel>();
            OpenMaleModels = new Dictionary<CalKitConst.ConnectorId, IOpenModel>();
            ShortFemaleModels = new Dictionary<CalKitConst.ConnectorId, IShortModel>();
            ShortMaleModels = new Dictionary<CalKitConst.ConnectorId, IShortModel>();
            ThruModels = new Dictionary<CalKitConst.ConnectorId, IThruRecipModel>();
            Short1Models = new Dictionary<CalKitConst.ConnectorId, IShortModel>();
            Short2Models = new Dictionary<CalKitConst.ConnectorId, IShortModel>();
            WaveGuideModels = new Dictionary<CalKitConst.ConnectorId, IWaveGuideParams>();
           
            ///Parse the data file and store the data in to the objects.
            var parser = new CalKitParser();
            // The parser runs on construction, so the first call to Instance() pays for the whole
            // file read and registration.
            parser.ReadFileAndBuildCollection();
            

            // This must run after the dictionaries exist and before CalKitAccess is built, because
            // CalKitAccess is handed the container that this call fills in.
            RegistrateDependencies();
            CalKitAccess = new CalKitAccess {CalKitContainer = _container};

        }

        /// <summary>
        /// Gets the object IOC container to get the desired cal kit.
        /// </summary>
        public ICalKitAccess GetAccess()
        {
            // This returns the access object over the container of the last app name set.
            return CalKitAccess;
        }
        private ICalKitAccess CalKitAccess { get; set; }

        /// <summary>
        /// Plugs in the name of the application to the container.
        /// </summary>
        public ICalKitBuilder WithAppName(string appName)
        {
            // Returns this so the call can be chained after Instance(). Instance() registered the
            // kits before any name was set, so a new name registers them again in that
            // application's container and gives a new access object over it.
            if (AppName != appName)
            {
                AppName = appName;
                RegistrateDependencies();
                CalKitAccess = new CalKitAccess {CalKitContainer = _container};
            }
            return this;
        }
        private string AppName { get; set; }

        /// <summary>
        /// Gets the single instance of the builder, creating it on first use.
        /// </summary>
        public static ICalKitBuilder Instance()
        {
             // Lazily creates the single builder. Every later call returns the same object, and
             // the constructor never runs again.
             return _instance ?? (_instance = new CalKitBuilder());
        }

        /// <summary>
        /// Gets the named container of the application, registering its store if needed.
        /// </summary>
        private void GetContainer()
        {
            // The store is registered only when no store exists under AppName, so repeated calls
            // reuse one store instead of registering it again.
            var repository = ObjectRepository.Instance();
            var store = repository.TryResolveNamed<IAppObjectStore>(AppName);
            if (store == null)
            {
                repository.Register<IAppObjectStore>(AppName, c => new AppObjectStore());
            }

            // The store is resolved again after the conditional registration, so store is non-null
            // whichever branch ran.
            store = repository.ResolveNamed<IAppObjectStore>(AppName);
            _container = store.NamedStore;
        }

        /// <summary>
        /// Registrate the dependencies into the container.
        /// </summary>
        private void RegistrateDependencies()
        {
            GetContainer();
            
            // ILoadModel has no connector argument. Every method's model dictionary resolves this
            // same registration for its LOAD entry.
            _container.Register<ILoadModel>(c => new LoadModel());

            // Register the female and male assembly dependencies.
            var commentString = VnaEnum.CalMethod.SOLT.ToString()+VnaEnum.LineType.Coaxial.ToString();
            string tempString;
            foreach (var id in SolxCoaxMaleConnectorIds)
            {
                tempString = commentString + id;
                // Ids that are also in the SOLT list are registered with a THRU entry, but still
                // under the SOLX key prefix. All other ids get only open, short and load.
                if (SoltCoaxMaleConnectorIds.Contains(id))
                {
                    ResigtrateSoltCoaxKit(tempString, VnaEnum.ConnectorSex.Male, OpenMaleModels, ShortMaleModels,
                               ThruModels);
                }
                else
                {
                    // Male SOLX kits read their open and short models from the male dictionaries,
                    // keyed by the same connector id.
                    ResigtrateSolxCoaxKit(tempString, VnaEnum.ConnectorSex.Male, OpenMaleModels, ShortMaleModels);
                }
            }
            foreach (var id in SolxCoaxFemaleConnectorIds)
            {
                tempString = commentString + id;
                if (SoltCoaxFemaleConnectorIds.Contains(id))
                {
                    ResigtrateSoltCoaxKit(tempString, VnaEnum.ConnectorSex.Female, OpenFemaleModels, ShortFemaleModels,
                                   ThruModels);
                }
                else
                {
                    // Female SOLX kits read from the female dictionaries.
                    ResigtrateSolxCoaxKit(tempString, VnaEnum.ConnectorSex.Female, OpenFemaleModels, ShortFemaleModels);
                }
            }
            ///registar the user define connector 8-26-2009
            foreach(var id in CalKitConst.CoaxSolxUserDefineConnectorIds)
            {
                tempString = commentString + id;
                // User-defined coax connectors always use the female open and short dictionaries
                // and carry sex NONE.
                ResigtrateSoltCoaxKit(tempString, VnaEnum.ConnectorSex.None, OpenFemaleModels, ShortFemaleModels,
                                      ThruModels);

            }

            ///register the ssltcoaxuser
            
                var commentString1 = VnaEnum.CalMethod.SSLT.ToString() + VnaEnum.LineType.Coaxial.ToString();
                // SSLT coax keys use the prefix "SSLTCoaxial" followed by the connector id. Their
                // kits hold two shorts and a load, with no open.
                foreach (var id in CalKitConst.CoaxSsltUserDefineConnectorIds)
                {
                    tempString = commentString1 + id;
                
                         ResigtrateSsltCoaxKit(tempString, Short1Models, Short2Models);
                }

                // This prefix is shared by the built-in and the user-defined waveguide ids in the
                // next two loops. An id present in both would be registered twice under the same
                // key.
                var comment = VnaEnum.CalMethod.SSLT.ToString() + VnaEnum.LineType.Waveguide.ToString();
                #region Ssltwaveguide
            foreach(var id in WaveguideIds)
            {
               
                    tempString = comment + id;
                    ResigtrateSsltWaveguideKit(tempString, Short1Models, Short2Models,
                                        WaveGuideModels);
                

            }
            ///registeration of user define WaveguideSsltUserDefineConnectorIds

            foreach(var id in CalKitConst.WaveguideSsltUserDefineConnectorIds)
            {
                tempString = comment + id;
                ResigtrateSsltWaveguideKit(tempString,Short1Models,Short2Models,WaveGuideModels);
            }

                #endregion
                #region Solxwaveguidekit
            // Adding the enum to a string converts it to its name, so this prefix is
            // "SOLTWaveguide", the same form as the other keys.
            var method = VnaEnum.CalMethod.SOLT + VnaEnum.LineType.Waveguide.ToString();

            foreach (var id in CalKitConst.WaveguideSolxUserDefineConnectorIds)
            {
                tempString = method + id;
                // Only user-defined waveguide ids get a SOLX kit. The built-in WaveguideIds are
                // registered for SSLT only.
                ResigtrateSolxWaveguideKit(tempString, VnaEnum.ConnectorSex.None, OpenFemaleModels, ShortFemaleModels,
                                       WaveGuideModels);
            }
            #endregion

            ///Registrate the thru recipriocal model
                _container.Register<IThruRecipModel>("UserThru", c => new ThruRecipModel());

        }

        /// <summary>
        /// Registrate the solx method model.
        /// </summary>
        private void ResigtrateSolx(string idString, IDictionary<CalKitConst.ConnectorId, IOpenModel> openModels, IDictionary<CalKitConst.ConnectorId, IShortModel> shortModels)
        {
            // The factory's argument v is the connector id. openModels[v] and shortModels[v] are
            // looked up only when the kit is resolved, so a missing id throws KeyNotFoundException
            // at resolve time, not at registration.
            _container.Register<IDictionary<CalKitConst.ModelType, ICalModel>, CalKitConst.ConnectorId>(idString, (c, v) =>
                                           {
                                               return new Dictionary<CalKitConst.ModelType, ICalModel>
                                                          {
                                                       {CalKitConst.ModelType.OPEN, openModels[v]},
                                                       {CalKitConst.ModelType.SHORT, shortModels[v]},
                                                       {CalKitConst.ModelType.LOAD, _container.Resolve<ILoadModel>()}
                                                   };
                                           });
        }

        /// <summary>
        /// Registrate the solt method model.
        /// </summary>
        private void ResigtrateSolt(string idString, IDictionary<CalKitConst.ConnectorId, IOpenModel> openModels,
                                    IDictionary<CalKitConst.ConnectorId, IShortModel> shortModels,
                                    IDictionary<CalKitConst.ConnectorId, IThruRecipModel> thruModels)
        {
            // This is the same as the SOLX map plus a THRU entry from thruModels[v]. All three
            // dictionaries must contain the resolved id.
            _container.Register<IDictionary<CalKitConst.ModelType, ICalModel>, CalKitConst.ConnectorId>(idString, (c, v) =>
                                           {
                                               return new Dictionary<CalKitConst.ModelType, ICalModel>
                                                          {
                                                       {CalKitConst.ModelType.OPEN, openModels[v]},
                                                       {CalKitConst.ModelType.SHORT, shortModels[v]},
                                                       {CalKitConst.ModelType.LOAD, _container.Resolve<ILoadModel>()},
                                                       {CalKitConst.ModelType.THRU, thruModels[v]}
                                                      };
                                           });
        }

        /// <summary>
        /// Resigtrate the sslt method model.
        /// </summary>
        private void ResigtrateSslt(string idString, IDictionary<CalKitConst.ConnectorId, IShortModel> short1Models,
            IDictionary<CalKitConst.ConnectorId, IShortModel> short2Models)
        {
            var tempString = idString;
            // The SSLT map holds SHORT1, SHORT2 and LOAD. Consumers must look up the short entries
            // under SHORT1 and SHORT2, not SHORT.
            _container.Register<IDictionary<CalKitConst.ModelType, ICalModel>, CalKitConst.ConnectorId>(tempString, (c, v) =>
                                           {
                                               return new Dictionary<CalKitConst.ModelType, ICalModel>
                                                          {
                                                       {CalKitConst.ModelType.SHORT1, short1Models[v]},
                                                       {CalKitConst.ModelType.SHORT2, short2Models[v]},
                                                       {
                                                           CalKitConst.ModelType.LOAD,
                                                           _container.Resolve<ILoadModel>()
                                                           }
                                                           };
                                           });
        }

        /// <summary>
        /// Registrate the solx coax kit.
        /// </summary>
        private void ResigtrateSolxCoaxKit(string idString, VnaEnum.ConnectorSex sex, IDictionary<CalKitConst.ConnectorId, IOpenModel> openModels,
            IDictionary<CalKitConst.ConnectorId, IShortModel> shortModels)
        {
            var tempIdString = idString;
            ResigtrateSolx(idString, openModels, shortModels);
            // The kit is registered under the same name as its model map but with a different
            // service type, so the two registrations do not collide. The factory resolves the map
            // by that name with the same connector id.
            _container.Register<ICalKit, CalKitConst.ConnectorId>(tempIdString, (c, v) =>
                                           {
                                               // CalKitConst.CalKitNames[v] must also contain the
                                               // id, or resolving the kit throws.
                                               return new CalKit(v, sex, CalKitConst.CalKitNames[v], c.ResolveNamed<IDictionary<CalKitConst.ModelType, ICalModel>, CalKitConst.ConnectorId>(tempIdString, v));
                                           });
        }
        /// <summary>
        /// Resigtrate the Solx waveguide kit.
        /// </summary>
        private void ResigtrateSolxWaveguideKit(string idString, VnaEnum.ConnectorSex sex,
             IDictionary<CalKitConst.ConnectorId, IOpenModel> openModels,
            IDictionary<CalKitConst.ConnectorId, IShortModel> shortModels,
            IDictionary<CalKitConst.ConnectorId, IWaveGuideParams> waveguideModels)
        {
            var tempIdString = idString;
            // Waveguide parameters are registered under the kit's name with a double argument, so
            // callers resolve them with a numeric value, not a connector id.
            _container.Register<IWaveGuideParams, double>(tempIdString, (c, v) =>
                                           {
                                               return new WaveguideParams(v);
                                           });
            ResigtrateSolx(idString, openModels, shortModels);
            _container.Register<ICalKit, CalKitConst.ConnectorId >(tempIdString, (c,v) =>
                                           {
                                               // waveguideModels[v] is read at resolve time, so
                                               // WaveGuideModels must hold an entry for every
                                               // user-defined waveguide id by then.
                                               return new CalKit(v, sex,CalKitConst.CalKitNames[v], c.ResolveNamed
                                                                                                    <IDictionary
                                                      <CalKitConst.ModelType, ICalModel>,
                                                      CalKitConst.ConnectorId>(
                                                                                    tempIdString, v), waveguideModels[v]);
                                           });
        }

        /// <summary>
        /// Resigtrate the solt coax kit.
        /// </summary>
        private void ResigtrateSoltCoaxKit(string idString, VnaEnum.ConnectorSex sex, IDictionary<CalKitConst.ConnectorId, IOpenModel> openModels,
            IDictionary<CalKitConst.ConnectorId, IShortModel> shortModels, IDictionary<CalKitConst.ConnectorId, IThruRecipModel> thruModels)
        {
            var tempIdString = idString;
            ResigtrateSolt(idString, openModels, shortModels, thruModels);
            // A SOLT kit resolves the four-entry map registered just above under the same name.
            _container.Register<ICalKit, CalKitConst.ConnectorId>(
                tempIdString, (c, v) =>
                                           {
                                               return new CalKit(v, sex, CalKitConst.CalKitNames[v], c.ResolveNamed
                                                                                                    <IDictionary
                                                      <CalKitConst.ModelType, ICalModel>,
                                                      CalKitConst.ConnectorId>(
                                                      tempIdString, v));
                                           });

        }

        /// <summary>
        /// Registrate the sslt coax kit.
        /// </summary>
        private void ResigtrateSsltCoaxKit(string idString, IDictionary<CalKitConst.ConnectorId, IShortModel> short1Models,
            IDictionary<CalKitConst.ConnectorId, IShortModel> short2Models)
        {
            var tempIdString = idString;
            ResigtrateSslt(idString, short1Models, short2Models);
            _container.Register<ICalKit, CalKitConst.ConnectorId>(tempIdString, (c, v) =>
                                           {
                                               // SSLT kits are always created with sex NONE,
                                               // whatever connector id they are resolved with.
                                               return new CalKit(v, VnaEnum.ConnectorSex.None,CalKitConst.CalKitNames[v], c.ResolveNamed
                                                                                                    <IDictionary
                                                                     <CalKitConst.ModelType,
                                                                     ICalModel>, CalKitConst.ConnectorId>(
                                                                                                              tempIdString, v));
                                           });

        }

        /// <summary>
        /// Registrate the sslt waveguide kit.
        /// </summary>
        private void ResigtrateSsltWaveguideKit(string idString, IDictionary<CalKitConst.ConnectorId, IShortModel> short1Models,
            IDictionary<CalKitConst.ConnectorId, IShortModel> short2Models, IDictionary<CalKitConst.ConnectorId, IWaveGuideParams> waveguideModels)
        {
            var tempIdString = idString;
            ResigtrateSslt(idString,short1Models, short2Models);
            _container.Register<ICalKit, CalKitConst.ConnectorId>(tempIdString, (c, v) =>
                                           {
                                               // The waveguide SSLT kit also needs
                                               // waveGuideModels[v], in addition to both short
                                               // dictionaries.
                                               return new CalKit(v, VnaEnum.ConnectorSex.None,CalKitConst.CalKitNames[v], c.ResolveNamed
                                                                                                    <IDictionary
                                                                                                    <CalKitConst.ModelType,
                                                                                                    ICalModel>, CalKitConst.ConnectorId>(
                                                                                                                             tempIdString, v), waveguideModels[v]);
                                           });

        }
    }
}
