/*
 * Creates, caches and hands out the high-accuracy power meter application and view for a channel,
 * and supplies its save/recall handler. GetApp reads the core channel from SystemControl and
 * reuses an app found by name in the application object store. If there is none, it builds one on
 * the first HiAccuracyPM hardware channel and appends it to that channel. GetView returns the view
 * already on a displayed channel or attaches a new default one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;

using ZENDARO.Core;
using ZENDARO.Core.Channels;
using ZENDARO.Core.Ham;
using ZENDARO.Core.View;
using ZENDARO.ObjectContainer;
using ZENDARO.Configurable;
using ZENDARO.Common;
using ZENDARO.PowerMeter.View;
using ZENDARO.PowerMeter;
using ZENDARO.SysServices;
using ZENDARO.Vna.View;

using Funq;



namespace ZENDARO.Builder
{
	public class HiAccuracyPMFactory
	{
		private static HiAccuracyPMFactory _instance = null;

		#region Fields

		/// <summary>
		/// Separate locks let app creation and view creation proceed independently, while each is
		/// serialized within this instance.
		/// </summary>
		readonly object _viewCreationLock = new object();
		readonly object _appCreationLock = new object();

		#endregion Fields

		#region Properties


		/// <summary>
		/// SystemControl and Ham are both dereferenced by GetApp, so they must be assigned before
		/// it is called.
		/// </summary>
		internal ISystemControl SystemControl
		{
			get;
			set;
		}

		internal IHardwareAbstrationModule Ham
		{
			get;
			set;
		}

		#endregion Properties

		#region Methods


		public IApplication GetSonicActiveChannelApp()
		{
			var instrumentName = InstrumentEnum.Sonic.ToString();


			return GetApp(instrumentName, (int)SystemFactory.GetInstance().SystemView.ChannelCollection.ActiveChannelNumber);
		}

        public IPowerMeterView GetActiveChannelView()
        {
			return GetView((int)SystemFactory.GetInstance().SystemView.ChannelCollection.ActiveChannelNumber);
        }


		public IApplication GetApp(string instrumentName, int channelIndex)
		{
			lock (_appCreationLock)
			{
				var objectStore = ObjectRepository.GetAppObjectStoreContainer();

				// For "Sonic" the key is "SonicHI_PM_APP" plus the ChannelString entry for the
				// index, so each instrument and channel pair gets its own cached app.
				var key = instrumentName + "HI_PM_APP" + MTConstants.ChannelString[channelIndex];

				var channel = SystemControl.ChannelCollection[channelIndex];


				// Funq's TryResolveNamed yields null when nothing is registered under the key,
				// which sends control to the creation path below, still inside the lock.
				var app = objectStore.TryResolveNamed<IApplication>(key);
				if (app != null)
					return app;


				// ElementAt throws if the HiAccuracyPM application has no hardware channels.
				var ham = Ham.ApplicationChannels[MTEnum.ApplicationEnum.HiAccuracyPM].HamChannels.ElementAt(0);
                app = PowerMeterAppFactory.GetInstance().GetPowerMeterApp(key, channel, ham);

                // A new list with the app appended replaces the channel's collection, and the
                // earlier entries keep their order.
                channel.ApplicationCollection =
                    channel.ApplicationCollection.Concat(new List<IApplication> { app }).ToList();


				return app;
			}
		}

		public IPowerMeterView GetView(Core.View.IChannel channel)
		{
			lock (_viewCreationLock)
			{
                var c = channel;
                // An existing HiAccuracyPM application is returned through an as cast, so an entry
                // that is not a view yields null. Single throws if two such applications are
                // present.
                if (c.ApplicationCollection.Applications.Any(a => a.ApplicationType == CoreGuiEnum.ApplicationEnum.HiAccuracyPM))
                    return c.ApplicationCollection.Applications.Single(a => a.ApplicationType == CoreGuiEnum.ApplicationEnum.HiAccuracyPM) as IPowerMeterView;

                var pmView = HiAccuracyPowerMeterDefaultView.GetNewInstance();
                ViewController.GetController().AddApplication(channel, pmView);
				return pmView;
			}
		}

		public IPowerMeterView GetView(int channelIndex)
		{
            // Channels are taken by position in the current view's list, and ElementAt throws for
            // an index past the end.
            var channel = SystemFactory.GetInstance().ViewController.CurrentView.ChannelCollection.Channels.ElementAt(channelIndex);

			return GetView(channel);
		}


        internal void StartApplication()
        {
            // The channel 0 Sonic app is built here if the store has none, and its sweep resumes
            // before rendering starts.
            GetApp(InstrumentEnum.Sonic.ToString(), 0).ResumeSweep();
            SystemFactory.RenderControl.StartRender();
        }

        internal void StartChannel()
        {
            SystemFactory.RenderControl.StartRender();
        }

		public static HiAccuracyPMFactory GetInstance()
		{
			return _instance ?? (_instance = new HiAccuracyPMFactory());
		}


        /// <summary>
        /// Cal, Cst and Demofile files get no handler, Measurement files get the measurement
        /// handler, and any other type gets the setup handler. Dictionary.Add throws if a
        /// HiAccuracyPM key is already present.
        /// </summary>
        internal void AddAppSaveRecallHandlers(SysServices.SSEnum.FileType fileType, Dictionary<CoreGuiEnum.ApplicationEnum, SysServices.SaveRecall.IAppSaveRecall> appHandlers)
        {
            if (fileType == SysServices.SSEnum.FileType.Cal || fileType == SysServices.SSEnum.FileType.Cst || fileType == SysServices.SSEnum.FileType.Demofile)
                return;


            var appHandler = fileType == SysServices.SSEnum.FileType.Measurement ?
                                                       PowerMeterAppFactory.GetInstance().GetHiPMSaveRecallMeasurementHandler()
                                                     : PowerMeterAppFactory.GetInstance().GetHiPMSaveRecallSetupHandler();

            appHandlers.Add(CoreGuiEnum.ApplicationEnum.HiAccuracyPM, appHandler);
        }
		#endregion Methods
	}
}
