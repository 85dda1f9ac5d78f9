/*
 * Exposes control of the VIP inspection application as SCPI commands. Each public method is bound
 * to a command string by attribute, builds a QueryCommand or a CommandWithParam, and runs it
 * against the incoming message unit. Each handler looks up the VIP view afresh through the VIPView
 * property, so commands act on whichever VIP application the current channel holds at that moment.
 * Settings commands translate between reply names and enum values through the VIPConstants name
 * tables, and report rejected input through a status variable passed by ref to Run. The analyze
 * query is the one stateful path: it clears a shared wait event and a failure flag, subscribes to
 * the completion event, starts the analysis, and blocks until the completion handler or the
 * host-side timeout handler signals the event.
 */
namespace ZENDARO.SCPI.VIPCommands
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using ZENDARO.Common.MessageCenters;
    using static ZENDARO.Common.SCPI.Applicable;
    using ZENDARO.CommonApp.SCPI.Commands;
    using ZENDARO.CommonApp.SCPI.Parser;
    using ZENDARO.Core.CrossCutting;
    using ZENDARO.Core.View;
    using ZENDARO.SCPI.Handler.Aspects;
    using ZENDARO.VIP.App;
    using ZENDARO.VIP.View;

    using TmcCommPortal;

    /// <summary>
    /// Defines all VIP commands
    /// </summary>
    public class cVIPDeviceFunctions
    {
        /// <summary>
        /// Auto-reset event shared by the analysis completion handler and the host-side timeout
        /// handler. Each Set releases one waiting call and then resets itself. A Set with no waiter
        /// stays pending until the next analyze clears it before it starts.
        /// </summary>
        private readonly AutoResetEvent _waitForResult = new AutoResetEvent(false);

        /// <summary>
        /// Outcome of the current analysis. CONFigureVIPANALyze sets it to true before it starts,
        /// and the completion handler replaces it with the negation of the reported success. It
        /// stays true when the wait ends without completion, which is what turns the reply into
        /// "2".
        /// </summary>
        private bool _analyzeFailed;

        /// <summary>
        /// Constructor
        /// </summary>
        public cVIPDeviceFunctions()
        {
            // The host-side timeout handler is attached once for the lifetime of this object. It
            // signals the same wait event as a completed analysis, so a blocked analyze query can
            // return before its 60 second limit.
            TmcCommPortalFactory.GetTmcCommPortal().HostSideTimeOutEvent += this.VIPDeviceFunctionsHostSideTimeOutEvent;
        }

        /// <summary>
        /// Gets current VIP view
        /// </summary>
        private IVIPView VIPView
        {
            get
            {
                // Walks from the controller's current view to the active channel, then to that
                // channel's application collection. The VIP view is searched only within this
                // channel.
                var viewCollection = ViewController.GetController().CurrentView.ChannelCollection.ActiveChannel.ApplicationCollection;

                // The active application is used directly when it is the VIP one. Otherwise Single
                // picks the only VIP application in the collection, and throws
                // InvalidOperationException when there are none or more than one. The "as" cast
                // yields null when the chosen application does not implement IVIPView.
                return (viewCollection.ActiveApplication.ApplicationType == CoreGuiEnum.ApplicationEnum.VIP)
                           ? viewCollection.ActiveApplication as IVIPView
                           : viewCollection.Applications.Single(a => a.ApplicationType == CoreGuiEnum.ApplicationEnum.VIP) as IVIPView;
            }
        }

        /// <summary>
        /// Sets the scan mode.
        /// </summary>
        /// <param name="messageUnit">The message unit.</param>
        /// <returns>Parser status</returns>
        [cCommandStringAttribute(":CONFigure:VIP:MEASure:MODE")]
        [SCPIRuleAttribute(Models.VIP)]
        public cParser.eStatus CONFigureVIPMEASureMODE(cProgramMessageUnit messageUnit)
        {
            // The import delegate captures status and writes to it. Because the same variable is
            // passed by ref to Run, an ExecutionError set inside the delegate is seen by Run.
            var status = cParser.eStatus.None;

            // The query form collapses the video states. Live gives LIVE; Captured, Analyzed and
            // Loaded all give CAPT; NoVideo gives NVID; any other value gives an empty reply. Use
            // the STATe command to tell analyzed or loaded video apart from captured video.
            return new CommandWithParam
                       {
                           QueryHandler = new QueryCommand { QueryDelegate = () => { switch (this.VIPView.VideoStatus) { case VIPEnum.VideoStatus.Live: return "LIVE".ToCharArray(); case VIPEnum.VideoStatus.Captured: case VIPEnum.VideoStatus.Analyzed: case VIPEnum.VideoStatus.Loaded: return "CAPT".ToCharArray(); case VIPEnum.VideoStatus.NoVideo: return "NVID".ToCharArray(); default: return string.Empty.ToCharArray(); } } },
                           ParameterHandlers = new List<ParameterHandler>
                                                   {
                                                       new ParameterHandler
                                                           {
                                                               // Only Character data, such as the words LIVE and
                                                               // CAPT, has a handler for the set form of this
                                                               // command.
                                                               TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                                                                                  {
                                                                                      {
                                                                                          cProgramData.eType.Character, new TypeHandler
                                                                                                                             {
                                                                                                                                 ImportDelegate = d =>
                                                                                                                                                      {
                                                                                                                                                          // The set form needs a connected device. Without one
                                                                                                                                                          // it reports ExecutionError and leaves the
                                                                                                                                                          // measurement type unchanged. The query form does
                                                                                                                                                          // not check the connection.
                                                                                                                                                          if (!this.VIPView.DeviceConnected)
                                                                                                                                                          {
                                                                                                                                                              status = cParser.eStatus.ExecutionError;
                                                                                                                                                              return;
                                                                                                                                                          }

                                                                                                                                                          // The comparison is exact and case sensitive on
                                                                                                                                                          // DataString. A word other than LIVE or CAPT matches
                                                                                                                                                          // neither branch, so it changes nothing and leaves
                                                                                                                                                          // status at None.
                                                                                                                                                          if (d.DataString == "LIVE")
                                                                                                                                                          {
                                                                                                                                                              // Switching to live sets the measurement type
                                                                                                                                                              // without logging any processing messages.
                                                                                                                                                              VIPView.Measurement.MeasurementType = VIPEnum.MeasurementType.Live; return;
                                                                                                                                                          }

                                                                                                                                                          if (d.DataString == "CAPT")
                                                                                                                                                          {
                                                                                                                                                              // The change to captured mode is bracketed by
                                                                                                                                                              // Processing and ProcessingCompleted messages logged
                                                                                                                                                              // with the SCPI source, so the property set is
                                                                                                                                                              // reported as a processing step.
                                                                                                                                                              MessageCenter.Instance.LogMessage(SourceEnum.SCPI, MessageEnum.Processing); VIPView.Measurement.MeasurementType = VIPEnum.MeasurementType.Captured; MessageCenter.Instance.LogMessage(SourceEnum.SCPI, MessageEnum.ProcessingCompleted);
                                                                                                                                                          }
                                                                                                                                                      }
                                                                                                                             }
                                                                                          }
                                                                                  }
                                                               }
                                                       }
                       }.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Gets current VIP scan state
        /// </summary>
        /// <param name="messageUnit">The message unit.</param>
        /// <returns>Parser status</returns>
        [cCommandStringAttribute(":CONFigure:VIP:MEASure:STATe")]
        [SCPIRuleAttribute(Models.VIP)]
        public cParser.eStatus CONFigureVIPMEASureSTATe(cProgramMessageUnit messageUnit)
        {
            // This command has only a query form. Unlike the MODE query, it reports Analyzed as
            // ANAL and Loaded as LOAD instead of folding both into CAPT.
            return new QueryCommand { QueryDelegate = () => { switch (this.VIPView.VideoStatus) { case VIPEnum.VideoStatus.Live: return "LIVE".ToCharArray(); case VIPEnum.VideoStatus.Captured: return "CAPT".ToCharArray(); case VIPEnum.VideoStatus.Analyzed: return "ANAL".ToCharArray(); case VIPEnum.VideoStatus.Loaded: return "LOAD".ToCharArray(); case VIPEnum.VideoStatus.NoVideo: return "NVID".ToCharArray(); default: return string.Empty.ToCharArray(); } } }.Run(messageUnit);
        }

        /// <summary>
        /// Sets the tip type.
        /// </summary>
        /// <param name="messageUnit">The message unit.</param>
        /// <returns>Parser status</returns>
        [cCommandStringAttribute(":CONFigure:VIP:TIP")]
        [SCPIRuleAttribute(Models.VIP)]
        public cParser.eStatus CONFigureVIPTIP(cProgramMessageUnit messageUnit)
        {
            // Captured by the import delegate and passed by ref to Run, the same way as in the
            // mode command.
            var status = cParser.eStatus.None;

            // The query replies with the display name that TipTypeName stores for the current tip
            // type.
            return new CommandWithParam
                       {
                           QueryHandler = new QueryCommand { QueryDelegate = () => VIPConstants.TipTypeName[this.VIPView.Setup.TipType].ToCharArray() },
                           ParameterHandlers = new List<ParameterHandler>
                                                   {
                                                       new ParameterHandler
                                                           {
                                                               // Only String data is handled, so the tip name must
                                                               // be sent as a quoted string.
                                                               TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                                                                                  {
                                                                                      {
                                                                                          cProgramData.eType.String, new TypeHandler
                                                                                                                         {
                                                                                                                             ImportDelegate = d =>
                                                                                                                                                  {
                                                                                                                                                      try
                                                                                                                                                      {
                                                                                                                                                          // This is a reverse lookup. First returns the first
                                                                                                                                                          // pair whose value equals the received string
                                                                                                                                                          // exactly and assigns its key. When no name matches,
                                                                                                                                                          // First throws InvalidOperationException, and the
                                                                                                                                                          // catch below turns that into ExecutionError with
                                                                                                                                                          // the tip type unchanged.
                                                                                                                                                          this.VIPView.Setup.TipType = VIPConstants.TipTypeName.First(p => p.Value == d.DataString).Key;
                                                                                                                                                      }
                                                                                                                                                      catch (Exception)
                                                                                                                                                      {
                                                                                                                                                          // Any exception from the lookup or from the TipType
                                                                                                                                                          // setter becomes ExecutionError. The exception
                                                                                                                                                          // itself is discarded.
                                                                                                                                                          status = cParser.eStatus.ExecutionError;
                                                                                                                                                      }
                                                                                                                                                  }
                                                                                                                         }
                                                                                          }
                                                                                  }
                                                               }
                                                       }
                       }.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Sets the profile.
        /// </summary>
        /// <param name="messageUnit">The message unit.</param>
        /// <returns>Parser status</returns>
        [cCommandStringAttribute(":CONFigure:VIP:PROFile")]
        [SCPIRuleAttribute(Models.VIP)]
        public cParser.eStatus CONFigureVIPPROFile(cProgramMessageUnit messageUnit)
        {
            // Captured by the import delegate and passed by ref to Run, the same way as in the
            // other set commands.
            var status = cParser.eStatus.None;

            // The query replies with the TestProfileName entry for the current test profile.
            return new CommandWithParam
                       {
                           QueryHandler = new QueryCommand { QueryDelegate = () => VIPConstants.TestProfileName[this.VIPView.Setup.TestProfile].ToCharArray() },
                           ParameterHandlers = new List<ParameterHandler>
                                                   {
                                                       new ParameterHandler
                                                           {
                                                               TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                                                                                  {
                                                                                      {
                                                                                          cProgramData.eType.String, new TypeHandler
                                                                                                                         {
                                                                                                                             ImportDelegate = d =>
                                                                                                                                                  {
                                                                                                                                                      try
                                                                                                                                                      {
                                                                                                                                                          // This is a reverse lookup by exact name, as in the
                                                                                                                                                          // tip command. An unknown name makes First throw,
                                                                                                                                                          // and the catch turns that into ExecutionError with
                                                                                                                                                          // the profile unchanged.
                                                                                                                                                          this.VIPView.Setup.TestProfile = VIPConstants.TestProfileName.First(p => p.Value == d.DataString).Key;
                                                                                                                                                      }
                                                                                                                                                      catch (Exception)
                                                                                                                                                      {
                                                                                                                                                          // Exceptions raised by the TestProfile setter are
                                                                                                                                                          // also reported as ExecutionError.
                                                                                                                                                          status = cParser.eStatus.ExecutionError;
                                                                                                                                                      }
                                                                                                                                                  }
                                                                                                                         }
                                                                                          }
                                                                                  }
                                                               }
                                                       }
                       }.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Determines whether [is auto analyze] [the specified message unit].
        /// </summary>
        /// <param name="messageUnit">The message unit.</param>
        /// <returns>Parser status</returns>
        [cCommandStringAttribute(":CONFigure:VIP:ANALyze:AUTO")]
        [SCPIRuleAttribute(Models.VIP)]
        public cParser.eStatus CONFigureVIPANALyzeAUTO(cProgramMessageUnit messageUnit)
        {
            // Written through ref by CommandHelper.CheckForOnOff and by Run. Each import delegate
            // reads it to decide whether to apply the value.
            var status = cParser.eStatus.None;

            // The query form formats the current AutoAnalyze setting through
            // CommandHelper.ToQueryForm.
            return new CommandWithParam
                       {
                           QueryHandler = new QueryCommand
                                              {
                                                  QueryDelegate = () => CommandHelper.ToQueryForm(this.VIPView.Setup.AutoAnalyze)
                                              },
                           ParameterHandlers =
                               new List<ParameterHandler>
                                   {
                                       new ParameterHandler
                                           {
                                               // The set form accepts both Character and
                                               // DecimalNumeric data, so a word or a number can be
                                               // sent, and the two handlers have identical bodies.
                                               // CheckForOnOff validates the input, and the setting
                                               // changes only if status is still None afterwards.
                                               // If the check changes status, AutoAnalyze keeps its
                                               // old value.
                                               TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                                                                  {
                                                                      {
                                                                          cProgramData.eType.Character, new TypeHandler
                                                                                                          {
                                                                                                              ImportDelegate = d =>
                                                                                                                                   {
                                                                                                                                       var value = CommandHelper.CheckForOnOff(d, ref status);
                                                                                                                                       if (status == cParser.eStatus.None)
                                                                                                                                       {
                                                                                                                                           this.VIPView.Setup.AutoAnalyze = CommandHelper.ToOnOffStatus(value);
                                                                                                                                       }
                                                                                                                                   }
                                                                                                          }
                                                                      },
                                                                      {
                                                                          cProgramData.eType.DecimalNumeric, new TypeHandler
                                                                                                         {
                                                                                                             ImportDelegate = d =>
                                                                                                                                  {
                                                                                                                                      var value = CommandHelper.CheckForOnOff(d, ref status);
                                                                                                                                      if (status == cParser.eStatus.None)
                                                                                                                                      {
                                                                                                                                          this.VIPView.Setup.AutoAnalyze = CommandHelper.ToOnOffStatus(value);
                                                                                                                                      }
                                                                                                                                  }
                                                                                                         }
                                                                      }
                                                                  }
                                           }
                                   }
                       }.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Signals the analyze wait on a host-side timeout. _analyzeFailed is not touched, so it is
        /// still true from the start of the analysis and a pending analyze query replies "2". If no
        /// analyze query is waiting, the signal stays pending until the next analyze query clears
        /// it with Reset.
        /// </summary>
        private void VIPDeviceFunctionsHostSideTimeOutEvent(object sender, EventArgs e)
        {
            if (this._waitForResult != null)
            {
                this._waitForResult.Set();
            }
        }

        /// <summary>
        /// Start Auto Analyze
        /// </summary>
        /// <param name="messageUnit">The message unit.</param>
        /// <returns>Parser status</returns>
        [cCommandStringAttribute(":CONFigure:VIP:ANALyze")]
        [SCPIRuleAttribute(Models.VIP)]
        public cParser.eStatus CONFigureVIPANALyze(cProgramMessageUnit messageUnit)
        {
            // Analysis is started only through this query form, and the reply carries the outcome
            // code. The calling thread is held for up to 60 seconds while the analysis runs.
            return new QueryCommand
                       {
                           QueryDelegate = () =>
                                               {
                                                   // Without a captured image, the reply is the text of
                                                   // the enum name ExecutionError, not a parser status.
                                                   // No analysis is started and the wait event is not
                                                   // touched.
                                                   if (!this.VIPView.Measurement.ImageCaptured)
                                                   {
                                                       return cParser.eStatus.ExecutionError.ToString().ToCharArray();
                                                   }

                                                   // This message is paired with the
                                                   // ProcessingCompleted message logged after the wait.
                                                   // That message is logged both when the analysis
                                                   // completes and when the wait runs out.
                                                   MessageCenter.Instance.LogMessage(SourceEnum.SCPI, MessageEnum.Processing);
                                                   // A signal left pending by a host-side timeout or a late
                                                   // completion is cleared, so only this analysis ends the wait.
                                                   this._waitForResult.Reset();
                                                   // Until this analysis completes it counts as failed, so a
                                                   // wait that ends first does not reply with an earlier result.
                                                   this._analyzeFailed = true;
                                                   // The handler is subscribed before the analysis
                                                   // starts, so a completion cannot be raised before
                                                   // anyone is listening. The handler removes itself
                                                   // when it runs, so one subscription serves one
                                                   // analysis.
                                                   VIPView.Measurement.AnalyzeCompletedEvent += this.MeasurementAnalyzeCompletedEvent;
                                                   // PerformAnalyze carries the Async aspect. Because
                                                   // the wait event is an AutoResetEvent, a completion
                                                   // raised before WaitOne is reached leaves the event
                                                   // set, so the wait returns at once.
                                                   this.PerformAnalyze();
                                                   // Waits at most 60000 ms, which is 60 seconds. The
                                                   // Boolean result is ignored. Completion, the
                                                   // host-side timeout and the time limit all continue
                                                   // the same way, and only _analyzeFailed separates
                                                   // them afterwards.
                                                   this._waitForResult.WaitOne(60000, false);
                                                   MessageCenter.Instance.LogMessage(SourceEnum.SCPI, MessageEnum.ProcessingCompleted);

                                                   // Reply codes are "2" when analysis reported
                                                   // failure or the wait ended without completion,
                                                   // "1" when the overall result is anything other
                                                   // than Fail, and "0" for Fail.
                                                   if (this._analyzeFailed)
                                                   {
                                                       return "2".ToCharArray();
                                                   }

                                                   // The overall result is read only once the wait has
                                                   // ended and the analysis is not marked as failed.
                                                   // For example, a Pass result gives "1", and any
                                                   // other value except Fail also gives "1".
                                                   if (this.VIPView.Measurement.InspectionResult.OverallResult != VIPEnum.PassFail.Fail)
                                                   {
                                                       return "1".ToCharArray();
                                                   }

                                                   return "0".ToCharArray();
                                               }
                       }.Run(messageUnit);
        }

        /// <summary>
        /// Sets the model of VIP.
        /// </summary>
        /// <param name="messageUnit">The message unit.</param>
        /// <returns>Parser status</returns>
        [cCommandStringAttribute(":CONFigure:VIP:MODel")]
        [SCPIRuleAttribute(Models.VIP)]
        public cParser.eStatus CONFigureVIPMODel(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;

            return new CommandWithParam
                       {
                           QueryHandler = new QueryCommand { QueryDelegate = () => VIPConstants.ProbeModelName[this.VIPView.Setup.ProbeModel].ToCharArray() },
                           ParameterHandlers = new List<ParameterHandler>
                                                   {
                                                       new ParameterHandler
                                                           {
                                                               TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                                                                                  {
                                                                                      {
                                                                                          cProgramData.eType.String, new TypeHandler
                                                                                                                         {
                                                                                                                             ImportDelegate = d =>
                                                                                                                                                  {
                                                                                                                                                      try
                                                                                                                                                      {
                                                                                                                                                          this.VIPView.Setup.ProbeModel = VIPConstants.ProbeModelName.First(p => p.Value == d.DataString).Key;
                                                                                                                                                      }
                                                                                                                                                      catch (Exception)
                                                                                                                                                      {
                                                                                                                                                          status = cParser.eStatus.ExecutionError;
                                                                                                                                                      }
                                                                                                                                                  }
                                                                                                                         }
                                                                                          }
                                                                                  }
                                                               }
                                                       }
                       }.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Completion handler for the analysis. Arg1 is the reported success, so Arg1 true clears
        /// the failure flag and Arg1 false keeps it set. The flag is written before the event is
        /// signaled, so the waiting query reads the new value.
        /// </summary>
        private void MeasurementAnalyzeCompletedEvent(object sender, Common.Events.OneParamEventArg<bool> e)
        {
            this._analyzeFailed = !e.Arg1;

            // The handler detaches itself, so a later analyze query must subscribe again, and one
            // completion cannot answer two requests.
            this.VIPView.Measurement.AnalyzeCompletedEvent -= this.MeasurementAnalyzeCompletedEvent;

            if (this._waitForResult != null)
            {
                this._waitForResult.Set();
            }
        }

        /// <summary>
        /// Marked with the Async aspect from the SCPI handler aspects namespace. The body only
        /// calls Analyze on the current measurement. Its completion is reported only through
        /// AnalyzeCompletedEvent, which the analyze query subscribes to before calling this method.
        /// </summary>
        [Async]
        private void PerformAnalyze()
        {
            this.VIPView.Measurement.Analyze();
        }

        /// <summary>
        /// Gets the analysis result data.
        /// </summary>
        /// <param name="messageUnit">The message unit.</param>
        /// <returns>Parser status</returns>
        [cCommandStringAttribute(":FETCh:VIP:ANALyze:DATA")]
        [SCPIRuleAttribute(Models.VIP)]
        public cParser.eStatus FETChVIPANALyzeDATA(cProgramMessageUnit messageUnit)
        {
            // Three-way reply. Without a captured image, the reply is the text of the enum name
            // ExecutionError. With an image but DisplayOverallInspectionResult false, the reply is
            // empty. Otherwise the reply is the formatted inspection result.
            return new QueryCommand
                       {
                           QueryDelegate = () => this.VIPView.Measurement.ImageCaptured ? this.VIPView.Measurement.DisplayOverallInspectionResult ? FormatInspectionResult(this.VIPView.Measurement.InspectionResult).ToCharArray() : string.Empty.ToCharArray() : cParser.eStatus.ExecutionError.ToString().ToCharArray()
                       }.Run(messageUnit);
        }

        /// <summary>
        /// Gets the available tip types.
        /// </summary>
        /// <param name="messageUnit">The message unit.</param>
        /// <returns>Parser status</returns>
        [cCommandStringAttribute(":FETCh:VIP:TIP")]
        [SCPIRuleAttribute(Models.VIP)]
        public cParser.eStatus FETChVIPTIP(cProgramMessageUnit messageUnit)
        {
            // Replies with the names of the tip types listed in Setup.AvailableTipTypes as one
            // comma-separated string.
            return new QueryCommand
                       {
                           QueryDelegate = () => GetAvailableTipType(this.VIPView.Setup.AvailableTipTypes).ToCharArray()
                       }.Run(messageUnit);
        }

        /// <summary>
        /// Maps each tip type to its TipTypeName entry and joins the names in list order. A list
        /// with types A and B gives "A,B", a single type gives just its name, and an empty list
        /// gives an empty string.
        /// </summary>
        private static string GetAvailableTipType(IList<VIPEnum.TipType> list)
        {
            var result = string.Empty;
            for (var i = 0; i < list.Count(); i++)
            {
                result += VIPConstants.TipTypeName[list[i]];
                // A comma is added after every item except the last, so the reply has no trailing
                // separator.
                if (i < list.Count() - 1)
                {
                    result += ",";
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the analysis data reply: the overall result followed by ";", then one group per
        /// zone. Each group holds seven comma-separated fields ending in ";": zone name, diameter,
        /// defect area with two decimals, defects, defect count, scratches and scratch count.
        /// </summary>
        private static string FormatInspectionResult(IInspectionResult inspecResult)
        {
            var buffer = string.Empty;

            var result = inspecResult.OverallResult;
            // The overall result is appended by its enum member name, so a Fail result starts the
            // buffer with "Fail;".
            buffer += result + ";";

            // Zones appear in the order ZoneResults enumerates them. With no zones, the reply is
            // only the overall result and its ";". The defect area is rounded to two decimals, so
            // 3.14159 is written as 3.14.
            foreach (var inspec in inspecResult.ZoneResults)
            {
                // Numbers are written without group separators and with a point for decimals,
                // whatever the culture, so a comma only ever separates fields.
                buffer += inspec.ZoneName + "," + inspec.DiameterInUM.ToString(CultureInfo.InvariantCulture) + "," + inspec.DefectAreaInSQUM.ToString("F2", CultureInfo.InvariantCulture) + "," + inspec.Defects + "," + inspec.DefectCount + "," + inspec.Scraches + "," + inspec.ScrachesCount + ";";
            }

            // The reply always ends in ";", whether or not there are any zones.
            return buffer;
        }
    }
}
