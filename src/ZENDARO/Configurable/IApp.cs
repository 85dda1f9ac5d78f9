using System.Collections.Generic;

namespace ZENDARO.Configurable
{
    /// <summary>
    /// IApp
    /// </summary>
    public interface IApp
    {
        /// <summary>
        /// Full Description
        /// </summary>
        string Description { get; }

        /// <summary>
        /// IsEnabled
        /// </summary>
        bool IsEnabled { get; set; }
        /// <summary>
        /// Description Brief
        /// </summary>
        string DescriptionBrief { get; }
        /// <summary>
        /// App ID
        /// </summary>
        ApplicationBitMask AppID { get; }
    }

    /// <summary>
    /// IAvailableApplications
    /// </summary>
    public interface IAvailableApplications
    {
        /// <summary>
        /// Return IEnumerator
        /// </summary>
        /// <returns></returns>
        IEnumerator<IApp> GetEnumerator();
        /// <summary>
        /// Indexer
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        IApp this[ApplicationBitMask key] { get; }
        /// <summary>
        /// ContainsKey
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        bool ContainsKey(ApplicationBitMask key);
    }
}
