/*
 * Builds the single core system control, provides the system-level view, and collects save/recall
 * handlers from every enabled application before registering them with system services. Build
 * caches its result in a static field, so the hardware module passed on the first call decides the
 * control returned by all later calls. AddAppSaveRecallHandlers has each enabled application's
 * factory fill one shared dictionary, then passes it on once.
 */
using System.Collections.Generic;
using System.Xml.XPath;

using ZENDARO.Core;
using ZENDARO.Core.Channels;
using ZENDARO.Core.Ham;
using ZENDARO.Core.View;
using ZENDARO.ObjectContainer;
using ZENDARO.Configurable;
using ZENDARO.Common;
using ZENDARO.VnaGui.View;


namespace ZENDARO.Builder
{
	public class ServiceFactory
	{
		private static ServiceFactory _instance = null;

		#region Fields

		readonly object _viewCreationLock = new object();
		readonly object _appCreationLock = new object();

		/// <summary>
		/// Static, so it is shared by every ServiceFactory instance, while the two locks belong to
		/// each instance.
		/// </summary>
		private static Core.ISystemControl _systemControl;

		#endregion Fields


        /// <summary>
        /// Reuses the system view's control when it is a VnaGui ISystemControl. Otherwise a new
        /// default one is created and stored back, so later calls return that same object.
        /// </summary>
        public VnaGui.View.ISystemControl GetView()
        {
			lock (_viewCreationLock)
			{
				// A missing SystemView falls back to a new default screen; the check below only
				// guards the assignment.
				var systemView = SystemFactory.GetInstance().SystemView?.SystemControl as VnaGui.View.ISystemControl ?? SystemDefaultView.GetNewInstance() as VnaGui.View.ISystemControl;
				// Without a SystemView nothing is stored, so each call returns another newly
				// created default.
				if (SystemFactory.GetInstance().SystemView != null)
				{
					SystemFactory.GetInstance().SystemView.SystemControl = systemView;
				}

				return systemView;
			}
        }

		public static ServiceFactory GetInstance()
		{
			return _instance ?? (_instance = new ServiceFactory());
		}

        public Core.ISystemControl Build(IHardwareAbstrationModule ham)
        {
            lock (_appCreationLock)
            {
                // Later calls ignore the ham argument and return the cached control.
                return _systemControl ?? (_systemControl = CoreFactory.Instance().GetCoreControl(ham.SystemControl));
            }
        }


        internal void AddAppSaveRecallHandlers(SysServices.SSEnum.FileType fileType)
        {
            // A fresh dictionary is built on every call, and each enabled factory adds its own
            // entries keyed by application type.
            var appHandlers = new Dictionary<CoreGuiEnum.ApplicationEnum, SysServices.SaveRecall.IAppSaveRecall>();

			// An application counts only if it is listed and its IsEnabled flag is set. The VNA
			// app contributes both CAA and classic CAA handlers.
			if (SystemConfigurable.AvailableApplications.ContainsKey(ApplicationBitMask.VnaApp) 
                && SystemConfigurable.AvailableApplications[ApplicationBitMask.VnaApp].IsEnabled)
			{
				VnaFactory.GetInstance().AddCAAAppSaveRecallHandlers(fileType, appHandlers);
                VnaFactory.GetInstance().AddClassicCAAAppSaveRecallHandlers(fileType, appHandlers);
			}

			if (SystemConfigurable.AvailableApplications.ContainsKey(ApplicationBitMask.uWaveVnaApp) 
                && SystemConfigurable.AvailableApplications[ApplicationBitMask.uWaveVnaApp].IsEnabled)
			{
				VnaFactory.GetInstance().AddVnaAppSaveRecallHandlers(fileType, appHandlers);
			}


			if (SystemConfigurable.AvailableApplications.ContainsKey(ApplicationBitMask.PowerMeter) 
                && SystemConfigurable.AvailableApplications[ApplicationBitMask.PowerMeter].IsEnabled)
            {
                PowerMeterFactory.GetInstance().AddAppSaveRecallHandlers(fileType, appHandlers);
            }
            if (SystemConfigurable.AvailableApplications.ContainsKey(ApplicationBitMask.HighAccuracyPM)
                && SystemConfigurable.AvailableApplications[ApplicationBitMask.HighAccuracyPM].IsEnabled)
            {
                HiAccuracyPMFactory.GetInstance().AddAppSaveRecallHandlers(fileType, appHandlers);
            }
            if (SystemConfigurable.AvailableApplications.ContainsKey(ApplicationBitMask.VVM)
                && SystemConfigurable.AvailableApplications[ApplicationBitMask.VVM].IsEnabled)
            {
                VVMFactory.GetInstance().AddAppSaveRecallHandlers(fileType, appHandlers);
            }
            if (SystemConfigurable.AvailableApplications.ContainsKey(ApplicationBitMask.VIP)
                && SystemConfigurable.AvailableApplications[ApplicationBitMask.VIP].IsEnabled)
            {
                VIPFactory.GetInstance().AddAppSaveRecallHandlers(fileType, appHandlers);
            }



			// The dictionary is passed on even when it is empty, as for a Cal file when only the
			// power meters are enabled.
			SysServices.Factory.SysServicesFactory.AddSaveRecallAppHandler(fileType, appHandlers);
        }

		
	}
}
