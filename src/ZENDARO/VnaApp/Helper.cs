using System;
using System.Collections.Generic;
using System.Linq;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Common.Comparison;
using ZENDARO.Common.Extensions;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp {

    /// <summary>
    /// A collection of helper functions to help support the calibration module
    /// </summary>
    public class Helper {

        /// <summary>
        /// Create the list of positional data.
        /// </summary>
        /// <param name="numPoints">Number of data points in the positional list.</param>
        /// <param name="totalPoints">The total number of data points to fill in the positional list</param>
        /// <param name="strtRange">The start range value.</param>
        /// <param name="stpRange">The stop range vlaue.</param>
        /// <param name="stepSize">The number of steps between the range values.</param>
        /// <param name="dataList">The positional list that is to be created</param>
        public static void CalculatePositionalList( int numPoints, int totalPoints, double strtRange, double stpRange, double stepSize, List<double> dataList ) {

            double tempRange = strtRange;
            // Number of list slots per frequency step, rounded up. Example: 10 total points over 4
            // points gives 2.5, so 3 slots share each step value.
            var tempPts = (Double)totalPoints / numPoints;
            var sweepIncrementValue = (int)Math.Ceiling( tempPts );

            // One slot per step or fewer: each of the first numPoints entries gets its own step
            // value.
            if( sweepIncrementValue <= 1 ) {
                for( int i = 0; i < numPoints; i++ ) {
                    dataList[i] = tempRange;
                    tempRange += stepSize;
                    // The 0.1 tolerance lets small rounding in the running sum pass; past that,
                    // the value is held at the stop range.
                    if( tempRange > stpRange + 0.1 ) tempRange = stpRange;
                }
                return;
            }

            // Number of groups of sweepIncrementValue slots. Example: 10 points with an increment
            // of 3 gives 4 groups.
            int numSweepIncrements = (int)Math.Ceiling( (Double)totalPoints / sweepIncrementValue );
            int count = 0;
            for( int j = 0; j < numSweepIncrements; j++ ) {
                if( count > totalPoints ) break;
                int start = j * sweepIncrementValue;
                int stop = (j + 1) * sweepIncrementValue;
                // The last group is clipped at totalPoints, so it ends with the final list entry.
                if( stop >= totalPoints ) {
                    stop = totalPoints;
                }
                for( int i = start; i < stop; i++ ) {
                    dataList[count] = tempRange;
                    count += 1;
                }
                // The range advances once per group, not once per slot, so every slot in a group
                // shares one value.
                tempRange += stepSize;
                if( tempRange > stpRange + 0.1 ) tempRange = stpRange;
            }
        }

        /// <summary>Adjusts the size of the freqIndexList.
        /// New data is initialized to 0. Values less than 0 are invalid and are not changed.</summary>
        /// <remarks>
        /// Sets the list size to the new size and resets the vales to 0.
        /// Use this version for ListBoxes - data[i] = i
        /// </remarks>
        /// <param name="size">Size of the list.</param>
        /// <param name="init"></param>
        /// <param name="list">List of frequencies. Could be frequency values or frequency indexes.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands" )]
        public static void ComputeNewFreqIndexListSize( int size, bool init, List<int> list ) {
            // Locks on the list itself, so it only excludes other code that also locks this same
            // list instance.
            lock( list ) {
                var newSize = size;
                var data = list;

                // Resize the List
                if( newSize > data.Count ) {
                    var totalCount = newSize - data.Count;

                    // Redefine the existing data
                    for( int i = 0; i < data.Count; i++ ) {
                        // Growing zeroes the existing entries as well; nothing from the old
                        // contents is kept.
                        data[i] = 0;
                    }
                    // The list is grown whether or not init is set.
                    // Initialize the new data
                    for( int i = 0; i < totalCount; i++ ) {
                        data.Add( 0 );
                    }

                }
                else if( newSize < data.Count ) {
                    // newSize is smaller than current freq data list size.
                    // Resize data list. Redefine data for the new list size.

                    var countDif = data.Count - newSize;
                    var startIndx = newSize;
                    // Entries from newSize onward are dropped. The kept entries are zeroed only
                    // when init is true.
                    data.RemoveRange( startIndx, countDif );
                    // Redefine the existing data
                    if( init ) {
                        for( int i = 0; i < data.Count; i++ ) {
                            data[i] = 0;
                        }
                    }

                    // Free up memory if we need to for the list
                    if( data.CallTrimExcess() ) {
                        data.TrimExcess();
                        data.Capacity = (data.Count);
                    }
                }
            }
        }

        /// <summary>Adjusts the size of the freqList to the maximum number of points.
        /// New data is initialized to 0. Values less than 0 are invalid and are not changed.</summary>
        /// <remarks>
        /// Sets the list size to the new size and resets the values to 0.
        /// </remarks>
        /// <param name="size">New size for the list.</param>
        /// <param name="list">The frequency list.</param>
        public static void ComputeNewFreqListSize( int size, List<double> list ) {
            // Same as the three-argument overload with a default of 0.0.
            ComputeNewFreqListSize( size, list, 0.0 );
        }

        /// <summary>Adjusts the size of the freqList to the maximum number of points.
        /// New data is initialized to dftVal. Values less than 0 are invalid and are not changed.</summary>
        /// <remarks>
        /// Sets the list size to the new size and resets the values to 0.
        /// </remarks>
        /// <param name="size">New size for the list.</param>
        /// <param name="list">The frequency list.</param>
        /// <param name="dftVal"></param>
        public static void ComputeNewFreqListSize( int size, List<double> list, Double dftVal ) {
            lock( list ) {
                var newSize = size;
                var data = list;
                // Resize the List
                if( newSize > data.Count ) {
                    var totalCount = newSize - data.Count;

                    // Redefine the existing data
                    for( int i = 0; i < data.Count; i++ ) {
                        data[i] = dftVal;
                    }

                    // Initialize the new data
                    for( int i = 0; i < totalCount; i++ ) {
                        data.Add( dftVal );
                    }
                }

                // This is a separate if, not an else, but after growing Count equals newSize, so
                // this block cannot run in the same call.
                if( newSize < data.Count ) {
                    // newSize is smaller than current freq data list size.
                    // Resize data list. Redefine data for the new list size.

                    var countDif = data.Count - newSize;
                    var startIndx = newSize;
                    data.RemoveRange( startIndx, countDif );

                    // Redefine the existing data
                    for( int i = 0; i < data.Count; i++ ) {
                        // After shrinking, the kept entries are reset to 0, not to dftVal.
                        data[i] = 0;
                    }

                    // Free up memory if we need to for the list
                    if( data.CallTrimExcess() ) {
                        data.TrimExcess();
                        data.Capacity = (data.Count);
                    }
                }
            }
        }

        /// <summary>
        /// Copies all from one list and moves it to the other list
        /// that has size is zero
        /// </summary>
        /// <param name="to">list to copy to</param>
        /// <param name="from">list to copy from</param>
        public static void CopyToSizeZeroList<T>( List<T> to, List<T> from ) {
            // Items are appended, so anything already in "to" stays ahead of the copied items.
            var total = from.Count;
            for( int i = 0; i < total; i++ ) {
                to.Add( from[i] );
            }
        }

        /// <summary>
        /// Copy the list any employ the method call to copy all items from one list to the
        /// target list.
        /// </summary>
        /// <remarks>If the count of the list is not 0 the list will be cleared.</remarks>
        /// <param name="to">list to copy to</param>
        /// <param name="from">list to copy from</param>
        public static void CopyList<T>( List<T> to, List<T> from ) {
            // A null source leaves the destination untouched and does not clear it.
            if( from == null ) return;

            to.Clear();
            CopyToSizeZeroList( to, from );
        }

        /// <summary>
        /// Copy the list any employ the method call to copy all items from one list to the
        /// target list.
        /// </summary>
        /// <param name="to">list to copy to</param>
        /// <param name="from">list to copy from</param>
        /// <param name="start">For lists to copy</param>
        /// <param name="stop">For lists to copy</param>
        public static void CopyList<T>( List<T> to, List<T> from, int start, int stop ) {
            // Precondition: Make sure the desitnation List is not empty for index assignment.
            if( to.Count == 0 ) return;

            // The stop index is inclusive. Both lists must hold index stop, or the indexer throws.
            for( int k = start; k <= stop; k++ ) {
                to[k] = from[k];
            }
        }

        /// <summary>
        /// Returns the index value of the valid position list index that corresponds
        /// to the proposed value passed.
        /// </summary>
        /// <remarks>Positional list may or may not be sorted</remarks>
        /// <param name="proposedValue">Value to find the proper index for out of the position list.</param>
        /// <param name="positonalList">List of positional data. NOTE: This does not have to be sorted (low to high with the idex array).</param>
        /// <param name="maxIndex">The maximum index value that defines the size of the positionalList</param>
        /// <returns>The index value within the postional list that corresponds to the value passed in.</returns>
        public static Int32 FindClosestPositionalValue( double proposedValue, List<double> positonalList, int maxIndex) {
            // Binary search over the leading run of entries before the first -1, which acts as an
            // end marker. This assumes that run is sorted ascending.
            Int32 index = 0;

            var min = 0;
            var lowIndex = min;
            var cal_index = min;
            var cal_found = true;
            var possibleMax = positonalList.Count;

            // A positive maxIndex caps the scan. Zero or a negative value scans the whole list.
            if( maxIndex > 0 ) possibleMax = maxIndex;
            while( cal_index < possibleMax && !Comparison.EssentiallyEqual( positonalList[cal_index], -1 ) ) {
                ++cal_index;
            }

            var highIndex = cal_index - 1;
            while( lowIndex <= highIndex ) {
                index = ( lowIndex + highIndex) / 2;
                if( proposedValue < positonalList[index] ) {
                    highIndex = index - 1;
                } else if( proposedValue > positonalList[index] ){
                    lowIndex = index + 1;
                }
                else {
                    // An exact match clears cal_found, so the midpoint index is returned as is.
                    cal_found = false;
                    break;
                }
            }

            if( cal_found ) {
                // Clamp both bounds into the valid run before comparing their distances. A ties
                // goes to lowIndex.
                if( highIndex < min ) highIndex = min;
                if( lowIndex > cal_index - 1 ) lowIndex = cal_index - 1;

                // With no valid entries, cal_index is 0 and lowIndex becomes -1, so this indexer
                // throws.
                if( positonalList[lowIndex] - proposedValue > proposedValue - positonalList[highIndex] ) {
                    index = highIndex;
                } else {
                    index = lowIndex;
                }
            }
            return index - min;
        }

        /// <summary>
        /// Gets the closest value and index out of the target list for our proposed value.
        /// </summary>
        /// <param name="propose">Value to look for. Could be an index or value.</param>
        /// <param name="targetList">List to search. If this is an index value list, the list must be sorted.</param>
        /// <param name="index">Returns the index for the closest value. The index has the high and low
        /// tie logic in it. </param>
        /// <returns>The closest value.</returns>
        public static Double GetClosestCalValue( Double propose, List<double> targetList, out int index ) {

            // A maxIndex of 0 searches the whole list, up to the first -1 marker.
            index = Helper.FindClosestPositionalValue( propose, targetList, 0 );
            var response = targetList[index];

            return response;
        }

        /// <summary>
        /// Checks to see if point is within the span of the trace - if so it retrieves the proper
        /// index out of the cal list and applies that to all the points.  If the point is not
        /// within the sweep range it just returns a null list.
        /// </summary>
        /// <param name="numPoints">Number of meas points</param>
        /// <param name="freq">Frequency to find.</param>
        /// <param name="calibratedFreq">List of frequencies to search.</param>
        /// <returns>Single index list of found index (tie handling) or a list with all the same index data.</returns>
        public static List< int > GetCWCalibratedIndexes( int numPoints, double freq, List<double> calibratedFreq ) {
            // List.BinarySearch returns the bitwise complement of the insertion point when freq is
            // not found, so indexFound can be negative.
            var indexFound = calibratedFreq.BinarySearch( freq );
            if( indexFound < 0 ) {
                // Outside the span gives a null list; inside it, the closer neighbour is used.
                var insertAt = ~indexFound;
                if( insertAt == 0 || insertAt == calibratedFreq.Count ) return null;
                indexFound = ( calibratedFreq[insertAt] - freq > freq - calibratedFreq[insertAt - 1] ) ? insertAt - 1 : insertAt;
            }
            var calIndexes = new List< int >( numPoints );
            for( int i = 0; i < numPoints; i++ ) {
                calIndexes.Add( indexFound );
            }

            return calIndexes;
        }

        public static List< int > GetCalibratedIndexes( int calibratedPts, int numPointsSetting, int startIndex, int stopIndex ) {

            // Example: start 0, stop 100 and a setting of 11 give 101 true points and a spacing of
            // 10.
            var trueNumPoints = stopIndex - startIndex + 1;
            if( numPointsSetting > trueNumPoints ) {
                numPointsSetting = trueNumPoints;
            }
            // Integer spacing can fall short of the span. The last index is always added as
            // stopIndex, so the final gap may be wider than the others.
            var indexSpacing = CalculateIndexSpacing( numPointsSetting, trueNumPoints );
            var calIndexes = new List<int>( numPointsSetting );
            for( int i = 0; i < numPointsSetting - 1; i++ ) {
                calIndexes.Add( startIndex + indexSpacing * i );
            }
            // add the last index
            calIndexes.Add( stopIndex );
            return calIndexes;
        }

        public static int CalculateIndexSpacing( int validatedDataPoints, int calibratedPoints ) {

            // Integer division by the number of gaps. A point count of 1 spans the whole range.
            if( validatedDataPoints == 1 ) return calibratedPoints - 1;
            return (calibratedPoints - 1) / (validatedDataPoints - 1);
        }

        /// <summary>
        /// Returns a spacing that divides calibratedPoints - 1 evenly, searching outward one step
        /// at a time and trying the larger spacing first.
        /// </summary>
        private static int GetClosestIndexSpacing( int calibratedPoints, int indexSpacing ) {

            // Case 1: IS < 1
            // IS - 0, is illegal
            // return 1
            if( indexSpacing <= 1 ) {
                return 1;
            }

            // Case 2: IS >= CP
            // This means only 2 points are measured
            // The largest index spacing possible is CP - 1
            // (first point index is 0, 2nd is CP - 1 in this case)
            else if( indexSpacing >= calibratedPoints - 1 ) {
                // Only the two end points remain.
                return calibratedPoints - 1;
            }

            // Case 3: 1 < IS < CP 
            else {
                var indexOffset = 0;
                var foundClosestIS = CanDivideEvenly( calibratedPoints, indexSpacing );
                // this will be a fence out when the indexSpacing is CP - 2
                // or when the index space is < CP / 3, since assuming CP divides evenly
                // the lowest non-trivial indexSpacing would be CP/3 (2 intervals)
                while( false == foundClosestIS ) {
                    indexOffset++;        
                    foundClosestIS = SearchUp( calibratedPoints, ref indexSpacing, indexOffset );
                    if( foundClosestIS ) {
                        break;
                    }
                    foundClosestIS = SearchDown( calibratedPoints, ref indexSpacing, indexOffset ); 
                }
                return indexSpacing;
            }
        }

        private static bool SearchDown( int calibratedPoints, ref int indexSpacing, int indexOffset ) {
            var searchDown = indexSpacing - indexOffset;
            if( searchDown < 1 || searchDown > calibratedPoints ) {
                return false;
            }
            if( CanDivideEvenly( calibratedPoints, searchDown ) ) {
                indexSpacing = searchDown;
                return true;
            } 
            return false;
        }

        private static bool SearchUp( int calibratedPoints, ref int indexSpacing, int indexOffset ) {
            var searchUp = indexSpacing + indexOffset;
            if( searchUp < 1 || searchUp > calibratedPoints ) {
                return false;
            }
            if( CanDivideEvenly( calibratedPoints, searchUp ) ) {
                indexSpacing = searchUp;
                return true;
            } 
            return false;
        }

        /// <summary>
        /// Checks gaps, not points. Example: 11 points have 10 gaps, so spacings 2 and 5 divide
        /// evenly.
        /// </summary>
        private static bool CanDivideEvenly( int calibratedPoints, int indexSpacing ) {
            var remainder = (calibratedPoints - 1) % indexSpacing;
            return remainder == 0;
        }

        public static int GetClosestDatapointsWithCalOn( int calibratedPoints, int indexSpacing ) {
            var closestIS = Helper.GetClosestIndexSpacing( calibratedPoints, indexSpacing );
            // Example: 11 calibrated points with a spacing of 3 become a spacing of 2, which gives
            // 6 points.
            return (( calibratedPoints - 1 ) / closestIS) + 1;
        }

        public static List<int> GetIndexesList( int numPoints ) {
            var indexes = new List<int>( numPoints );
            for( int i = 0; i < numPoints; i++ ) {
                indexes.Add( i );
            }
            return indexes;
        }

        public static void ResizeList<T>( int size, T defaultVal, ref List<T> targetList ) {

            // A copy is taken first because the target is cleared before it is refilled.
            var currentItems = targetList.ConvertAll( a => a );
            if( currentItems.Count < size ) {
                var numItemsNeeded = size - currentItems.Count;
                var cpx = new List<T>( numItemsNeeded );
                for( int i = 0; i < numItemsNeeded; i++ ) {
                    cpx.Add( defaultVal );
                }
                
                currentItems.AddRange( cpx );
            }
            targetList.Clear();
            // Capacity is set to size, so shrinking drops the trailing items.
            targetList.Capacity = size;
            for( int i = 0; i < size; i++ ) {
                targetList.Add( currentItems[i] );
            }
        }

        public static bool IsPortValid( PortNumberEnum p, int maxNumPorts ) {
            var retVal = true;
            switch( p ) {
            case PortNumberEnum.AuxInput: case PortNumberEnum.None:
                retVal = false;
                break;
            default:
                // The numeric value of the port must be below maxNumPorts. AuxInput and None are
                // never valid.
                if( (int)p >= maxNumPorts ) {
                    retVal = false;
                }
                break;
            }
            return retVal;
        }

    }
}
