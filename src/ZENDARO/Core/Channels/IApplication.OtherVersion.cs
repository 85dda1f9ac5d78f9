using ZENDARO.Common;
using ZENDARO.Core;

namespace ZENDARO.Core.Channels
{
    /// <summary>
    /// Represents an application
    /// </summary>
    public interface IApplication
    {
        void Start();

        void Stop();

        MTEnum.ApplicationEnum ApplicationType { get; }

        /// <summary>
        /// Number of points in this application
        /// </summary>
        int NumPoints { get;}
    }
}
