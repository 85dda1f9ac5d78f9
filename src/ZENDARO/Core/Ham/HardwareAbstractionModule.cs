/*
 * Bundles per-application channel collections with the system control object and exposes them
 * through explicit interface members. The interface's ApplicationChannels getter copies
 * AppChannels into a private dictionary on first access and returns that same copy afterwards. The
 * interface's SystemControl reads the public property on every call.
 */
using System;
using System.Collections.Generic;

namespace ZENDARO.Core.Ham
{
    using MTEnum = ZENDARO.Core.MTEnum;

    /// <summary>
    /// HAM.cs class for creation of HAM class.
    /// </summary>
    internal class HardwareAbstractionModule : IHardwareAbstrationModule
    {
        #region Constructors

        /// <summary>
        /// Constructor of HardwareAbstractionModule
        /// </summary>
        /// <param name="_appChannels"></param>
        /// <param name="_systemHam"></param>
        public HardwareAbstractionModule(
            Dictionary<MTEnum.ApplicationEnum, IHamChannelCollection> _appChannels,
            IHamSystem _systemHam)
        {
            this.AppChannels = _appChannels;
            this.SystemControl = _systemHam;
        }

        #endregion Constructors

        #region Public Properties
        public Dictionary<MTEnum.ApplicationEnum, IHamChannelCollection> AppChannels { get; set; }
        /// <summary>
        /// Gets or sets the system control.
        /// </summary>
        /// <returns>IHamSystem</returns>
        public IHamSystem SystemControl { get; set; }

        #endregion Public Properties

        #region IHamModule Members
        /// <summary>
        /// Lazily built copy for the interface getter. This field is not the constructor parameter
        /// of the same name, which is stored in AppChannels instead.
        /// </summary>
        private Dictionary<MTEnum.ApplicationEnum, IHamChannelCollection> _appChannels;

        Dictionary<MTEnum.ApplicationEnum, IHamChannelCollection> IHardwareAbstrationModule.ApplicationChannels
        {
            get
            {
                // The null and empty checks run only while nothing has been cached. For example,
                // if the first read sees two entries, both are copied, and a third added to
                // AppChannels later never appears through the interface.
                if (_appChannels == null)
                {
                    if (AppChannels == null) throw new NullReferenceException("ApplicationChannels is null");
                    if (AppChannels.Count == 0) throw new InvalidOperationException("ApplicationChannels count is zero");
                    _appChannels = new Dictionary<MTEnum.ApplicationEnum, IHamChannelCollection>();
                    foreach (var val in AppChannels)
                    {
                        // Keys come from a dictionary, so they are unique and Add cannot hit a
                        // duplicate.
                        _appChannels.Add(val.Key, val.Value);
                    }
                }
                return _appChannels;
            }
        }

        IHamSystem IHardwareAbstrationModule.SystemControl
        {
            get
            {
                // Unlike ApplicationChannels, this is read live, so reassigning SystemControl is
                // visible immediately.
                return SystemControl;
            }
        }

        #endregion
    }
}
