/*
 * Registers the factories for the calibration-core variants into a per-channel Funq container and
 * hands that container to the calibration access layer. One shared builder is used. WithNameInfo
 * selects or creates the channel's object store in the global repository and fills its container
 * once. WithModuleInput sets the input the factories pass to each core, and Build wraps the
 * selected container. Factories read CalInput and resolve their dependencies by name only when a
 * core is resolved, so composite cores are assembled lazily from the simpler one-port, one-path
 * and transmission cores registered alongside them.
 */
using ZENDARO.Configurable;
using static ZENDARO.Core.MTEnum;
using ZENDARO.ObjectContainer;
using ZENDARO.VnaApp.CalKits;
using ZENDARO.VnaApp.RFCalibration;
using static ZENDARO.VnaApp.VnaEnum;
using Funq;

namespace ZENDARO.VnaApp.Calibrations.Core
{
    internal class CalBuilder : ICalBuilder
    {
        /// <summary>
        /// Single shared builder returned by Instance; its name and input settings carry over
        /// between channels until they are changed.
        /// </summary>
        private static CalBuilder instance;
        /// <summary>
        /// Container of the channel currently selected; each GetContainer call replaces it, so
        /// Build and registration act on the last channel chosen.
        /// </summary>
        private Container container;
        private ChannelEnum channelNum;
        /// <summary>
        /// Key of the channel's object store: the app name followed by the channel enum's ToString
        /// text, so each channel of an app gets its own store and container.
        /// </summary>
        private string channelAppName;
        private string AppName { get; set; }
        /// <summary>
        /// The factory lambdas read this property through the builder each time a core is built,
        /// not at registration, so cores resolved after a later WithModuleInput call get the newer
        /// input, even in containers filled earlier.
        /// </summary>
        private ICalCoreInput CalInput { get; set; }
        private ICalAccess CalAccess { get; set; }

        /// <summary>
        /// Protected so outside code obtains the builder through Instance; registration here runs
        /// before WithNameInfo has set any channel name.
        /// </summary>
        protected CalBuilder()
        {
            RegistrateDependencies();
        }

        /// <summary>
        /// Wraps whichever container was selected last, so WithNameInfo and WithModuleInput should
        /// be called first for the intended channel and input to apply.
        /// </summary>
        public ICalAccess Build()
        {
            return new CalAccess(container);
        }

        public ICalBuilder WithNameInfo(string appName, ChannelEnum chanNum)
        {
            AppName = appName;
            channelNum = chanNum;
            // GetContainer looks the store up by this key, so the key must be set before the
            // container is fetched below.
            channelAppName = appName + channelNum.ToString();
            GetContainer();
            // TryResolve yields null when nothing is registered, so a missing CalSharedBuffers
            // marks a fresh container; registration runs once per channel and repeated calls reuse
            // the existing factories.
            if (container.TryResolve<CalSharedBuffers>() == null)
            {
                RegistrateDependencies();
            }

            return this;
        }

        /// <summary>
        /// Only stored; the factories read it when cores are resolved, so it can be set before or
        /// after WithNameInfo as long as it precedes resolution.
        /// </summary>
        public ICalBuilder WithModuleInput(ICalCoreInput calCoreInput)
        {
            CalInput = calCoreInput;

            return this;
        }

        public static ICalBuilder Instance()
        {
            // Created lazily on the first call; later calls return the same builder, whatever name
            // or input it last received.
            if (instance == null)
            {
                instance = new CalBuilder();
            }

            return instance;
        }

        private void GetContainer()
        {
            var objectRepresitory = ZENDARO.ObjectContainer.ObjectRepository.Instance();
            // If no store is registered under this channel key, a factory for a new AppObjectStore
            // is registered; the named resolve that follows then gives a store from the repository
            // on both paths.
            var appObjectStore= objectRepresitory.TryResolveNamed<IAppObjectStore>(channelAppName);
            if (appObjectStore == null)
            {
                objectRepresitory.Register<IAppObjectStore>(channelAppName, c =>
                    {
                        return new AppObjectStore();
                    });
            }
            appObjectStore = objectRepresitory.ResolveNamed<IAppObjectStore>(channelAppName);

            // The store's named container holds this channel's calibration registrations.
            container = appObjectStore.NamedStore;
        }

        private void RegistrateDependencies()
        {
            // Refreshes the container so the registrations go to the store for the current channel
            // key.
            GetContainer();

            // The factories below resolve shared buffers and interpolation through the container
            // instead of creating them per core, except OnePortFactoryCal.
            container.Register<CalSharedBuffers>((c) =>
            {               
                return new CalSharedBuffers();
            });

            container.Register<CalInterpolation>((c) =>
            {
                return new CalInterpolation();
            });

            // Builds its own CalSharedBuffers and CalInterpolation instead of resolving them, so
            // it never works on the buffers the other cores of this channel get from the
            // container.
            container.Register<IRfCalCore>("OnePortFactoryCal",
                (c) =>
                {
                    return new CalOnePort(CalInput, new CalSharedBuffers(), PortNumberEnum.Port1)
                    {
                        Interpolator = new CalInterpolation()
                    };
                });

            container.Register<IRfCalCore>("SOLTFullOnePortPort1", (c) =>
                {
                    return new CalOnePort(CalInput, c.Resolve<CalSharedBuffers>(), PortNumberEnum.Port1)
                    {
                        Interpolator = c.Resolve<CalInterpolation>()
                    };
                    
                });

            // Most SSLT names alias the SOLT core of the same layout by resolving that name. The
            // cast requires the resolved core to implement IIRfCalCore; otherwise resolution
            // throws InvalidCastException.
            container.Register<IRfCalCore>("SSLTFullOnePortPort1", (c) =>
            {
                return  (IIRfCalCore)c.ResolveNamed<IRfCalCore>("SOLTFullOnePortPort1");
            });

            container.Register<IRfCalCore>("SOLTFullOnePortPort2", (c) =>
            {
                return new CalOnePort(CalInput, c.Resolve<CalSharedBuffers>(), PortNumberEnum.Port2)
                {
                    Interpolator = c.Resolve<CalInterpolation>()
                };

            });

            container.Register<IRfCalCore>("SSLTFullOnePortPort2", (c) =>
            {
                return (IIRfCalCore)c.ResolveNamed<IRfCalCore>("SOLTFullOnePortPort2");
            });

            // Composite reflection core made of the port-1 and port-2 one-port cores, which are
            // resolved by name when this core is built.
            container.Register<IRfCalCore>("SOLTReflectionBothPortPort12", (c) =>
            {
                return new CalTwoSubCals(CalInput, c.Resolve<CalSharedBuffers>())
                {
                    Interpolator = c.Resolve<CalInterpolation>(),
                    CalMethod = CalMethod.Transient,
                    CalPort = PortNumberEnum.Port12,
                    XCal = (IIRfCalCore)c.ResolveNamed<IRfCalCore>("SOLTFullOnePortPort1"), 
                    YCal = (IIRfCalCore)c.ResolveNamed<IRfCalCore>("SOLTFullOnePortPort2")
                    
                };

            });

            container.Register<IRfCalCore>("SSLTReflectionBothPortPort12", (c) =>
            {
                return (IIRfCalCore)c.ResolveNamed<IRfCalCore>("SOLTReflectionBothPortPort12");
            });

            // CalPort is Port1, XCal is the port-1 one-port core and YCal is the port-2 core; the
            // reverse entry below swaps all three.
            container.Register<IRfCalCore>("SOLTOnePathTwoPortForwardPort12", (c) =>
            {
                return new CalOnePathTwoPorts(CalInput, c.Resolve<CalSharedBuffers>())
                {
                    Interpolator = c.Resolve<CalInterpolation>(),
                    CalMethod = CalMethod.Transient,
                    CalPort = PortNumberEnum.Port1,
                    XCal = (IIRfCalCore)c.ResolveNamed<IRfCalCore>("SOLTFullOnePortPort1"),
                    YCal = (IIRfCalCore)c.ResolveNamed<IRfCalCore>("SOLTFullOnePortPort2"),
                    ErrorModel = CalType.OnePathTwoPortForward
                };

            });

            container.Register<IRfCalCore>("SSLTOnePathTwoPortForwardPort12", (c) =>
            {
                return (IIRfCalCore)c.ResolveNamed<IRfCalCore>("SOLTOnePathTwoPortForwardPort12");
            });

            container.Register<IRfCalCore>("SOLTOnePathTwoPortReversePort12", (c) =>
            {
                return new CalOnePathTwoPorts(CalInput, c.Resolve<CalSharedBuffers>())
                {
                    Interpolator = c.Resolve<CalInterpolation>(),
                    CalMethod = CalMethod.Transient,
                    CalPort = PortNumberEnum.Port2,
                    XCal = (IIRfCalCore)c.ResolveNamed<IRfCalCore>("SOLTFullOnePortPort2"),
                    YCal = (IIRfCalCore)c.ResolveNamed<IRfCalCore>("SOLTFullOnePortPort1"),
                    ErrorModel = CalType.OnePathTwoPortReverse
                };
            });

            container.Register<IRfCalCore>("SSLTOnePathTwoPortReversePort12", (c) =>
            {
                return (IIRfCalCore)c.ResolveNamed<IRfCalCore>("SOLTOnePathTwoPortReversePort12");
            });

            // Composed of the forward and reverse one-path cores, which in turn resolve the
            // one-port cores, so resolving it builds a chain three levels deep.
            container.Register<IRfCalCore>("SOLTFullTwoPortPort12", (c) =>
            {
                return new CalFullTwoPorts(CalInput, c.Resolve<CalSharedBuffers>())
                {
                    Interpolator = c.Resolve<CalInterpolation>(),
                    CalMethod = CalMethod.Transient,
                    CalPort = PortNumberEnum.Port12,
                    XCal = (IIRfCalCore)c.ResolveNamed<IRfCalCore>("SOLTOnePathTwoPortForwardPort12"), 
                    YCal = (IIRfCalCore)c.ResolveNamed<IRfCalCore>("SOLTOnePathTwoPortReversePort12")
                };

            });

            container.Register<IRfCalCore>("SSLTFullTwoPortPort12", (c) =>
            {
                return (IIRfCalCore)c.ResolveNamed<IRfCalCore>("SOLTFullTwoPortPort12");
            });

            // Differs from the matching Scalar entry only in the constructor flag, which is false
            // here and true there.
            container.Register<IRfCalCore>("SOLTTFRForwardPathPort12", (c) =>
            {
                return new CalTransmission(CalInput, c.Resolve<CalSharedBuffers>(), false)
                {
                    Interpolator = c.Resolve<CalInterpolation>(),
                    CalMethod = CalMethod.Transient,
                    PortNumCurrent = PortNumberEnum.Port1,
                    PartnerPortNum = PortNumberEnum.Port2,
                    CalPort = PortNumberEnum.Port12,
                    ErrorModel = CalType.TFRForwardPath
                };

            });

            container.Register<IRfCalCore>("SSLTTFRForwardPathPort12", (c) =>
            {
                return (IIRfCalCore)c.ResolveNamed<IRfCalCore>("SOLTTFRForwardPathPort12");
            });

            container.Register<IRfCalCore>("SOLTTFRForwardPathPort12Scalar", (c) =>
            {
                return new CalTransmission(CalInput, c.Resolve<CalSharedBuffers>(), true)
                {
                    Interpolator = c.Resolve<CalInterpolation>(),
                    CalMethod = CalMethod.Transient,
                    PortNumCurrent = PortNumberEnum.Port1,
                    PartnerPortNum = PortNumberEnum.Port2,
                    CalPort = PortNumberEnum.Port12,
                    ErrorModel = CalType.TFRForwardPath
                };

            });

            // Unlike most SSLT entries, this builds its own transmission core instead of aliasing
            // SOLT, and differs from the SOLT scalar entry only in using CalMethod.Continuous.
            container.Register<IRfCalCore>("SSLTTFRForwardPathPort12Scalar", (c) =>
            {
                return new CalTransmission(CalInput, c.Resolve<CalSharedBuffers>(), true)
                {
                    Interpolator = c.Resolve<CalInterpolation>(),
                    CalMethod = CalMethod.Continuous,
                    PortNumCurrent = PortNumberEnum.Port1,
                    PartnerPortNum = PortNumberEnum.Port2,
                    CalPort = PortNumberEnum.Port12,
                    ErrorModel = CalType.TFRForwardPath
                };                
            });

            container.Register<IRfCalCore>("SOLTTFRReversePathPort12", (c) =>
            {
                return new CalTransmission(CalInput, c.Resolve<CalSharedBuffers>(), false)
                {
                    Interpolator = c.Resolve<CalInterpolation>(),
                    CalMethod = CalMethod.Transient,
                    PortNumCurrent = PortNumberEnum.Port2,
                    PartnerPortNum = PortNumberEnum.Port1,
                    CalPort = PortNumberEnum.Port12,
                    ErrorModel = CalType.TFRReversePath
                };

            });

            // Also built directly with CalMethod.Continuous, keeping the false flag of the SOLT
            // reverse entry; the ports are swapped relative to the forward path, with Port2
            // current and Port1 partner.
            container.Register<IRfCalCore>("SSLTTFRReversePathPort12", (c) =>
            {
                return new CalTransmission(CalInput, c.Resolve<CalSharedBuffers>(), false)
                {
                    Interpolator = c.Resolve<CalInterpolation>(),
                    CalMethod = CalMethod.Continuous,
                    PortNumCurrent = PortNumberEnum.Port2,
                    PartnerPortNum = PortNumberEnum.Port1,
                    CalPort = PortNumberEnum.Port12,
                    ErrorModel = CalType.TFRReversePath
                };
            });

            // Combines the Transient forward and reverse transmission cores by SOLT name, so its
            // SSLT alias below also uses those, not the Continuous SSLT path cores.
            container.Register<IRfCalCore>("SOLTTFRBothPathsPort12", (c) =>
            {
                return new CalTwoSubCals(CalInput, c.Resolve<CalSharedBuffers>())
                {
                    Interpolator = c.Resolve<CalInterpolation>(),
                    CalMethod = CalMethod.Transient,
                    CalPort = PortNumberEnum.Port12,
                    XCal = (IIRfCalCore)c.ResolveNamed<IRfCalCore>("SOLTTFRForwardPathPort12"),
                    YCal = (IIRfCalCore)c.ResolveNamed<IRfCalCore>("SOLTTFRReversePathPort12"),
                    ErrorModel = CalType.TFRBothPaths
                };

            });

            container.Register<IRfCalCore>("SSLTTFRBothPathsPort12", (c) =>
            {
                return (IIRfCalCore)c.ResolveNamed<IRfCalCore>("SOLTTFRBothPathsPort12");
            });

            // Response cores receive their port both in the constructor and as CalPort, and the
            // two values match here.
            container.Register<IRfCalCore>("SOLTResponseOnePortPort1", (c) =>
            {
                return new CalResponse(CalInput, c.Resolve<CalSharedBuffers>(), PortNumberEnum.Port1)
                {
                    Interpolator = c.Resolve<CalInterpolation>(),
                    CalMethod = CalMethod.Transient,
                    CalPort = PortNumberEnum.Port1
                };

            });

            container.Register<IRfCalCore>("SSLTResponseOnePortPort1", (c) =>
            {
                return (IIRfCalCore)c.ResolveNamed<IRfCalCore>("SOLTResponseOnePortPort1");
            });

            container.Register<IRfCalCore>("SOLTResponseOnePortPort2", (c) =>
            {
                return new CalResponse(CalInput, c.Resolve<CalSharedBuffers>(), PortNumberEnum.Port2)
                {
                    Interpolator = c.Resolve<CalInterpolation>(),
                    CalMethod = CalMethod.Transient,
                    CalPort = PortNumberEnum.Port2
                };

            });

            container.Register<IRfCalCore>("SSLTResponseOnePortPort2", (c) =>
            {
                return (IIRfCalCore)c.ResolveNamed<IRfCalCore>("SOLTResponseOnePortPort2");
            });

            container.Register<IRfCalCore>("SOLTResponseBothPortPort12", (c) =>
            {
                return new CalTwoSubCals(CalInput, c.Resolve<CalSharedBuffers>())
                {
                    Interpolator = c.Resolve<CalInterpolation>(),
                    CalMethod = CalMethod.Transient,
                    CalPort = PortNumberEnum.Port12,
                    XCal = (IIRfCalCore)c.ResolveNamed<IRfCalCore>("SOLTResponseOnePortPort1"),
                    YCal = (IIRfCalCore)c.ResolveNamed<IRfCalCore>("SOLTResponseOnePortPort2")
                };

            });

            container.Register<IRfCalCore>("SSLTResponseBothPortPort12", (c) =>
            {
                return (IIRfCalCore)c.ResolveNamed<IRfCalCore>("SOLTResponseBothPortPort12");
            });

            // Same layout as the forward one-path entry above, but built as
            // CalOnePathTwoPortsScalar.
            container.Register<IRfCalCore>("SOLTOnePathTwoPortForwardPort12Scalar", (c) =>
            {
                return new CalOnePathTwoPortsScalar(CalInput, c.Resolve<CalSharedBuffers>())
                {
                    Interpolator = c.Resolve<CalInterpolation>(),
                    CalMethod = CalMethod.Transient,
                    CalPort = PortNumberEnum.Port1,
                    XCal = (IIRfCalCore)c.ResolveNamed<IRfCalCore>("SOLTFullOnePortPort1"),
                    YCal = (IIRfCalCore)c.ResolveNamed<IRfCalCore>("SOLTFullOnePortPort2"),
                    ErrorModel = CalType.OnePathTwoPortForward
                };

            });

            container.Register<IRfCalCore>("SSLTOnePathTwoPortForwardPort12Scalar", (c) =>
            {
                return (IIRfCalCore)c.ResolveNamed<IRfCalCore>("SOLTOnePathTwoPortForwardPort12Scalar");
            });


        }

    }
}
