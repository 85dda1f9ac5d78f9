using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.VnaApp.CMath;

namespace ZENDARO.Vna.App.Components.Calibrations.Core
{
    public class SmoothingProcessor : ISmoothingProcessor
    {
        private readonly IStateController _stateController;
        /// <summary>
        /// FirstPointBuffer of (1, 0) marks that no first point has been stored yet.
        /// </summary>
        public SmoothingProcessor()
        {
            _stateController = new StateController
                                   {
                                       DataMagBuffer = new List<double>(),
                                       DataPhaseBuffer = new List<double>(),
                                       FirstPointBuffer = new FloatComplex(1, 0),  // a.real = 1, a.imag =0 ,  means not first cal point yet
                                       TempMagBuffer = new List<double>(),
                                       TempPhaseBuffer = new List<double>()
                                   };
        }


        public void PerformSmoothing(ref int displayStart,
           ref int displayStop,
            int myStart,
           int myStop,
            SmoothingSetups smthSetups)
        {
            // Settings are copied into the state controller on every block before smoothing it.
            _stateController.SmthWindow = smthSetups.SmthWindow;
            _stateController.PointsToCollect = smthSetups.PointsToCollect; //asynchronous
            _stateController.TotalNumPoints = smthSetups.TotalNumOfPoints;
            _stateController.InOutBuffer = smthSetups.OutBuffer;
            _stateController.GroupDelayOn = smthSetups.GroupDelayOn;
            PerformSmoothing(smthSetups.InBuffer,
            smthSetups.OutBuffer,
            ref displayStart,
            ref displayStop,
            myStart,
            myStop);

        }

        public void PerformSmoothing(
            List<FloatComplex> myInBuffer,
            List<FloatComplex> myOutBuffer,
            ref int displayStart,
            ref int displayStop,
            int startIndex,
            int stopIndex)
        {
            bool newDataAvailable = false;  
            
            // Continues from the slot after the last one written, unless this is the first slot or
            // the last valid index.
            _stateController.DisplayIndex = displayStop == 0 || displayStop == _stateController.LastValidIndex ?
                                                displayStop : displayStop + 1; //where to put the next data point

            displayStart = _stateController.DisplayIndex;
            displayStop = displayStart;

            // A block starting at point 0 starts a new sweep: output restarts at 0 and the
            // processing state is reset.
            if (startIndex == 0)
            {
                displayStart = displayStop = 0;
                _stateController.BeginProcessing();
            }
            //need to fill all the smoothing data
            for (int myIndex = startIndex; myIndex <= stopIndex; myIndex++)
            {
                // A smoothed point comes out only once the state controller has collected enough
                // input, so output lags behind input.
                _stateController.FillPoint(myInBuffer[myIndex]);
                FloatComplex smoothPoint;
                if (_stateController.Calculate(out smoothPoint))
                {
                    myOutBuffer[displayStop] = smoothPoint;
                    // The first smoothed point is kept for the fallback write further down.
                    if (displayStop == 0)
                    {
                        _stateController.FirstPointBuffer = new FloatComplex(smoothPoint.Real, smoothPoint.Imag);
                    }
                    displayStop = _stateController.DisplayIndex;
                    newDataAvailable = true;
                }
            }


            // On the sweep's last block, the tail is flushed by feeding buffered positions in
            // reverse order from the end, so the edge points still get output.
            if (stopIndex == _stateController.LastValidIndex)
            {
                _stateController.EndProcessing();

                //if the buffer is empty, return
                if (_stateController.TempMagBuffer.Count == 0)
                {
                    return;
                }

                //edge condition processing
                int counter = 1;
                for (int myIndex = _stateController.StartIndexOfLastSection; myIndex <= _stateController.LastValidIndex; myIndex++)
                {
                    int posIndex = _stateController.TempMagBuffer.Count - 1 - counter;
                    _stateController.FillPoint(posIndex);
                    FloatComplex smoothPoint;
                    if (_stateController.Calculate(out smoothPoint))
                    {
                        myOutBuffer[displayStop] = smoothPoint;
                        displayStop = _stateController.DisplayIndex;
                        newDataAvailable = true;
                    }
                    counter++;
                }
                // Temporary buffers are cleared after the flush so the next sweep starts empty.
                _stateController.TempMagBuffer.Clear();
                _stateController.TempPhaseBuffer.Clear();
            }

            // When nothing has been written yet, the stored first point may be copied into slot 0
            // so that slot has a value.
            if (displayStop < 1 && !newDataAvailable)
            {
                // the sweep block with cal: /* move memSet[cal] to memSet[data] in last processed block if still waiting for 1st cal point in next block */
                if (_stateController.FirstPointBuffer.Imag != 0) // cal is asynchronous here
                {
                    myOutBuffer[displayStop] = new FloatComplex(_stateController.FirstPointBuffer.Real, _stateController.FirstPointBuffer.Imag);
                }
                return;
            }

            // At the end of the data the stop index is reported as it is.
            if (displayStop == _stateController.LastValidIndex)  // if this is the End of Data: TROUBLE, SORT OF ; 
            {
                return;
            }

            // trouble; try to display the very edge of smoothing
            if (displayStop > displayStart) // have something in buffer; id est displayStop got updated
            {
                // so too bump the "end of processing" index by one (+1) because will have to
                // override it at a later time anyway! draw it now so that we don't truncate the
                // display line!
                displayStop = _stateController.DisplayIndex - 1;
            }
        }


        /// <summary>
        /// The weights are scaled to sum to 1 so smoothing keeps the level, for example three equal
        /// weights become 1/3 each.
        /// </summary>
        public List<double> CalcSmoothingWindow(int myPts)
        {
            var wndwUA = NominalWindowUA(myPts);            // do nominal Hamming window
            var sum = wndwUA.Sum();
            for (var j = 0; j < wndwUA.Count; j++)  // but then normalize it to have unity gain;
                wndwUA[j] = wndwUA[j] / sum;

            return wndwUA; // dynamically allocated, we don't keep it around
        }

     
        /// <summary>
        /// Returns the state to what the constructor sets up, including the (1, 0) first-point
        /// marker.
        /// </summary>
        public void Abort()
        {
            _stateController.AbortProcessing();
            _stateController.DataMagBuffer.Clear();
            _stateController.DataPhaseBuffer.Clear();
            _stateController.FirstPointBuffer = new FloatComplex(1, 0);  // a.real = 1, a.imag =0 ,  means not first cal point yet
            _stateController.TempMagBuffer.Clear();
            _stateController.TempPhaseBuffer.Clear();
        }

        /// <summary>
        /// Hamming-style window scaled to sum to nSize; nSize of 1 divides by zero in the cosine
        /// term.
        /// </summary>
        private static List<double> NominalWindowUA(int nSize) // returns a vector representing un-normalized Hamming window
        {
            var result = new List<double>(nSize);
            double a0 = 0.54348;
            double a1 = 0.45652;
            double sum = 0;

            for (int i = 0; i < nSize; i++)
            {
                result.Add(a0 - a1 * Math.Cos(2 * Math.PI * i / (nSize - 1)));
                sum += result[i];
            }

            for (int i = 0; i < nSize; i++)
            {
                result[i] = result[i] * nSize / sum;
            }
            return result;
        }
    }
}
