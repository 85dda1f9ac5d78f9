using System;

namespace ZENDARO.VnaApp.Markers
{
    /// <summary>
    /// Gives a marker, created lazily, a way back to its parent collection through the
    /// SetMarkerDataPoint callback.
    /// </summary>
    public interface ILazyMarkerOperations
    {
        /// <summary>
        /// This is how the concreate IMarker gets a chance
        /// to use the IMarkerCollection, in addition, IMarkerCollection
        /// can connect all dependencies in real time such that 
        /// the callBack method can route call to correct instance
        /// IMarkerCollection.Paret instanceof concreteMarker...
        /// Parent instanceof Client:IMarkerCollection from factory
        /// </summary>
        Action<IMarker, IMarkerCollection> SetMarkerDataPoint { get; set; }

        IMarkerCollection Parent { get; set; }
    }
}
