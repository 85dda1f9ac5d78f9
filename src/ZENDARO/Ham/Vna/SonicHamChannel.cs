/*
 * Holds one sweep channel's state and delegates its lifecycle calls to a sweep controller. The
 * state covers point counts, a start and stop index range, and the config, exec and query
 * interfaces. The channel listens to the exec object's raw-message event from construction
 * onwards. SweepController can only be assigned from inside the assembly and the constructor does
 * not set it, so it must be assigned before IsAlive, EnterApplication or ExitApplication.
 * clsSweepConfigStruct copies a DSP sweep configuration into the hardware library's sweep struct
 * and derives the frequency step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Core.Ham;
using ZENDARO.VnaApp;
using ZENDARO.VnaHam;
using ZENDARO.Configurable;
using ZENDARO.VnaHam.ManagedDspTypes;

namespace ZENDARO.Ham.Vna
{
   class SonicVnaHamChannel : HamChannel, IVnaHamChannel
   {
      /// <summary>
      /// Initial value of NumProcessPoints. It is independent of NumPoints, which defaults to 201.
      /// </summary>
      const int NUM_TRACE_POINTS = 21;
      #region Properties

      int _numProcessPoints;

      int _numPoints = 201;

      object synObject = new object();

      private readonly Queue<Func<int>> _numPointClosureQueue = new Queue<Func<int>>();

      public EventHandler NotifyStart { get; set; }
      public EventHandler NotifyStop { get; set; }

      internal object ChannelLock { get; set; }

      public override int NumPoints
      {
         get { return _numPoints; }
         set { _numPoints = value; }
      }

      public int NumProcessPoints
      {
         get { return _numProcessPoints; }
         set { _numProcessPoints = value; }
      }

      internal int StartIndex { get; set; }
      internal int StopIndex { get; set; }

      internal int SweepCount { get; set; }

      internal int TracePointOffset { get; set; }

      public IHamConfig IHamConfig { get; set; }
      public IHamExec IHamExec { get; set; }
      public IHamQuery IHamQuery { get; set; }
     
      public IVnaControl VnaControl { get; internal set; }
      public ISweepController SweepController { get; internal set; }
      #endregion


      /// <summary>
      /// Sets StopIndex to NumPoints - 1, which is 200, so the index range covers all 201 default
      /// points. Subscribing to exec's event means exec must not be null.
      /// </summary>
      public SonicVnaHamChannel(IHamConfig config, IHamExec exec, IHamQuery query)
      {
         IHamConfig = config;
         IHamQuery = query;
         IHamExec = exec;
         ChannelLock = new object();
         NumPoints = 201;
         NumProcessPoints = NUM_TRACE_POINTS;
         StartIndex = 0;
         StopIndex = NumPoints - 1;
         TracePointOffset = 0;
         IHamExec.OnRawInfoDisplayData += NotifyRawMessage;
      }

      /// <summary>
      /// All three lifecycle calls go straight to SweepController. They throw if it has not been
      /// assigned yet.
      /// </summary>
      public bool IsAlive()
      {
         return SweepController.IsAlive();
      }

      public override void EnterApplication()
      {
         SweepController.EnterApplication();
      }

      public override void ExitApplication()
      {
         SweepController.ExitApplication();
      }

   }

   /// <summary>
   /// Copies each field of a SWEEP_CONFIG into a hardware SweepConfigStruct, casting flags to
   /// bytes. It also keeps an optional discrete frequency list beside the struct.
   /// </summary>
   public class clsSweepConfigStruct
   {
      private SonicHWLib.SonicVnaCommon.SweepConfigStruct _swpConfigStruct =
         new SonicHWLib.SonicVnaCommon.SweepConfigStruct();
      private double[] _discreteFrequencyList;

      public clsSweepConfigStruct(VnaHam.ManagedDspTypes.DspConst.SWEEP_CONFIG config)
      {
         _swpConfigStruct.baseConfig.StartFrequency = config.StartFrequency;
         _swpConfigStruct.baseConfig.StopFrequency = config.StopFrequency;
         _swpConfigStruct.baseConfig.NumberOfPoints = config.NumberOfPoints;
         // Step is rounded to the nearest whole unit. For example, start 1e9, stop 2e9 and 201
         // points gives 1e9/200 + 0.5 = 5000000.5, floored to 5000000. With 0 or 1 points the
         // division is skipped and FrequencyStep keeps its default.
         if(config.NumberOfPoints > 1)
         _swpConfigStruct.baseConfig.FrequencyStep = Math.Floor((_swpConfigStruct.baseConfig.StopFrequency - _swpConfigStruct.baseConfig.StartFrequency)
            / (_swpConfigStruct.baseConfig.NumberOfPoints - 1) + 0.5);
         _swpConfigStruct.baseConfig.DitherEnable = (Byte)config.DitherEnable;
         _swpConfigStruct.baseConfig.DitherTableSize = 200; //hard coded value; should not be changed
         _swpConfigStruct.baseConfig.DoIfCal = (Byte)config.DoIfCal;
         _swpConfigStruct.baseConfig.HiResolutionEnable = (Byte)config.HiResolutionEnable;
         _swpConfigStruct.baseConfig.IncdIFGainOverride = (Byte)config.IncdIFGainOverride;
         _swpConfigStruct.baseConfig.SamplesPerPoint = config.SamplesPerPoint;
         _swpConfigStruct.baseConfig.SingleSweep = (Byte)config.SweepType;
         _swpConfigStruct.baseConfig.SweepFactoryFrequencies = (Byte)config.SweepFactoryFrequencies;
         // Shifts the direction by one, so SweepDir 0 is stored as 1.
         _swpConfigStruct.SweepType = (UInt16)(config.SweepDir + 1);
         // Without a discrete list, DiscreteFrequencyList stays null rather than empty.
         if (config.DiscreteFreqList == null)
            return;
         DiscreteFrequencyList = config.DiscreteFreqList.ToArray();
      }
      public SonicHWLib.SonicVnaCommon.SweepConfigStruct Config
      {
         get { return _swpConfigStruct; }
      }

      public double[] DiscreteFrequencyList
      {
         get { return _discreteFrequencyList; }
         set { _discreteFrequencyList = value; }
      }

   }
}
