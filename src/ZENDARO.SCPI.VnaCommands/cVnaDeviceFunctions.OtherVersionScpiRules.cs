/*
 * Holds SCPI command handlers that read and write time-domain, trace and vector-voltmeter settings
 * on view objects. Each method carries an SCPIRule attribute with the version and the command
 * pattern it serves. Query handlers return char arrays built by CommandHelper.ToQueryForm from a
 * view property. Setters parse d.DataString with a helper that reports a cParser.eStatus, and they
 * write the view property only when that status is eOKAY. Trace-scoped handlers first resolve the
 * trace number with ToTraceNumber, then sometimes validate it with CheckTraceNumber, and only then
 * reach the trace through GetTrace.
 */
using System;
using System.Linq;

using ZENDARO.SCPI.Handler.Aspects;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.SCPI.VnaCommands;
using ZENDARO.VnaGui.View;
using ZENDARO.VnaApp.Measure;



namespace ZENDARO.VnaApp.SCPI
{
    public partial class cVnaDeviceFunctions
    {




                #region Time Domain group NO POINT


        /// <summary>
        /// Returns the current stop time of ViewDist in query form; the program data argument is
        /// not read.
        /// </summary>
        [SCPIRule(SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "TIME?", EParam.ALL )]
        public char[] TDomain_StopTime_TIME_(cProgramData d)
        {
            return CommandHelper.ToQueryForm(ViewDist.StopTime);
        }

        [SCPIRule(SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "TIME NRf,<value>", EParam.NRf)]
        public void TDomain_SetStopTime_(cProgramData d)
        {
            cParser.eStatus status;
            // CheckForTimeTerminator returns the search word that ToViewString then uses to turn
            // the raw data string into the view's text form. A status other than eOKAY leaves
            // StopTime as it was.
            string searchWord = CheckForTimeTerminator(d, out status);
            if (status == cParser.eStatus.eOKAY) 
            {
                ViewDist.StopTime = CommandHelper.ToViewString(d.DataString, searchWord);
            }
        }

        [SCPIRule(SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "{TRACe<n>,Tr<n>} TIME:RESPonse?", EParam.TraceNumber)]
        public char[] TDomain_ResponseType_TIME_RESPonse_Tr_(cProgramData d)
        {
            cParser.eStatus status;
            // The trace number is taken from the program data with argument 2. The second pair of
            // zoom handlers further down passes 1 at this point and is otherwise the same.
            int traceNum = ToTraceNumber(d, 2, out status);
            if (status != cParser.eStatus.eOKAY)
            {
                // On failure the reply is the name of the status enum member spelled out as
                // characters, not a setting value.
                return status.ToString().ToCharArray();
            }

            // This second check runs on a number that has already parsed, so GetTrace below only
            // ever sees a trace number that passed both steps.
            CheckTraceNumber( traceNum, out status);
            if(status == cParser.eStatus.eOKAY) 
            {
                // Reads the response type from the trace's time-domain setup. The low-pass query
                // below returns this same property.
                return CommandHelper.ToQueryForm(GetTrace(traceNum).TimeDomainTraceSetup.ResponseType);
            }

            return status.ToString().ToCharArray();
        }
        /// <summary>
        /// Sets the band-pass response type in three gated steps: parse the trace number, validate
        /// it, then parse the BANDpass or NOTCh keyword. The first failing step ends the command
        /// with no change.
        /// </summary>
        [SCPIRule(SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "{TRACe<n>,Tr<n>} TIME:RESPonse {BANDpass | NOTCh}", EParam.TraceNumber)]
        public void TDomain_SetResponseType_TIME_RESPonse_Tr_(cProgramData d)
        {
            cParser.eStatus status;
            int traceNum = ToTraceNumber(d, 2, out status);
            if (status != cParser.eStatus.eOKAY)
            {
                return;
            }

            // The status from CheckTraceNumber is checked before the next call reuses it, so an
            // invalid trace number stops the command before GetTrace.
            CheckTraceNumber(traceNum, out status);
            if (status != cParser.eStatus.eOKAY)
            {
                return;
            }
            // ToBandPassResponseType maps the data string to a TDResponseType and overwrites
            // status. The trace is written only when that parse succeeds.
            VnaEnum.TDResponseType bpType = CommandHelper.ToBandPassResponseType(d.DataString, out status);
            if (status == cParser.eStatus.eOKAY)
            {
                GetTrace(traceNum).TimeDomainTraceSetup.ResponseType = bpType;
            }

        }
        /// <summary>
        /// Uses the same ResponseType property as the band-pass query, so band-pass and low-pass
        /// share one stored value per trace.
        /// </summary>
        [SCPIRule(SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "{TRACe<n>,Tr<n>} TIME:RESPonse:LPass?", EParam.TraceNumber)]
        public char[] TDomain_ResponseType_TIME_RESPonse_LPass_Tr_(cProgramData d)
        {
            cParser.eStatus status;
            int traceNum = ToTraceNumber(d, 2, out status);
            if (status != cParser.eStatus.eOKAY)
            {
                return status.ToString().ToCharArray();
            }

            CheckTraceNumber(traceNum, out status);
            if (status == cParser.eStatus.eOKAY)
            {
                return CommandHelper.ToQueryForm(GetTrace(traceNum).TimeDomainTraceSetup.ResponseType);
            }

            return status.ToString().ToCharArray();
        }
        /// <summary>
        /// Low-pass counterpart of the band-pass setter. Both write the same ResponseType property,
        /// so whichever runs last decides the trace's response type.
        /// </summary>
        [SCPIRule(SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "{TRACe<n>,Tr<n>} TIME:RESPonse:LPass {OFF | BELO20dBm | ABOV20dBm}", EParam.TraceNumber)]
        public void TDomain_SetResponseType_TIME_RESPonse_LPass_Tr_(cProgramData d)
        {
            cParser.eStatus status;
            int traceNum = ToTraceNumber(d, 2, out status);
            if (status != cParser.eStatus.eOKAY)
            {
                return;
            }

            // As in the band-pass setter, this status is checked before the low-pass parse result
            // replaces it.
            CheckTraceNumber(traceNum, out status);
            if (status != cParser.eStatus.eOKAY)
            {
                return;
            }
            // ToLowPassResponseType maps OFF, BELO20dBm or ABOV20dBm style text to a
            // TDResponseType. On a parse failure the previous value stays.
            VnaEnum.TDResponseType bpType = CommandHelper.ToLowPassResponseType(d.DataString, out status);
            if (status == cParser.eStatus.eOKAY)
            {
                GetTrace(traceNum).TimeDomainTraceSetup.ResponseType = bpType;
            }

        }
        
        
        
        
        /// <summary>
        /// Zoom-state query. Unlike the response handlers it skips CheckTraceNumber, so a parsed
        /// trace number goes straight to GetTrace.
        /// </summary>
        [SCPIRule(SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "{TRACe <n>, Tr <n>} TIME:ZOOM STATe?", EParam.TraceNumber)]
            public char[] TimeDomain_Zmm_Mmn_STAT__(cProgramData d)
        {
            cParser.eStatus pStat;
            int traceNum = ToTraceNumber(d, 2, out pStat);
            if (pStat == cParser.eStatus.eOKAY)
            {
                ZENDARO.VnaGui.View.SettingsGui.Trace traceSt =
                    GetTrace(traceNum);
                return CommandHelper.ToQueryForm(
                    traceSt.TimeDomainTraceSetup.IsZoomStateOn);
            }
            return pStat.ToString().ToCharArray();
        }

        [SCPIRule(SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "{TRACe <n>, Tr <n>} TIME:ZOOM:STATe OFF | ON", EParam.TraceNumber)]
        public void TimeDomain_Zmm_Mmn_STAT_(cProgramData d)
        {
            cParser.eStatus pStat;
            int traceNum = ToTraceNumber(d, 2, out pStat);
            if (pStat != cParser.eStatus.eOKAY)
            {
                return;
            }

            // CheckForOnOff turns the ON/OFF argument into a bool. The zoom flag changes only if
            // both the trace number and this argument parsed.
            bool isZoomOn = CheckForOnOff(d, out pStat);
            if (pStat == cParser.eStatus.eOKAY)
            {
                GetTrace(traceNum).TimeDomainTraceSetup.IsZoomStateOn = isZoomOn;
            }
        }

        /// <summary>
        /// Uses the same rule text as the earlier zoom query. The only difference is that it passes
        /// 1 to ToTraceNumber.
        /// </summary>
        [SCPIRule(SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "{TRACe <n>, Tr <n>} TIME:ZOOM STATe?", EParam.TraceNumber)]
        public char[] TimeDomain_Zoom_STAT__(cProgramData d)
        {
            cParser.eStatus pStat;
            int traceNum = ToTraceNumber(d, 1, out pStat);
            if (pStat == cParser.eStatus.eOKAY)
            {
                ZENDARO.VnaGui.View.SettingsGui.Trace traceSt =
                    GetTrace(traceNum);
                return CommandHelper.ToQueryForm(
                    traceSt.TimeDomainTraceSetup.IsZoomStateOn);
            }
            return pStat.ToString().ToCharArray();
        }

        /// <summary>
        /// Setter paired with the query above; it also passes 1 to ToTraceNumber and writes the
        /// same IsZoomStateOn flag.
        /// </summary>
        [SCPIRule(SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "{TRACe <n>, Tr <n>} TIME:ZOOM:STATe OFF | ON", EParam.TraceNumber)]
        public void TimeDomain_Zoom_STAT_(cProgramData d)
        {
            cParser.eStatus pStat;
            int traceNum = ToTraceNumber(d, 1, out pStat);
            if (pStat != cParser.eStatus.eOKAY)
            {
                return;
            }

            bool isZoomOn = CheckForOnOff(d, out pStat);
            if (pStat == cParser.eStatus.eOKAY)
            {
                GetTrace(traceNum).TimeDomainTraceSetup.IsZoomStateOn = isZoomOn;
            }
        }


        [SCPIRule( SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "TIME:MRESolution?")]
        public char[] TDomain_Resolution_TIME_MRES_() 
        {
            // Returns the shared TimeDomainView resolution. It is not tied to a trace, so no trace
            // number is parsed.
            return CommandHelper.ToQueryForm( TimeDomainView.Resolution );
        }
        
        [SCPIRule( SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "TIME:MRESolution {MINimum | 3 | 5}")]
        public void TDomain_SetResolution_TIME_MRES_( cProgramData d )
        {
            cParser.eStatus pStatus;
            // The argument must parse as an integer before the value check runs. A failed parse
            // returns with Resolution unchanged.
            int resValue = CommandHelper.ToInt( d.DataString, out pStatus );
            if( pStatus != cParser.eStatus.eOKAY )
            {
                return;
            }

            // Only 3 and 5 are stored. For example "4" parses to 4, fails this test and leaves
            // Resolution unchanged.
            if( resValue != 3 && resValue != 5 )
            {
                pStatus = cParser.eStatus.ePARAMETER_ERROR;
                return;
            }

            TimeDomainView.Resolution = resValue;
        }

        [SCPIRule( SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "TIME:AUTOscale?")]
        public char[] TDomain_Autoscale_TIME_AUT_()
        {
            return CommandHelper.ToQueryForm( TimeDomainView.AutoOn );
        }
        [SCPIRule( SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "TIMed:AUTOscale OFF | ON")]
        public void TDomain_SetAutoscale_TIME_AUT_( cProgramData d )
        {
            cParser.eStatus pStat;
            // The autoscale flag changes only for a valid ON/OFF argument; any other text leaves
            // AutoOn as it was.
            bool isOn = CheckForOnOff( d, out pStat );
            if( pStat == cParser.eStatus.eOKAY )
            {
                TimeDomainView.AutoOn = isOn;
            }
        }

        #endregion // Time Domain group NO POINT

        #region Network Analysis Commands

        /// <summary>
        /// One rule pattern covers the CENTer and FIXed query forms. This handler reads the
        /// voltmeter's CW frequency, and the FIXed handler below forwards here.
        /// </summary>
        [SCPIRule(SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "SENSe:{[WMODe]:{NETWork:{CW:{FREQuency:{CENTer?{,MAXimum|MINimum|DEFault}}|" + 
            "{FIXed?{,MAXimum|MINimum|DEFault}}}}|TABLe?}", EParam.ALL)]
        public char[] VVM_Freq_SENS_WMOD_NETW_CW_FREQ_CENT__(cProgramData d)
        {
            return CommandHelper.ToQueryForm(VVMView.Frequency.CWFreq);
        }

        [SCPIRule(SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "SENSe:{[WMODe]:{NETWork:{CW:{FREQuency:{CENTer?{,MAXimum|MINimum|DEFault}}|" +
            "{FIXed?{,MAXimum|MINimum|DEFault}}}}|TABLe?}", EParam.ALL)]
        public char[] VVM_Freq_SENS_WMOD_NETW_CW_FREQ_FIX__(cProgramData d)
        {
            // Delegates so that the FIXed and CENTer queries return the identical CWFreq value.
            return VVM_Freq_SENS_WMOD_NETW_CW_FREQ_CENT__(d);
        }

        [SCPIRule(SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "SENSe:{[WMODe]:{NETWork:{CW:{FREQuency:{CENTer {NRf |MAXimum|MINimum|DEFault}}|" +
            "{FIXed {NRf |MAXimum|MINimum|DEFault}}}}", EParam.ALL)]
        public void VVM_Freq_SENS_WMOD_NETW_CW_FREQ_CENT_(cProgramData d)
        {
            cParser.eStatus pStat;
            // Uses the frequency terminator check, the counterpart of the time terminator check in
            // the TIME setter. Its search word tells ToViewString how to convert the data string
            // into CWFreq text.
            string searchWord = CheckForFreqTerminator(d, out pStat);
            if (pStat == cParser.eStatus.eOKAY)
            {
                VVMView.Frequency.CWFreq = CommandHelper.ToViewString(d.DataString, searchWord);
            }
        }
        
        [SCPIRule(SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "SENSe:{[WMODe]:{NETWork:{CW:{FREQuency:{CENTer {NRf |MAXimum|MINimum|DEFault}}|" +
            "{FIXed {NRf |MAXimum|MINimum|DEFault}}}}", EParam.ALL)]
        public void VVM_Freq_SENS_WMOD_NETW_CW_FREQ_FIX_(cProgramData d)
        {
            // FIXed and CENTer set the same CW frequency, so this setter reuses the CENTer handler
            // unchanged.
            VVM_Freq_SENS_WMOD_NETW_CW_FREQ_CENT_(d);
        }
        
        
        [SCPIRule(SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "[SENSe:][VVM:]MEASure?")]
        public char[] VVM_MessMod_0__SENS___VVM__MEAS__()
        {

            // Returns the voltmeter's current measurement format enum in query form.
            return CommandHelper.ToQueryForm(VVMView.Measurement.MeasurementFormat);
        }
        [SCPIRule(SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "[SENSe:][VVM:]MEASure {LMP | LNMP | VSWR | IMP}")]
        public void VVM_MessMod_1__SENS___VVM__MEAS_(cProgramData d)
        {
            GuiEnum.MeasurementFormat selection = 
                GuiEnum.MeasurementFormat.logMag;
            cParser.eStatus status = cParser.eStatus.eOKAY;
            // The keyword match is case-insensitive because the data string is upper-cased first.
            // For example "lnmp" becomes "LNMP" and selects linMag, and both "IMP" and "IMPEDANCE"
            // select Impedance.
            switch (d.DataString.ToUpper())
            {
                case "LMP":
                    selection = GuiEnum.MeasurementFormat.logMag;
                    break;
                case "LNMP":
                    selection = GuiEnum.MeasurementFormat.linMag;
                    break;
                case "VSWR":
                    selection = GuiEnum.MeasurementFormat.VSWR;
                    break;
                case "IMP":
                case "IMPEDANCE":
                    selection = GuiEnum.MeasurementFormat.Impedance;
                    break;
                default:
                    // For an unknown keyword, selection keeps its logMag default, but the status
                    // blocks the write, so the format stays unchanged.
                    status = cParser.eStatus.ePARAMETER_ERROR;
                    break;
            }

            if (status == cParser.eStatus.eOKAY)
            {
                VVMView.Measurement.MeasurementFormat = selection;
            }
        }
        


        [SCPIRule(SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "[SENSe:][VVM:]TYPE?")]
        public char[] VVM_MessArt_0__SENS___VVM__TYPE_()
        {

            return CommandHelper.ToQueryForm( VVMView.Measurement.MeasurementType);
        }
         [SCPIRule(SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "[SENSe:][VVM:]TYPE {REFL | TRAN | A/B | B/A}")]
        public void VVM_MessArt_1__SENS___VVM__TYPE_(cProgramData d)
        {
            GuiEnum.VVMMeasurementType selection = GuiEnum.VVMMeasurementType.Reflection;
            cParser.eStatus pStatus = cParser.eStatus.eOKAY; 
            // Matching is again done on the upper-cased data string. Short and long forms such as
            // "REFL" and "REFLECTION" map to the same enum value, and "A/B" and "B/A" must match
            // exactly.
            switch (d.DataString.ToUpper())
            {
                case "REFL":            
                case "REFLECTION":
                    selection = GuiEnum.VVMMeasurementType.Reflection;
                    break;
                case "TRAN":
                case "TRANSMISSION":
                    selection = GuiEnum.VVMMeasurementType.Transmission;
                    break;
                case "A/B":
                    selection = GuiEnum.VVMMeasurementType.AoverB;
                    break;
                case "B/A":
                    selection = GuiEnum.VVMMeasurementType.BoverA;
                    break;
                default:
                    pStatus = cParser.eStatus.ePARAMETER_ERROR;
                    break;
            }
            
            if (pStatus == cParser.eStatus.eOKAY)
            {
                VVMView.Measurement.MeasurementType = selection;
            }
            // Blocks the handling thread for 500 milliseconds after every TYPE command, including
            // one rejected with a parameter error.
            System.Threading.Thread.Sleep(500);
        }

        
        [SCPIRule(SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "[SENSe:][VVM:]AMPL:RES?")]
        public char[] VVM_Aufloesung_0__SENS___VVM__AMPL_RES_()
        {

            // Returns the stored readout resolution value as held by the amplitude settings.
            return CommandHelper.ToQueryForm( VVMView.Amplitude.ReadoutResolution );
        }
         [SCPIRule(SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "[SENSe:][VVM:]AMPL:RES {0.01 | 0.1}")]
        public void VVM_Aufloesung_1__SENS___VVM__AMPL_RES_(cProgramData d)
        {
            cParser.eStatus pStatus;
            int aufl = CommandHelper.ToInt( d.DataString, out pStatus );
            if( pStatus == cParser.eStatus.eOKAY )
            {               
                // Only the integers 1 and 2 are accepted and stored unchanged. Any other parsed
                // integer, or a failed parse, leaves ReadoutResolution as it was.
                if( aufl == 1 ||aufl == 2 )
                {
                    VVMView.Amplitude.ReadoutResolution = aufl;

                }
                else
                {
                    pStatus = cParser.eStatus.ePARAMETER_ERROR;
                }
            }

        }

        
        
        [SCPIRule(SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "[SENSe:][VVM:]REFImpedance?")]
        public char[] VVM_RefWiderstand_0__SENS___VVM__REFImpedance_()
        {

            // Returns the reference impedance value held by the amplitude settings.
            return CommandHelper.ToQueryForm( VVMView.Amplitude.RefImpedance);
        }
        [SCPIRule(SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "[SENSe:][VVM:]REFImpedance {50OHM | 75OHM}")]
        public void VVM_RefWiderstand_1__SENS___VVM__REFImpedance_(cProgramData d)
        {
            cParser.eStatus pStatus;
            int imp = CommandHelper.ToInt( d.DataString, out pStatus );
            if( pStatus == cParser.eStatus.eOKAY )
            {               
                                // Only 50 and 75 are stored, as plain integers. Any other parsed
                                // number changes nothing.
                                if( imp == 50 ||imp == 75 )
                {
                    VVMView.Amplitude.RefImpedance = imp;

                }
                else
                {
                    pStatus = cParser.eStatus.ePARAMETER_ERROR;
                }
            }
        }

        [SCPIRule(SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "[SENSe:][VVM:]PRESent {TABLe | CW}")]
        public void PresentationMode(cProgramData d)
        {
            cParser.eStatus pStatus;
            // Upper-casing makes the mode case-insensitive. "CW" turns the table view off, "TABL"
            // or "TABLE" turns it on, and any other text returns with the view unchanged.
            string mode = d.DataString.ToUpper();
    
            switch( mode )
            {
                case "CW":
                    VVMView.Measurement.IsTableViewOn = false;
                    break;
                case "TABL":
                case "TABLE":
                    VVMView.Measurement.IsTableViewOn = true;
                    break;

                default:
                    pStatus = cParser.eStatus.ePARAMETER_ERROR;
                    return;

            }
        }

        [SCPIRule(SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "[SENSe:][VVM:]MMonitor:STORE <number>")]
        public void VVM_Store_0__SENS___VVM__MMonitor_STOR_(cProgramData d) { 
            cParser.eStatus pStat;
            int val = CommandHelper.ToInt( d.DataString, out pStat );
            if( pStat != cParser.eStatus.eOKAY )
            {
                return;
            }
             // Store slots are numbered from 1 up to the count of StoredMeasurements, and the
             // number is passed to StoreMeasurement as given. With an empty list the count is 0,
             // so every number is rejected.
             if (val >= 1 && val <= VVMView.Measurement.StoredMeasurements.Count )
            {
                VVMView.Measurement.StoreMeasurement(val);
            }
            else
            {
                pStat = cParser.eStatus.ePARAMETER_ERROR;              
            }
        }
        
        [SCPIRule(SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "[SENSe:][VVM:]MMonitor:CLEar <number>")]
        public void VVM_Clear_0__SENS___VVM__MMonitor_CLE_(cProgramData d)
        {
            cParser.eStatus pStat;
            int val = CommandHelper.ToInt( d.DataString, out pStat );
            if( pStat != cParser.eStatus.eOKAY )
            {
                return;
            }

            // Applies the same 1-based bound as STORE before ClearMeasurement is called with the
            // given number.
            if (val >= 1 && val <= VVMView.Measurement.StoredMeasurements.Count )
            {
                VVMView.Measurement.ClearMeasurement(val);
            }
            else
            {
                pStat = cParser.eStatus.ePARAMETER_ERROR;              
            }
        }

        [SCPIRule(SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "[SENSe:][VVM:]MMonitor:DATA? <number>[,ABSolute | RELative]")]
        public char[] VVM_MMonitor_Data__SENS___VVM_MMonitor_DATA__(cProgramData d)
        {
            cParser.eStatus pStat;
            // This query always formats with FinalAbsolute; the optional ABSolute/RELative
            // argument is not parsed here.
            VVMDataType dataType = VVMDataType.FinalAbsolute;
            int location = CommandHelper.ToInt( d.DataString, out pStat );
            if( pStat != cParser.eStatus.eOKAY )
            {
                return pStat.ToString().ToCharArray();
            }
            
            // Rejects locations outside 1 to Count and returns the status name as text instead of
            // data.
            if (location < 1 ||
                location > VVMView.Measurement.StoredMeasurements.Count)
            {
                pStat = cParser.eStatus.ePARAMETER_ERROR;
                return pStat.ToString().ToCharArray();
            }
            // Converts the 1-based location to a list index. For example "3" with five stored
            // entries reads StoredMeasurements[2].
            return FormatData(
                VVMView.Measurement.StoredMeasurements[location - 1],
                dataType).ToCharArray();
        }

        /// <summary>
        /// Non-query handler with the same rule text as the DATA? query. It validates the location
        /// the same way and then maps an absolute or relative keyword to a VVMDataType.
        /// </summary>
        [SCPIRule(SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "[SENSe:][VVM:]MMonitor:DATA? <number>[,ABSolute | RELative]")]
        public void VVM_MMonitor_Data__SENS___VVM_MMonitor_DATA_1(cProgramData d)
        {
            cParser.eStatus pStat;
            VVMDataType dataType = VVMDataType.FinalAbsolute;
            int location = CommandHelper.ToInt(d.DataString, out pStat);
            if (pStat != cParser.eStatus.eOKAY)
            {
                return;
            }

            if (location < 1 ||
                location > VVMView.Measurement.StoredMeasurements.Count)
            {
                pStat = cParser.eStatus.ePARAMETER_ERROR;
                return;
            }
            
            // Both the location and the option keyword are read from the same upper-cased
            // d.DataString. "ABS"/"ABSOLUTE" select FinalAbsolute, "REL"/"RELATIVE" select
            // FinalRelative, and anything else sets a parameter error.
            string option = d.DataString.ToUpper();
            switch (option)
            {
                case "ABS":
                case "ABSOLUTE":
                    dataType = VVMDataType.FinalAbsolute;
                    break;
                case "REL":
                case "RELATIVE":
                    dataType = VVMDataType.FinalRelative;
                    break;
                default:
                    pStat = cParser.eStatus.ePARAMETER_ERROR;
                    break;
                    
            }
        }

        [SCPIRule(SCPIVersion.Major_1993, SCPIVersion.Minor_0, SCPIVersion.SubMinor_0,
            "[SENSe:][VVM:]MMonitor:MMax {AUTO | 0}")]
        public void VVM_MMonitor_MMax__SENS___VVM_MMonitor_MMax_(cProgramData d)
        {
            cParser.eStatus pStat;
            // The argument is upper-cased and compared with "0". No view property is written on
            // either branch.
            string val = d.DataString.ToUpper();
            if (val != "0" )
            {
                pStat =  cParser.eStatus.ePARAMETER_ERROR;
            }
            
        }

        #endregion

    }
}
