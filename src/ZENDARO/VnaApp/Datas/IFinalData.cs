using System;
using System.Collections.Generic;
using ZENDARO.VnaApp.Events;

namespace ZENDARO.VnaApp.Datas {
    /// <summary>
    /// Processed trace values, stored as real, imaginary and conjugate-square lists. Lock
    /// SyncObject while accessing them.
    /// </summary>
    public interface IFinalData : ICloneable {
        VnaEnum.TraceBuffEnum BuffId { get; }
        List<float> ConjugateSquare { get; }
        int Count { get; }
        List<float> ImagValues { get; }
        int NumPoints { get; set; }
        List<float> RealValues { get; }
        /// <summary>
        /// StartIndex and StopIndex give the partial sweep range to update. PointsToProcess is the
        /// number of points in that range.
        /// </summary>
        int StartIndex { get; set; }
        int StopIndex { get; set; }
        int PointsToProcess { get; set; }
        object SyncObject { get; }
        /// This collection is essentially storage, it is customized to please GraphTypeController: all Y1/Y2 axis
        /// parameters whose Y1/Y2 axis value are calculated from a complex value (IN_OUTBUF/RAW_DATA_BUF). These parameters
        /// include S21, S21, VSWR, S-Parameter, Phase, En .....etc. These parameters can be schaled from complex valued parameter. In the mind a certain 
        /// elements within this collection will be Atomic Elements in the sense that they are not scallable from any other element
        /// within this collection. These "Atomic Elements" are: LIN, LOG, SPLIT_LOG, LIN_PHASE, FILTER_BW, FIELD_STRENGTH, BER. In addition to these elements
        /// all N-1 elements in this collection are scalable.
        /// When new complex valued trace data is obtained and new corresponding values are made available. Only this elements
        /// within the collection are updated:Group Delay, Delay Aperture, DeltaRev1 and DeltaRev2
        /// In addition to this, it is possible to chose different sets of those parameters input to GraphTypeController. 
        /// The hard code scheme imposes big burdens during software maintenance and maintenance in our case.
        /// Therefore I suggest some way of formulating in cross reference matrix form which of the N elements 
        /// of this collection that are atomic and which wait for sets of atomic ones to calculate value of element.
        /// </summary>
        ///
        /// All final data's subscriber should subscribe to DataReady  
        event EventHandler<TraceDataEventArgs> DataReady;
        /// <summary>
        /// A separate notification for view updates, raised apart from DataReady.
        /// </summary>
        event EventHandler<TraceDataEventArgs> DataReadyForView;

        /// <summary>
        /// Gives the list for the requested final-data component.
        /// </summary>
        List<float> this[VnaEnum.FinalDataEnum key] { get; }

        /// <summary>
        /// When this is true, readers use the Default values below in place of the stored lists.
        /// </summary>
        bool UsingDefaultData { get; set; }
        float DefaultReal { get; set; }
        float DefaultImag { get; set; }
        float DefaultConjugateSquare { get; set; }
    }

    /// <summary>
    /// Producer-side interface. It raises the data events for a start..stop range and sets that
    /// range.
    /// </summary>
    public interface IIFinalData : IFinalData, ICloneable {
        void FireDataReadyEvent(List<float> traceData, int start, int stop);
        void FireDataReadyForViewEvent(List<float> traceData, int start, int stop);

        void SetStartStop(int start, int stop);
    }
}
