/*
 * Computes group delay along a sweep by fitting a least-squares line to unwrapped phase against
 * frequency over a sliding window of points, and writes the negated slope divided by 360 into an
 * output list as real-valued complex numbers. The caller feeds the sweep in chunks
 * myStart..myStop. GroupDelayProcessor keeps nothing between calls, so all cross-chunk state lives
 * in the GroupDelayBuffer passed with every call: the full-sweep phase copy, the window list, the
 * running sums and the start flag. PerformGroupDelay passes that buffer's window list to
 * comPerformGD, which sends one-point chunks to comPerformGD_1pt. Both routines read and rewrite
 * displayStart and displayStop, so the range reported for one chunk steers the next.
 */
using ZENDARO.VnaApp.CMath;
using System;
using System.Collections.Generic;

namespace ZENDARO.Vna.App.Components.Calibrations.Core
{
    /// <summary>
    /// Per-trace state carried between chunks. PhaseBuffer holds a copy of the whole sweep's input.
    /// GDBuffer is the fit-window list. The saved sums let the next window's fit be derived from
    /// the previous one.
    /// </summary>
    public class GroupDelayBuffer
    {
        private object _syncLock = new object();

        public GroupDelayBuffer()
        {
            PhaseBuffer = new List<FloatComplex>();
            GDBuffer = new List<FloatComplex>();
        }

        public bool GDStartFlag { get; set; }

        /// <summary>
        /// Running sums of x·x, x·y, x and y for the last fitted window, where x is frequency and y
        /// is unwrapped phase. They match only the window whose first point is Lastfreq/Lastphase.
        /// </summary>
        public double Sxx_saved { get; internal set; }

        public double Sxy_saved { get; internal set; }

        public double Sx_saved { get; internal set; }

        public double Sy_saved { get; internal set; }

        /// <summary>
        /// First frequency and phase of the last fitted window. The next incremental update
        /// subtracts this point as the one leaving the window.
        /// </summary>
        public double Lastfreq { get; internal set; }

        public double Lastphase { get; internal set; }

        public List<FloatComplex> PhaseBuffer { get; internal set; }

        public List<FloatComplex> GDBuffer { get; internal set; }

        public object SyncLock
        {
            get { return _syncLock; }
        }
    }
    public class GroupDelayProcessor : IGroupDelayProcessor
    {
        #region Instance Propertise
        private static IGroupDelayProcessor _instance;
        /// <summary>
        /// One shared processor, created on first read. It has no fields, so each result depends
        /// only on the arguments and the GroupDelayBuffer.
        /// </summary>
        public static IGroupDelayProcessor Instance
        {
            get
            {
                return _instance ?? (_instance = new GroupDelayProcessor());
            }
        }
        #endregion

        #region Methods
        public void PerformGroupDelay(ref int displayStart, ref int displayStop, int myStart, int myStop, int groupDelayPts, IList<double> freqList,
                                      IList<FloatComplex> myInBuffer, IList<FloatComplex> myOutBuffer, GroupDelayBuffer gdBuffer)
        {
            // The point count comes from the frequency list, so freqList must span the whole
            // sweep, and the input and output lists must be indexable up to that count.
            var nPoints = freqList.Count;
            var nWindow = groupDelayPts;
            var myBuffer = gdBuffer.GDBuffer;
            var gdfreq = freqList;

            comPerformGD(gdfreq, myInBuffer, myOutBuffer, myBuffer, nWindow, ref displayStart, ref displayStop, myStart,
                                 myStop, nPoints, gdBuffer);
        }
        #endregion

        #region FlatnessModel Methods
        /// <summary>
        /// Processes sweep indices myStart..myStop inclusive. The window starts at half of nWindow
        /// (at least 2) points and grows by one per output until it reaches nWindow, then it
        /// slides. With nWindow = 5, outputs 0..3 use points 0..1, 0..2, 0..3 and 0..4, and output
        /// 4 uses points 1..5. Only myBuffer's count matters here; the phase values come from
        /// phaseUnwrp, indexed by sweep position.
        /// </summary>
        public void comPerformGD(IList<double> gdfreq, IList<FloatComplex> myInBuffer, IList<FloatComplex> myOutBuffer,
                                IList<FloatComplex> myBuffer, int nWindow, ref int displayStart, ref int displayStop,
                                int myStart, int myStop, int nPts, GroupDelayBuffer gdBuffer)
        {
            // A one-point chunk goes to comPerformGD_1pt, which fits the buffered complex values
            // directly.
            if (myStart == myStop)
            {
                comPerformGD_1pt(gdfreq, myInBuffer, myOutBuffer, myBuffer, nWindow, ref displayStart, ref displayStop,
                                 myStart, myStop, nPts, gdBuffer);
                return;
            }

            if (myStart == 0)
            {
                // A new sweep clears the start flag before the restart test further down.
                gdBuffer.GDStartFlag = false;
                // PhaseBuffer is rebuilt from the whole input when it is null or the point count
                // has changed, so copyInPhase can index it up to nPts − 1.
                if (gdBuffer.PhaseBuffer == null || gdBuffer.PhaseBuffer.Count != nPts)
                {
                    gdBuffer.PhaseBuffer = new List<FloatComplex>(myInBuffer);
                }
            }
            else
            {
                if (gdBuffer.PhaseBuffer == null || gdBuffer.PhaseBuffer.Count != nPts)
                {
                    gdBuffer.PhaseBuffer = new List<FloatComplex>(myInBuffer);
                }
            }
            int nWindowDiv2 = nWindow / 2;
            double groupDelay;
            List<double> phaseUnwrp;

            int nWindowFlat;
            // Only the copy into PhaseBuffer is done under a lock, and the lock is taken on that
            // list itself.
            lock (gdBuffer.PhaseBuffer)
            {
                copyInPhase(myInBuffer, gdBuffer.PhaseBuffer, myStart, myStop);
            }
            //setup datatypes and variables used for the unwrapping
            phaseUnwrp = new List<double>(myInBuffer.Count);
            // The whole sweep is unwrapped on every call. Indices outside this chunk keep the
            // values from earlier chunks or from the rebuild above.
            Helper.unwrap_dj_fast(gdBuffer.PhaseBuffer, phaseUnwrp);
            int newPoints = 0;
            if ((myStart == 0) && (myStop == myStart))
            {//if the sweep is starting and has only one point
                gdBuffer.GDStartFlag = true;
                displayStart = 0;
                displayStop = 0;
            }
            else
            {
                // A window of one point or less gives no slope, so outputs and the display range
                // are left as they are.
                if (nWindow <= 1)
                    return;

                //if the sweep is starting or if this is the first sweep since the window length has changed   	
                if ((displayStart == myStart) || (myStart == 0) || (gdBuffer.GDStartFlag))
                {
                    // On a restart the window list is cleared and the display range collapses to
                    // myStart. The first fit is made once half the window (at least 2) has been
                    // collected, and a pending start flag makes the loop begin at index 0.
                    if (gdBuffer.GDStartFlag)
                    {
                        myStart = 0;
                    }
                    gdBuffer.GDStartFlag = false;
                    myBuffer.Clear();
                    displayStart = myStart;
                    displayStop = myStart;
                    nWindowFlat = nWindowDiv2;
                    if (nWindowFlat < 2)
                    {
                        nWindowFlat = 2;
                    }
                }
                else   //if it is neither the start of a sweep nor the first sweep of a new window length
                {
                    // Mid-sweep, the window length is recovered from how many points the list
                    // holds: one more than the count once the count reaches half the window,
                    // otherwise the starting half length.
                    if (myBuffer.Count >= nWindowDiv2)
                    {
                        nWindowFlat = myBuffer.Count + 1;
                    }
                    else
                    {
                        nWindowFlat = nWindowDiv2;
                        if (nWindowFlat < 2)
                        {
                            nWindowFlat = 2;
                        }
                    }
                    //be careful for the wrap-around case
                    if ((displayStart == 0) && (myStart == nWindowDiv2 + 1))
                    {
                        displayStart = displayStop + 1;
                    }
                    else if (displayStop > displayStart)
                    {			//add a point to the display
                        // If the previous call published a range, new outputs begin right after
                        // its last index. In the remaining case displayStart is kept, and the
                        // first new output rewrites that index.
                        displayStart = displayStop + 1;
                    }
                    else if ((displayStop == displayStart) && (myStart > nWindowDiv2 + 1))
                    {   //be careful for the wrap around case
                        displayStart = displayStop + 1;
                    }
                }
                // nFlat is the output index of the next fit and advances by one per fit, so
                // outputs trail the newest input by the starting window length minus one (1 point
                // for nWindow = 5).
                int nFlat = displayStart;

                for (int i = myStart; i <= myStop; i++)
                {
                    //*** add a point to the linear fit
                    if (myBuffer.Count < nWindow)
                    {
                        // The list only tracks how full the window is, and it never grows beyond
                        // nWindow entries.
                        myBuffer.Add(myInBuffer[i]);
                    }
                    //****t if the number of points in the buffer equals the filter length
                    if (myBuffer.Count == nWindowFlat)
                    {
                        displayStop = nFlat;
                        // Sweep index of the window's first point; the window ends at i.
                        int start = i - nWindowFlat + 1;
                        double xsqsum = 0.0;
                        double xsum = 0.0;
                        double ysum = 0.0;
                        double xysum = 0.0;
                        double tempx = 0.0;
                        double tempy = 0.0;
                        // For window starts 0 and 1 the sums are built from scratch. Later starts
                        // update the saved sums, which matches only if the previous fit in this
                        // sweep was the window one index earlier.
                        if (start <= 1)
                        {
                            for (int j = 0; j < nWindowFlat; j++)
                            {
                                tempx = gdfreq[start + j];
                                xsum += tempx;
                                ysum += phaseUnwrp[start + j];
                                xsqsum += tempx * tempx;
                                xysum += tempx * phaseUnwrp[start + j];
                            }
                            gdBuffer.Sx_saved = xsum;
                            gdBuffer.Sy_saved = ysum;
                            gdBuffer.Sxx_saved = xsqsum;
                            gdBuffer.Sxy_saved = xysum;
                            gdBuffer.Lastfreq = gdfreq[start];
                            gdBuffer.Lastphase = phaseUnwrp[start];
                        }
                        else
                        {
                            tempx = gdfreq[start + nWindowFlat - 1];
                            tempy = phaseUnwrp[start + nWindowFlat - 1];
                            // Moving from points 1..5 to 2..6 drops the terms of point 1
                            // (Lastfreq, Lastphase) and adds those of point 6.
                            xsum = gdBuffer.Sx_saved - gdBuffer.Lastfreq + tempx;
                            ysum = gdBuffer.Sy_saved - gdBuffer.Lastphase + tempy;
                            xsqsum = gdBuffer.Sxx_saved - (gdBuffer.Lastfreq) * (gdBuffer.Lastfreq) + tempx * tempx;
                            xysum = gdBuffer.Sxy_saved - (gdBuffer.Lastfreq) * (gdBuffer.Lastphase) + tempx * tempy;
                            gdBuffer.Sx_saved = xsum;
                            gdBuffer.Sy_saved = ysum;
                            gdBuffer.Sxx_saved = xsqsum;
                            gdBuffer.Sxy_saved = xysum;
                            gdBuffer.Lastfreq = gdfreq[start];
                            gdBuffer.Lastphase = phaseUnwrp[start];
                        }

                        // Least-squares slope = (n·Σxy − Σx·Σy)/(n·Σx² − (Σx)²). If every
                        // frequency in the window is equal, delta is zero and the double division
                        // gives a non-finite value.
                        double delta = nWindowFlat * xsqsum - xsum * xsum;
                        double slope = (nWindowFlat * xysum - xsum * ysum) / delta;
                        // With phase in degrees and frequency in hertz, −slope/360 is the delay in
                        // seconds. The single-point path converts radians to degrees before the
                        // same step.
                        groupDelay = -slope / 360.0;
                        // Output indices at or beyond nPts are not written.
                        if (nFlat < nPts)
                        {
                            myOutBuffer[nFlat] = new FloatComplex(groupDelay, 0.0);
                        }

                        nFlat = nFlat + 1;
                        newPoints++;
                        // The window grows by one per output until it equals nWindow. After that,
                        // the oldest entry is removed after each fit, so the next added point
                        // restores the count to nWindow.
                        if (nWindowFlat < nWindow)
                        {//if the points in the input buffer do not equal the filter length then increment buffer length
                            nWindowFlat = nWindowFlat + 1;
                        }
                        if ((nWindowFlat == nWindow) && (myBuffer.Count == nWindow))
                        {//if the points in the input buffer equal the filter length 
                            myBuffer.RemoveAt(0);
                        }
                    }
                }
                // Copy the trailing datapoint(s).
                // This only applies to the last buffer from the data stream.
                if (myStop == nPts - 1)
                {
                    // On the last chunk, the outputs still missing because of the lag are filled.
                    // With nWindow = 2 each is copied from its predecessor. Otherwise windows
                    // starting at nWindow−1 points and shrinking, each ending at myStop−1, are
                    // fitted from scratch, and the final index gets a copy of the preceding
                    // output.
                    int id = nFlat;
                    nWindowFlat = nWindow - 1;
                    if (nWindowFlat < 2)
                    {
                        for (int i = id; i <= myStop; i++)
                        {
                            // Need to copy the first current point before any average.
                            if (i > 0)
                            {
                                myOutBuffer[i] = myOutBuffer[(i - 1)];
                            }
                            displayStop = i;
                            newPoints++;
                        }
                    }
                    else
                    {
                        for (int i = id; i < myStop; i++)
                        {
                            //*** add a point to the linear fit
                            //*** if the number of points in the buffer equals the filter length
                            if (myBuffer.Count == nWindowFlat)
                            {
                                displayStop = nFlat;
                                // A fit happens only when the list count equals the current
                                // length, as it does after the main loop has been sliding (count
                                // nWindow−1); otherwise the loop just advances. The frequencies
                                // and phases used run from myStop − nWindowFlat to myStop − 1.
                                int start = myStop - nWindowFlat;
                                double xsqsum = 0.0;
                                double xsum = 0.0;
                                double ysum = 0.0;
                                double xysum = 0.0;
                                double tempx = 0.0;
                                for (int j = 0; j < nWindowFlat; j++)
                                {
                                    tempx = gdfreq[start + j];
                                    xsum += tempx;
                                    ysum += phaseUnwrp[start + j];
                                    xsqsum += tempx * tempx;
                                    xysum += tempx * phaseUnwrp[start + j];
                                }
                                double delta = nWindowFlat * xsqsum - xsum * xsum;
                                double slope = (nWindowFlat * xysum - xsum * ysum) / delta;
                                groupDelay = -slope / 360.0;
                                if (nFlat < nPts)
                                {
                                    myOutBuffer[nFlat] = new FloatComplex(groupDelay, 0.0);
                                }
                                nFlat = nFlat + 1;
                                newPoints++;
                                if (myBuffer.Count > 2)
                                {//remove the fi1rst point of the buffer only					
                                    // Each fit drops the oldest point, but the window never
                                    // shrinks below two points, so repeated fits at two points
                                    // reuse the same span.
                                    myBuffer.RemoveAt(0);
                                    nWindowFlat = myBuffer.Count;
                                }
                            }
                        }
                        // Copy the last point as an extra.
                        if ((nFlat > 0) && (nFlat < myOutBuffer.Count))
                        {
                            // The fits above stop one index short of myStop, so the last filled
                            // output is repeated into the next index.
                            myOutBuffer[nFlat] = myOutBuffer[(nFlat - 1)];
                        }
                        displayStop = myStop;
                    }
                }

                // move memory if we didn't update memory
                if ((newPoints == 0) && (displayStart > 0))
                {
                    // If this call produced no output, both ends of the display range move back
                    // one index.
                    displayStart = displayStart - 1;
                    displayStop = displayStop - 1;
                }
            }
        }

        /// <summary>
        /// Handles a single sweep index. Unlike comPerformGD, it fits the complex values held in
        /// myBuffer and recomputes phase and all four sums on every fit, without saved sums.
        /// Because nWindowFlat is local, the window length between calls is recovered from
        /// myBuffer.Count.
        /// </summary>
        public void comPerformGD_1pt(IList<double> gdfreq, IList<FloatComplex> myInBuffer, IList<FloatComplex> myOutBuffer,
                                 IList<FloatComplex> myBuffer, int nWindow, ref int displayStart, ref int displayStop,
                                 int myStart, int myStop, int nPts, GroupDelayBuffer gdBuffer)
        {
            if (myStart == 0)
            {
                gdBuffer.GDStartFlag = false;
            }

            double PI = 3.1415926535897932384626433832795;
            int nWindowDiv2 = nWindow / 2;
            double groupDelay;

            int nWindowFlat;

            int nFlat;
            DoubleVector xArray;
            DoubleVector yArray;
            DoubleVector yPhaseUnwrapArray;

            //if the sweep is starting 
            int newPoints = 0;
            // The first point of a sweep only seeds the window with input 0 and leaves the start
            // flag false; nothing is written to the output.
            if (myStart == 0)
            {
                gdBuffer.GDStartFlag = true;
                displayStart = 0;
                displayStop = 0;
                myBuffer.Clear();
                displayStart = myStart;
                displayStop = myStart;

                myBuffer.Add(myInBuffer[0]);
                gdBuffer.GDStartFlag = false;
                return;
            }
            if (nWindow <= 1)
                return;

            //if the sweep is starting or if this is the first sweep since the window length has changed   	
            if ((displayStart == myStart) || (myStart == 0) || (gdBuffer.GDStartFlag))
            {
                if (gdBuffer.GDStartFlag)
                {
                    myStart = 0;
                }
                gdBuffer.GDStartFlag = false;
                myBuffer.Clear();
                displayStart = myStart;
                displayStop = myStart;
                nWindowFlat = nWindowDiv2;
                if (nWindowFlat < 2)
                {
                    nWindowFlat = 2;
                }
            }
            else   //if it is neither the start of a sweep nor the first sweep of a new window length
            {
                // After a slide the count is nWindow − 1, which sets the length back to nWindow
                // for this point.
                if (myBuffer.Count >= nWindowDiv2)
                {
                    nWindowFlat = myBuffer.Count + 1;
                }
                else
                {
                    nWindowFlat = nWindowDiv2;
                    if (nWindowFlat < 2)
                    {
                        nWindowFlat = 2;
                    }
                }
                //be careful for the wrap-around case
                if ((displayStart == 0) && (displayStop == 0) && (myStart == nWindowDiv2 + 1))
                {
                    // Both wrap-around tests keep displayStart at 0 when myStart is one past half
                    // the window.
                    displayStart = 0;
                }
                else if ((displayStart == 0) && (myStart == nWindowDiv2 + 1))
                {
                    displayStart = 0;
                }
                else if (displayStop > displayStart)
                {			//add a point to the display
                    displayStart = displayStop + 1;
                }
                else if ((displayStop == displayStart) && (myStart > nWindowDiv2 + 1))
                {   //be careful for the wrap around case
                    displayStart = displayStop + 1;
                }
            }
            nFlat = displayStart;
            int i = myStart;
            //*** add a point to the linear fit
            if (myBuffer.Count < nWindow)
            {
                myBuffer.Add(myInBuffer[i]);
            }
            //****t if the number of points in the buffer equals the filter length
            if (myBuffer.Count == nWindowFlat)
            {
                displayStop = nFlat;
                xArray = new DoubleVector(nWindow);
                yArray = new DoubleVector(nWindow);
                yPhaseUnwrapArray = new DoubleVector(nWindow);
                for (int j = 0; j < nWindowFlat; j++)
                {
                    // Phase comes from the buffered values: their angles are unwrapped in radians
                    // and then scaled to degrees.
                    yArray[j] = (double)NMathFunctions.Arg(myBuffer[j]);
                }
                // The buffered points are paired with the frequencies of the indices ending at i,
                // starting at i − nWindowFlat + 1.
                int start = i - nWindowFlat + 1;
                for (int j = 0; j < nWindowFlat; j++)
                {
                    xArray[j] = gdfreq[start + j];
                }
                Helper.unwrap_dj(yArray, out yPhaseUnwrapArray, PI);
                yPhaseUnwrapArray = yPhaseUnwrapArray * 180.0 / PI;
                double sum_x = 0.0;
                double sum_y = 0.0;
                double sum_xsq = 0.0;
                double sum_xy = 0.0;
                for (int j = 0; j < nWindowFlat; j++)
                {
                    sum_x = sum_x + xArray[j];
                    sum_y = sum_y + yPhaseUnwrapArray[j];
                    sum_xsq = sum_xsq + xArray[j] * xArray[j];
                    sum_xy = sum_xy + xArray[j] * yPhaseUnwrapArray[j];
                }
                double delta = nWindowFlat * sum_xsq - sum_x * sum_x;
                double slope = (nWindowFlat * sum_xy - sum_x * sum_y) / delta;
                groupDelay = -slope / 360.0;
                if (nFlat < nPts)
                {
                    myOutBuffer[nFlat] = new FloatComplex(groupDelay, 0.0);
                }

                nFlat = nFlat + 1;
                newPoints++;
                // The length is raised even at nWindow, and reaching nWindow + 1 removes the
                // oldest point. The next call then derives the length again from the count.
                if (nWindowFlat <= nWindow)
                {//if the points in the input buffer do not equal the filter length then increment buffer length
                    nWindowFlat = nWindowFlat + 1;
                }
                if (nWindowFlat == nWindow + 1)
                {//if the points in the input buffer equal the filter length 
                    myBuffer.RemoveAt(0);
                }
            }

            if (myStop == nPts - 1)
            {
                // The last-chunk tail follows comPerformGD, except that each window's phases are
                // taken from the buffered values.
                int id = nFlat;
                nWindowFlat = nWindow - 1;
                if (nWindowFlat < 2)
                {
                    for (i = id; i <= myStop; i++)
                    {
                        // Need to copy the first current point before any average.
                        if (i > 0)
                        {
                            myOutBuffer[i] = myOutBuffer[(i - 1)];
                        }
                        displayStop = i;
                        newPoints++;
                    }
                }
                else
                {
                    for (i = id; i < myStop; i++)
                    {
                        //*** add a point to the linear fit
                        //*** if the number of points in the buffer equals the filter length
                        if (myBuffer.Count == nWindowFlat)
                        {
                            displayStop = nFlat;
                            xArray = new DoubleVector(nWindow);
                            yArray = new DoubleVector(nWindow);
                            yPhaseUnwrapArray = new DoubleVector(nWindow);
                            for (int j = 0; j < nWindowFlat; j++)
                            {
                                yArray[j] = (double)NMathFunctions.Arg(myBuffer[j]);
                            }
                            // Buffer entries 0..nWindowFlat−1 are paired with the frequencies at
                            // myStop − nWindowFlat through myStop − 1.
                            int start = myStop - nWindowFlat;
                            for (int j = 0; j < nWindowFlat; j++)
                            {
                                xArray[j] = gdfreq[start + j];
                            }
                            Helper.unwrap_dj(yArray, out yPhaseUnwrapArray, PI);
                            yPhaseUnwrapArray = yPhaseUnwrapArray * 180.0 / PI;
                            double sum_x = 0.0;
                            double sum_y = 0.0;
                            double sum_xsq = 0.0;
                            double sum_xy = 0.0;
                            for (int j = 0; j < nWindowFlat; j++)
                            {
                                sum_x = sum_x + xArray[j];
                                sum_y = sum_y + yPhaseUnwrapArray[j];
                                sum_xsq = sum_xsq + xArray[j] * xArray[j];
                                sum_xy = sum_xy + xArray[j] * yPhaseUnwrapArray[j];
                            }
                            double delta = nWindowFlat * sum_xsq - sum_x * sum_x;
                            double slope = (nWindowFlat * sum_xy - sum_x * sum_y) / delta;
                            groupDelay = -slope / 360.0;
                            if (nFlat < nPts)
                            {
                                myOutBuffer[nFlat] = new FloatComplex(groupDelay, 0.0);
                            }
                            nFlat = nFlat + 1;
                            newPoints++;
                            if (myBuffer.Count > 2)
                            {//remove the fi1rst point of the buffer only					
                                myBuffer.RemoveAt(0);
                                nWindowFlat = myBuffer.Count;
                            }
                        }
                    }
                    // Copy the last point as an extra.
                    if ((nFlat > 0) && (nFlat < myOutBuffer.Count))
                    {
                        myOutBuffer[nFlat] = myOutBuffer[(nFlat - 1)];
                    }
                    displayStop = myStop;
                }
            }

            // move memory if we didn't update memory
            if ((newPoints == 0) && (displayStart > 0))
            {
                displayStart = displayStart - 1;
                displayStop = displayStop - 1;
            }
        }
        
        /// <summary>
        /// Copies indices myStart..myStop inclusive, so the target must already hold at least
        /// myStop + 1 entries; the nPts-sized rebuild in comPerformGD provides this when myStop
        /// &lt; nPts.
        /// </summary>
        private void copyInPhase(IList<FloatComplex> myInBuffer, IList<FloatComplex> myPhaseBuffer, int myStart, int myStop)
        {
            for (int x = myStart; x <= myStop; x++)
            {
                myPhaseBuffer[x] = myInBuffer[x];
            }
        }
        #endregion
    }
}
