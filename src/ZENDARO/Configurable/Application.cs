using System.Collections;
using System.Collections.Generic;

namespace ZENDARO.Configurable
{
    /// <summary>
    /// Application
    /// </summary>
    class Application : IApp
    {
        /// <summary>
        /// Application
        /// </summary>
        /// <param name="description"></param>
        /// <param name="descriptionBrief"></param>
        /// <param name="appId"></param>
        internal Application(string description, string descriptionBrief, ApplicationBitMask appId)
        {
            // Only the enabled flag can change after construction; description, brief name and id
            // are fixed here.
            Description = description;
            DescriptionBrief = descriptionBrief;
            AppID = appId;
            // Every app starts disabled, so the instrument setup has to switch on each app it
            // offers.
            IsEnabled = false;
        }
        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; private set; }
        /// <summary>
        /// IsEnabled
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// DescriptionBrief
        /// </summary>
        public string DescriptionBrief { get; private set; }
        /// <summary>
        /// AppID
        /// </summary>
        public ApplicationBitMask AppID { get; private set; }
    }

    /// <summary>
    /// AvailableApplications
    /// </summary>
    class AvailableApplications : IAvailableApplications
    {
        /// <summary>
        /// Keyed by app id, so each id maps to at most one app and a second Add with the same id
        /// throws.
        /// </summary>
        private Dictionary<ApplicationBitMask, IApp> applications;

        /// <summary>
        /// The dictionary is held as passed, not copied, so later changes by the caller show
        /// through here.
        /// </summary>
        internal AvailableApplications(Dictionary<ApplicationBitMask, IApp> applications)
        {
            this.applications = applications;
        }

        /// <summary>
        /// Return IEnumerator
        /// </summary>
        /// <returns></returns>
        public IEnumerator<IApp> GetEnumerator()
        {
            // Enumerates the dictionary's values, so the order is not guaranteed to be the
            // insertion order.
            return applications.Values.GetEnumerator();
        }

        /// <summary>
        /// Indexer
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public IApp this[ApplicationBitMask key]
        {
            get
            {
                // An id that was never added throws KeyNotFoundException; call ContainsKey first
                // when unsure.
                return applications[key];
            }
        }

        /// <summary>
        /// ContainsKey
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool ContainsKey(ApplicationBitMask key)
        {
            return applications.ContainsKey(key);
        }
    }
}
