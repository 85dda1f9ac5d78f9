/*
 * Creates, caches and hands out the standard power meter application and view for a channel, and
 * supplies its save/recall handler. GetApp looks up the app in the application object store by a
 * key built from the instrument name and channel. On a miss it builds one on the first PowerMeter
 * hardware channel and adds it to the core channel's applications. GetView works on the displayed
 * channel and either reuses its PowerMeter view or attaches a new one.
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
	public class PowerMeterFactory
	{
		/// <summary>
		/// Built on the first GetInstance call and shared by every later caller.
		/// </summary>
		private static PowerMeterFactory _instance = null;

		#region Fields

		readonly object _viewCreationLock = new object();
		readonly object _appCreationLock = new object();

		#endregion Fields

		#region Properties

		/// <summary>
		/// GetApp dereferences both properties, so they must be set before it runs.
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


			// The active channel number is cast and used directly as the channel index.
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

				// With instrument "Sonic" this gives "SonicPMR_APP" followed by the ChannelString
				// entry for the index.
				var key = instrumentName + "PMR_APP" + MTConstants.ChannelString[channelIndex];

				var channel = SystemControl.ChannelCollection[channelIndex];


				// A hit returns at once; a null result falls through to creation, still inside the
				// lock.
				var app = objectStore.TryResolveNamed<IApplication>(key);
				if (app != null)
					return app;


				var ham = Ham.ApplicationChannels[MTEnum.ApplicationEnum.PowerMeter].HamChannels.ElementAt(0);
                // The app is always built on the first hardware channel of the PowerMeter
                // application.
                app = PowerMeterAppFactory.GetInstance().GetPowerMeterApp(key, channel, ham);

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
                // Any PowerMeter application already on the channel is returned. Single throws if
                // there are two, and the as cast gives null for one that is not a view.
                if (c.ApplicationCollection.Applications.Any(a => a.ApplicationType == CoreGuiEnum.ApplicationEnum.PowerMeter))
                    return c.ApplicationCollection.Applications.Single(a => a.ApplicationType == CoreGuiEnum.ApplicationEnum.PowerMeter) as IPowerMeterView;

                // Otherwise a new default view is created and handed to the view controller for
                // this channel.
                var pmView = PowerMeterDefaultView.GetNewInstance();
                ViewController.GetController().AddApplication(channel, pmView);
				return pmView;
			}
        }


		public IPowerMeterView GetView(int channelIndex)
		{
            // The index is a position in the current view's channel list, and ElementAt throws
            // past its end.
            var channel = SystemFactory.GetInstance().ViewController.CurrentView.ChannelCollection.Channels.ElementAt(channelIndex);

			return GetView(channel);
		}


        internal void StartApplication()
        {
            // Resumes the sweep of the channel 0 Sonic app, building it if needed, then starts
            // rendering. StartChannel only starts rendering.
            GetApp(InstrumentEnum.Sonic.ToString(), 0).ResumeSweep();
            SystemFactory.RenderControl.StartRender();
        }

        internal void StartChannel()
        {
            SystemFactory.RenderControl.StartRender();
        }

		public static PowerMeterFactory GetInstance()
		{
			return _instance ?? (_instance = new PowerMeterFactory());
		}


        internal void AddAppSaveRecallHandlers(SysServices.SSEnum.FileType fileType, Dictionary<CoreGuiEnum.ApplicationEnum, SysServices.SaveRecall.IAppSaveRecall> appHandlers)
        {
            if (fileType == SysServices.SSEnum.FileType.Cal || fileType == SysServices.SSEnum.FileType.Cst || fileType == SysServices.SSEnum.FileType.Demofile)
                return;


            // Measurement files get the measurement handler, and the remaining non-skipped types
            // get the setup handler. Add throws if the dictionary already holds a PowerMeter
            // entry.
            var appHandler = fileType == SysServices.SSEnum.FileType.Measurement ?
                                                       PowerMeterAppFactory.GetInstance().GetPowerMeterSaveRecallMeasurementHandler()
                                                     : PowerMeterAppFactory.GetInstance().GetPowerMeterSaveRecallSetupHandler();

            appHandlers.Add(CoreGuiEnum.ApplicationEnum.PowerMeter, appHandler);
        }
		#endregion Methods


	}
}
