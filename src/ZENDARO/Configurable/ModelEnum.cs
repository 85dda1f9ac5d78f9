using ZENDARO.Common;
using System;

namespace ZENDARO.Configurable
{
    /// <summary>
    /// Enum that specifies the supported models
    /// </summary>
    public enum ModelEnum
    {
        /// <summary>
        /// S331L
        /// </summary>
        S331L = 100,
        /// <summary>
        /// S820E
        /// </summary>
        S820E = 102,
        /// <summary>
        /// S331P
        /// </summary>
        S331P = 103,
        
    }
}
