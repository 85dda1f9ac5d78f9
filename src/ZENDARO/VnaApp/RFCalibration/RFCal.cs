/*
 * Builds and tracks the measurement table for one RF calibration from SubCalType, CalPort and the
 * IsScalar and IsThruUpdate flags. CommitChanges derives the port list, builds
 * MeasurementsCompleted from it and picks the cal kit data-in routine that SetupCalKit later runs,
 * so it must come before SetupCalKit and ConfigMeasurementNeededTable.
 * ConfigMeasurementNeededTable seeds MeasurementsNeeded as per-type clones of the completed table.
 * SetMeasurementCompleted and ClearMeasurementStep then move single port entries between the two
 * tables, while ClearMeasurementCompletedTable resets every done flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.Calibrations.Core;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.RFCalibration
{
    internal class RFCal : IRFCalBase
    {
        private readonly IICalPortCollection _portConnectors;
        /// <summary>
        /// Assigned only by InitializeCalKitDataInDelegate; it is null until CommitChanges has run,
        /// so SetupCalKit called earlier throws NullReferenceException.
        /// </summary>
        private Action _calDataInDelegate;

        public RFCal(IRfCalCore baseCal, IICalPortCollection portConnectors)
        {
            BaseCal = baseCal;
            _portConnectors = portConnectors;
        }

        public IDictionary<CalMeasurementType, ICalMeasurementCollection> MeasurementsCompleted { get; set; }
        public IDictionary<CalMeasurementType, ICalMeasurementCollection> MeasurementsNeeded { get; set; }
        public CalConst.CalTypeSubEnum SubCalType { get; set; }
        public PortNumberEnum CalPort { get; set; }
        public CalMeasurementType ResponseType { get; set; }
        public bool IsScalar { get; set; }
        public bool IsThruUpdate { get; set; }
        public IRfCalCore BaseCal { get; set; }

        public void CommitChanges()
        {
            // The port list is set first because the reflection and response branches of
            // CreateMeasurementTable filter by it and read its first element.
            CalPortList = RFCalibratorHelper.GetReflectionPortList(CalPort);
            MeasurementsCompleted = CreateMeasurementTable();
            InitializeCalKitDataInDelegate();
        }

        public void SetupCalKit(double refImpedance, LineType lineType)
        {
            // The impedance is stored on BaseCal before the data-in routine runs, and that routine
            // receives the same BaseCal.
            BaseCal.RefImpedance = refImpedance;
            _calDataInDelegate.Invoke();
        }

        private void ReflectionCalKitDataIn()
        {
            foreach (var calPort in CalPortList)
            {
                // CalPortList holds ints, so each one is cast back to PortNumberEnum for the
                // connector call.
                _portConnectors.CalKitDataIn(BaseCal, (PortNumberEnum)calPort);
            }
        }
        private void TransmissionCalKitDataIn()
        {
            // Thru data goes in first, then the line parameters for that thru, both into the same
            // BaseCal.
            _portConnectors.ThruDataIn(BaseCal);
            _portConnectors.LineParamDataInForThru(BaseCal);
        }
        /// <summary>
        /// Full multiport pushes reflection standards for every listed port and then thru data,
        /// without the thru line parameters.
        /// </summary>
        private void FullMultiPortsCalKitDataIn()
        {
            foreach (var calPort in CalPortList)
            {
                _portConnectors.CalKitDataIn(BaseCal, (PortNumberEnum)calPort);
            }
            _portConnectors.ThruDataIn(BaseCal);
        }
        public void ConfigMeasurementNeededTable()
        {
            // Replaces any earlier needed table; each key receives the Clone of its completed
            // collection, and SetMeasurementCompleted later removes ports from these copies while
            // marking the originals done.
            MeasurementsNeeded = new Dictionary<CalMeasurementType, ICalMeasurementCollection>();
            List<CalMeasurementType> measurementKeys = MeasurementsCompleted.Keys.ToList();
            foreach (var measurementKey in measurementKeys)
            {
                MeasurementsNeeded.Add(measurementKey, MeasurementsCompleted[measurementKey].Clone() as ICalMeasurementCollection);
            }
        }

        /// <summary>
        /// True only when the type exists and has an entry for the port; IsDone is not checked.
        /// </summary>
        public bool Measure(PortNumberEnum calPort, CalMeasurementType measurement)
        {
            return MeasurementsCompleted.ContainsKey(measurement) && MeasurementsCompleted[measurement].Measurement.ContainsKey(calPort);
        }
        private IDictionary<CalMeasurementType, ICalMeasurementCollection> CreateMeasurementTable()
        {
            IDictionary<CalMeasurementType, ICalMeasurementCollection> table = new Dictionary<CalMeasurementType, ICalMeasurementCollection>();

            // There is no default branch, so any other subtype yields an empty table.
            switch (SubCalType)
            {
                case CalConst.CalTypeSubEnum.Reflection:
                    AddReflectionToMeasurementTable(ref table);
                    break;
                case CalConst.CalTypeSubEnum.Transmission:
                    // A thru update replaces the whole transmission set with a single ThruUpdate
                    // entry on CalPort.
                    if (IsThruUpdate)
                    {
                        AddThruUpdateToMeasurementTable(ref table);
                    }
                    else
                    {
                        // In scalar mode an optional ZeroSensor entry precedes Thru, and
                        // AddThruToMeasurementTable then leaves out Isol.
                        if (IsScalar)
                        {
                            AddZeroSensorToMeasurementTable(ref table);
                        }
                        AddThruToMeasurementTable(ref table);
                    }
                    break;
                case CalConst.CalTypeSubEnum.FullMultiPorts:
                    if (IsThruUpdate)
                    {
                        AddThruUpdateToMeasurementTable(ref table);
                    }
                    else
                    {
                        if (IsScalar)
                        {
                            AddZeroSensorToMeasurementTable(ref table);
                        }
                        AddReflectionToMeasurementTable(ref table);
                        AddThruToMeasurementTable(ref table);
                    }
                    break;
                // For Response, only the entry whose key equals ResponseType can count any ports.
                // For example, with ResponseType Open and ports 1 and 2 both in CalPortList,
                // numPorts is 2, Open gets a two-entry collection, and an optional two-entry Load
                // follows.
                case CalConst.CalTypeSubEnum.Response:
                    int optMeasCount = 0;
                    foreach (var measurement in _portConnectors.MeasurementsCompletedTable)
                    {
                        var numPorts = 0;
                        // The ResponseType test does not depend on the port, so the count is zero
                        // for every other measurement type.
                        numPorts = measurement.Value.Measurement.Count(port => CalPortList.Contains((int) port.Key) && ResponseType == measurement.Key);
                        if (numPorts != 0)
                        {
                            table.Add(measurement.Key, numPorts > 1 ? new CalMeasurementCollection(numPorts)
                                                                    : new CalMeasurementCollection((PortNumberEnum)CalPortList[0]));
                            // Since only the ResponseType key can match, this holds that key's
                            // port count.
                            optMeasCount = numPorts;
                        }
                    }
                    if (optMeasCount != 0)
                    {
                        // Built the same way as the response entry so Load has the same shape, and
                        // every entry is then flagged IsOptional.
                        var cmc = optMeasCount > 1 ? new CalMeasurementCollection(optMeasCount) : new CalMeasurementCollection((PortNumberEnum)CalPortList[0]);
                        foreach (var calMeasurement in cmc)
                        {
                            calMeasurement.IsOptional = true;
                        }
                        table.Add(CalMeasurementType.Load,cmc);
                    }
                    break;
            }
            return table;
        }
        /// <summary>
        /// Response reuses the reflection routine; for any other subtype the delegate keeps its
        /// earlier value.
        /// </summary>
        private void InitializeCalKitDataInDelegate()
        {
            switch (SubCalType)
            {
                case CalConst.CalTypeSubEnum.Response:
                case CalConst.CalTypeSubEnum.Reflection:
                    _calDataInDelegate = ReflectionCalKitDataIn;
                    break;
                case CalConst.CalTypeSubEnum.Transmission:
                    _calDataInDelegate = TransmissionCalKitDataIn;
                    break;
                case CalConst.CalTypeSubEnum.FullMultiPorts:
                    _calDataInDelegate = FullMultiPortsCalKitDataIn;
                    break;
            }
        }
        private void AddZeroSensorToMeasurementTable(ref IDictionary<CalMeasurementType, ICalMeasurementCollection> table)
        {
            // A single entry on CalPort, flagged IsOptional.
            var cmc = new CalMeasurementCollection(CalPort);
            cmc[CalPort].IsOptional = true;
            table.Add(CalMeasurementType.ZeroSensor, cmc);
        }
         /// <summary>
         /// Adds one entry for each type in the connectors' completed table that has at least one
         /// port in CalPortList. For example, if Short exists on ports 1, 2 and 3 and the list is
         /// {1, 2}, the count is 2 and a two-entry collection is added; a count of 1 keys the
         /// collection to the first listed port.
         /// </summary>
         private void AddReflectionToMeasurementTable(ref IDictionary<CalMeasurementType, ICalMeasurementCollection> table)
         {
             foreach (var measurement in _portConnectors.MeasurementsCompletedTable)
             {
                 var numPorts = 0;
                 numPorts = measurement.Value.Measurement.Count(port => CalPortList.Contains((int) port.Key));
                 if (numPorts != 0)
                 { 
                     table.Add(measurement.Key, 
                         numPorts > 1 
                         ? new CalMeasurementCollection(numPorts) 
                         : new CalMeasurementCollection((PortNumberEnum)CalPortList[0]));
                 }
             }
        }
        private void AddThruToMeasurementTable(ref IDictionary<CalMeasurementType, ICalMeasurementCollection> table)
        {
            // Thru is always added on CalPort; Isol follows only in vector mode, as an optional
            // entry.
            table.Add(CalMeasurementType.Thru, new CalMeasurementCollection(CalPort));
            if (IsScalar) 
                return;
            var cmc = new CalMeasurementCollection(CalPort);
            cmc[CalPort].IsOptional = true;                            
            table.Add(CalMeasurementType.Isol, cmc);
        }
        private void AddThruUpdateToMeasurementTable(ref IDictionary<CalMeasurementType, ICalMeasurementCollection> table)
        {
            table.Add(CalMeasurementType.ThruUpdate,new CalMeasurementCollection(CalPort));
        }
        /// <summary>
        /// Resets IsDone on every completed entry but leaves MeasurementsNeeded untouched; a null
        /// table makes this a no-op.
        /// </summary>
        public void ClearMeasurementCompletedTable()
        {
            if (MeasurementsCompleted == null)
            {   
                return;
            }
            foreach (var measurement in MeasurementsCompleted.SelectMany(item => item.Value.Measurement))
            {
                measurement.Value.IsDone = false;
            }
        }

        /// <summary>
        /// The port is removed from the needed copy, the completed entry is marked done, and the
        /// type is dropped from the needed table once its last port is gone. If the needed table
        /// lacks the type, the first line throws and the empty catch swallows it, so nothing is
        /// marked done.
        /// </summary>
        public void SetMeasurementCompleted(PortNumberEnum calPort, CalMeasurementType measurement)
        {
            try
            {
                MeasurementsNeeded[measurement].Measurement.Remove(calPort);
                MeasurementsCompleted[measurement].Measurement[calPort].IsDone = true;
                if (MeasurementsNeeded[measurement].Measurement.Count == 0)
                {
                    MeasurementsNeeded.Remove(measurement);
                }
            }
            catch
            {}
        }

        /// <summary>
        /// Reverses SetMeasurementCompleted: clears IsDone and puts the port back into
        /// MeasurementsNeeded. Into an existing collection it adds a clone of the completed entry;
        /// otherwise it adds a new single-port collection that copies the now-false IsDone and the
        /// IsOptional flag. Missing keys throw into the empty catch.
        /// </summary>
        public void ClearMeasurementStep(PortNumberEnum calPort, CalMeasurementType measurement)
        {
            try
            {
                var calMeas = MeasurementsCompleted[measurement].Measurement[calPort];
                calMeas.IsDone = false;
                if (MeasurementsNeeded.ContainsKey(measurement))
                {
                    if (!MeasurementsNeeded[measurement].Measurement.ContainsKey(calPort))
                    {
                        MeasurementsNeeded[measurement].Measurement.Add(calPort,
                                                                        calMeas.Clone() as ICalMeasurement);
                    }
                }
                else
                {
                    var collection = new CalMeasurementCollection(calPort);
                    foreach (var item in collection)
                    {
                        item.IsDone = calMeas.IsDone;
                        item.IsOptional = calMeas.IsOptional;
                    }
                    MeasurementsNeeded.Add(measurement, collection);
                }
            }
            catch
            {}
        }
        /// <summary>
        /// Filled by CommitChanges from RFCalibratorHelper.GetReflectionPortList for CalPort.
        /// </summary>
        private List<int> CalPortList { get; set; }
    }
}
