/*
 * One state of the StateController machine: it names itself with a StateEnum, accepts points by
 * index or by complex value, and yields complex output through Calculate, which returns a bool
 * beside the out value.
 */
using System;
using System.Collections.Generic;
using ZENDARO.VnaApp.CMath;

namespace ZENDARO.Vna.App.Components.Calibrations.Core {

    internal interface IState {
        StateController.StateEnum Name {
            get;
        }

        /// <summary>
        /// Both calculate delegates reduce three lists of doubles to one FloatComplex; the
        /// first-and-last variant takes an extra double argument.
        /// </summary>
        Func<List<double>, List<double>, List<double>, FloatComplex> CalculateDelegate {
            get;
            set;
        }

        Func<List<double>, List<double>, List<double>, double, FloatComplex> CalculateFirstLastDelegate {
            get;
            set;
        }

        void FillPoint(FloatComplex data);
        void FillPoint(int index);
        bool Calculate(out FloatComplex data);

        Func<FloatComplex, double> MagProcessor {
            get;
            set;
        }

        Func<FloatComplex, double> PhaseProcessor {
            get;
            set;
        }

        void EndProcessing();
    }
}
