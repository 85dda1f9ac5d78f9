/*
 * Drives the IState machine by holding the current state and switching it through SetNextState. It
 * also owns the buffers and indices that states share: point counts, first- and last-section
 * bounds, magnitude, phase, window and temporary lists, and the first-point value. Processing has
 * explicit begin, abort and end calls. Points go in through FillPoint and come out through
 * Calculate, which mirror the IState methods of the same shape.
 */
using System.Collections.Generic;
using ZENDARO.VnaApp.CMath;

namespace ZENDARO.Vna.App.Components.Calibrations.Core {
    internal interface IStateController {
        IState CurrentState {
            get;
        }

        void SetNextState(StateController.StateEnum stateEnum);


        int PointsToCollect {
            get; set;
        }

        int TotalNumPoints {
            get; set;
        }

        int LastValidIndex {
            get;
        }

        int StopIndexOfFirstSection {
            get; set;
        }

        int StartIndexOfLastSection {
            get; set;
        }

        List<FloatComplex> InOutBuffer {
            get; set;
        }

        List<double> DataMagBuffer {
            get; set;
        }

        List<double> DataPhaseBuffer {
            get; set;
        }

        List<double> SmthWindow {
            get; set;
        }

        bool GroupDelayOn {
            get; set;
        }

        int DisplayIndex {
            get; set;
        }

        FloatComplex FirstPointBuffer {
            get; set;
        }

        List<double> TempMagBuffer {
            get; set;
        }

        List<double> TempPhaseBuffer {
            get; set;
        }


        void FillPoint(int index);
        void FillPoint(FloatComplex inData);
        bool Calculate(out FloatComplex outData);

        void BeginProcessing();
        void AbortProcessing();
        void EndProcessing();
    }
}
