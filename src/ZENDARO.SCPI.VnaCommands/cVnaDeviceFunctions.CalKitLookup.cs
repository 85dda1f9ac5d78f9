/*
 * Converts between connector and calibration-type tokens and the calibration model held in RFCal,
 * and formats calibration-kit details as text replies. LookupConnector turns a connector
 * identifier into a short token. SetConnector parses such a token back, checks it against the
 * connectors RFCal offers for its current method, line type and cal type, and only then assigns
 * that connector's default kit to the port. The name, kit-list and kit-data queries read a port's
 * connector settings through PortParams. Failures are reported by writing the ref status argument,
 * and CalKitConversionToView rescales a number by a power of ten chosen by a target token.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZENDARO.Core.View;
using static ZENDARO.Core.MTEnum;


using ZENDARO.VnaApp.CalKits;

using ZENDARO.VnaGui.View;

using ZENDARO.VnaApp.RFCalibration;


namespace ZENDARO.VnaApp.SCPI
{
  public partial class cVnaDeviceFunctions
  {
    /// <summary>
    /// Several connector variants collapse to one token, so the mapping loses detail: KConn_M,
    /// KConn_M_T20 and KConn_M_T40 all give "KMAL". A recognised identifier leaves status
    /// untouched. Any identifier not listed sets status to CommandError and returns "NONE".
    /// </summary>
    private string LookupConnector(CalKitConst.ConnectorId connID, ref ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status)
    {
      switch (connID)
      {
      case CalKitConst.ConnectorId.KConn_M:
      case CalKitConst.ConnectorId.KConn_M_T20:
      case CalKitConst.ConnectorId.KConn_M_T40:
        return "KMAL";

      case CalKitConst.ConnectorId.KConn_F:
      case CalKitConst.ConnectorId.KConn_F_T20:
      case CalKitConst.ConnectorId.KConn_F_T40:
        return "KFEM";

      case CalKitConst.ConnectorId.NConn_M:
      case CalKitConst.ConnectorId.NConn_M_1:
      case CalKitConst.ConnectorId.NConn_M_8:
      case CalKitConst.ConnectorId.NConn_M_18:
      case CalKitConst.ConnectorId.NConn_M_T8:
      case CalKitConst.ConnectorId.NConn_M_T18:
        return "NMAL";

      case CalKitConst.ConnectorId.NConn_F:
      case CalKitConst.ConnectorId.NConn_F_1:
      case CalKitConst.ConnectorId.NConn_F_8:
      case CalKitConst.ConnectorId.NConn_F_18:
      case CalKitConst.ConnectorId.NConn_F_T8:
      case CalKitConst.ConnectorId.NConn_F_T18:
        return "NFEM";

      case CalKitConst.ConnectorId.SMA_M:
        return "SMAM";

      case CalKitConst.ConnectorId.SMA_F:
        return "SMAF";

      case CalKitConst.ConnectorId.TNC_M:
        return "TNCM";

      case CalKitConst.ConnectorId.TNC_F:
        return "TNCF";

      case CalKitConst.ConnectorId.SevenSixteen_M:
      case CalKitConst.ConnectorId.SevenSixteen_M_767:
        return "716M";

      case CalKitConst.ConnectorId.SevenSixteen_F:
      case CalKitConst.ConnectorId.SevenSixteen_F_768:
        return "716F";

      case CalKitConst.ConnectorId.WG11:
      case CalKitConst.ConnectorId.WG12:
      case CalKitConst.ConnectorId.WG13:
      case CalKitConst.ConnectorId.WG14:
      case CalKitConst.ConnectorId.WG15:
      case CalKitConst.ConnectorId.WG16:
      case CalKitConst.ConnectorId.WG17:
      case CalKitConst.ConnectorId.WG18:
      case CalKitConst.ConnectorId.WG20:
      case CalKitConst.ConnectorId.WG22:
        // Waveguide identifiers are returned as their enum name, so WG15 gives "WG15", which is
        // the same spelling SetConnector accepts for that connector.
        return connID.ToString();

      // Each user-defined slot number has four identifiers, coax or waveguide crossed with SSLT or
      // SOLX, and all four share one token such as "USR1". SetConnector picks among the four again
      // using RFCal's current line type and method.
      case CalKitConst.ConnectorId.CoaxSsltUserDefined1:
      case CalKitConst.ConnectorId.CoaxSolxUserDefined1:
      case CalKitConst.ConnectorId.WaveguideSsltUserDefined1:
      case CalKitConst.ConnectorId.WaveguideSolxUserDefined1:
        return "USR1";
      
      case CalKitConst.ConnectorId.CoaxSsltUserDefined2:
      case CalKitConst.ConnectorId.CoaxSolxUserDefined2:
      case CalKitConst.ConnectorId.WaveguideSsltUserDefined2:
      case CalKitConst.ConnectorId.WaveguideSolxUserDefined2:
        return "USR2";
      
      case CalKitConst.ConnectorId.CoaxSsltUserDefined3:
      case CalKitConst.ConnectorId.CoaxSolxUserDefined3:
      case CalKitConst.ConnectorId.WaveguideSsltUserDefined3:
      case CalKitConst.ConnectorId.WaveguideSolxUserDefined3:
        return "USR3";
      
      case CalKitConst.ConnectorId.CoaxSsltUserDefined4:
      case CalKitConst.ConnectorId.CoaxSolxUserDefined4:
      case CalKitConst.ConnectorId.WaveguideSsltUserDefined4:
      case CalKitConst.ConnectorId.WaveguideSolxUserDefined4:
        return "USR4";
      
      case CalKitConst.ConnectorId.CoaxSsltUserDefined5:
      case CalKitConst.ConnectorId.CoaxSolxUserDefined5:
      case CalKitConst.ConnectorId.WaveguideSsltUserDefined5:
      case CalKitConst.ConnectorId.WaveguideSolxUserDefined5:
        return "USR5";
      
      case CalKitConst.ConnectorId.CoaxSsltUserDefined6:
      case CalKitConst.ConnectorId.CoaxSolxUserDefined6:
      case CalKitConst.ConnectorId.WaveguideSsltUserDefined6:
      case CalKitConst.ConnectorId.WaveguideSolxUserDefined6:
        return "USR6";
      
      case CalKitConst.ConnectorId.CoaxSsltUserDefined7:
      case CalKitConst.ConnectorId.CoaxSolxUserDefined7:
      case CalKitConst.ConnectorId.WaveguideSsltUserDefined7:
      case CalKitConst.ConnectorId.WaveguideSolxUserDefined7:
        return "USR7";
      
      case CalKitConst.ConnectorId.CoaxSsltUserDefined8:
      case CalKitConst.ConnectorId.CoaxSolxUserDefined8:
      case CalKitConst.ConnectorId.WaveguideSsltUserDefined8:
      case CalKitConst.ConnectorId.WaveguideSolxUserDefined8:
        return "USR8";
      
      case CalKitConst.ConnectorId.CoaxSsltUserDefined9:
      case CalKitConst.ConnectorId.CoaxSolxUserDefined9:
      case CalKitConst.ConnectorId.WaveguideSsltUserDefined9:
      case CalKitConst.ConnectorId.WaveguideSolxUserDefined9:
        return "USR9";
      
      case CalKitConst.ConnectorId.CoaxSsltUserDefined10:
      case CalKitConst.ConnectorId.CoaxSolxUserDefined10:
      case CalKitConst.ConnectorId.WaveguideSsltUserDefined10:
      case CalKitConst.ConnectorId.WaveguideSolxUserDefined10:
        return "USR10";
      
      // Reached for any identifier without a case above, including every value added to the enum
      // later and not mapped here.
      default:
        status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.CommandError;
        return "NONE";
      }
    }

    /// <summary>
    /// Parses a connector token for one port and applies that connector's default cal kit. Status
    /// is written only on failure. An unknown token or an unavailable connector returns before
    /// RFCal is changed.
    /// </summary>
    private void SetConnector(PortNumberEnum portNum, string parameter, ref ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status)
    {
      GuiEnum.ConnectorType connId;
      // The token is upper-cased before matching, so "nmale", "NMALE" and "NMAL" all select
      // NConn_M. Both the four-letter form and the long form are accepted for sexed coax
      // connectors, but waveguides accept only their WGnn name.
      switch (parameter.ToUpper())
      {
      case "KMAL": 
      case "KMALE": 
        connId = GuiEnum.ConnectorType.KConn_M;
        break;
      case "KFEM":
      case "KFEMALE": 
        connId = GuiEnum.ConnectorType.KConn_F;
        break;
      case "NMAL": 
      case "NMALE": 
        connId = GuiEnum.ConnectorType.NConn_M;
        break;
      case "NFEM": 
      case "NFEMALE": 
        connId = GuiEnum.ConnectorType.NConn_F;
        break;
      case "SMAM": 
      case "SMAMALE": 
        connId = GuiEnum.ConnectorType.SMA_M;
        break;
      case "SMAF": 
      case "SMAFEMALE": 
        connId = GuiEnum.ConnectorType.SMA_F;
        break;
      case "TNCM": 
      case "TNCMALE": 
        connId = GuiEnum.ConnectorType.TNC_M;
        break;
      case "TNCF":
      case "TNCFEMALE": 
        connId = GuiEnum.ConnectorType.TNC_F;
        break;
      case "716M": 
      case "716MALE": 
        connId = GuiEnum.ConnectorType.SevenSixteen_M;
        break;
      case "716F":
      case "716FEMALE": 
        connId = GuiEnum.ConnectorType.SevenSixteen_F;
        break;
      case "WG11": 
        connId = GuiEnum.ConnectorType.WG11;
        break;
      case "WG12": 
        connId = GuiEnum.ConnectorType.WG12;
        break;
      case "WG13": 
        connId = GuiEnum.ConnectorType.WG13;
        break;
      case "WG14":
        connId = GuiEnum.ConnectorType.WG14;
        break;
      case "WG15": 
        connId = GuiEnum.ConnectorType.WG15;
        break;
      case "WG16": 
        connId = GuiEnum.ConnectorType.WG16;
        break;
      case "WG17": 
        connId = GuiEnum.ConnectorType.WG17;
        break;
      case "WG18": 
        connId = GuiEnum.ConnectorType.WG18;
        break;
      case "WG20": 
        connId = GuiEnum.ConnectorType.WG20;
        break;
      case "WG22": 
        connId = GuiEnum.ConnectorType.WG22;
        break;
      // A user slot is resolved from RFCal's current state. For example, Coaxial with SSLT gives
      // CoaxSsltUserDefined1, Coaxial with any other method gives CoaxSolxUserDefined1, and
      // Waveguide follows the same split. Changing the line type or method before this call
      // therefore changes which connector a "USRn" token selects.
      case "USR1":
        switch (RFCal.LineType)
        {
        case VnaEnum.LineType.Coaxial: connId = (RFCal.CalMethod == VnaEnum.CalMethod.SSLT) ? GuiEnum.ConnectorType.CoaxSsltUserDefined1 : GuiEnum.ConnectorType.CoaxSolxUserDefined1; break;
        case VnaEnum.LineType.Waveguide: connId = (RFCal.CalMethod == VnaEnum.CalMethod.SSLT) ? GuiEnum.ConnectorType.WaveguideSsltUserDefined1 : GuiEnum.ConnectorType.WaveguideSolxUserDefined1; break;
        // Any other line type sets ExecutionError. connId still receives a value, and the method
        // goes on to the availability check below.
        default:
          status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
          connId = (RFCal.CalMethod == VnaEnum.CalMethod.SSLT) ? GuiEnum.ConnectorType.CoaxSsltUserDefined1 : GuiEnum.ConnectorType.WaveguideSolxUserDefined1;
          break;
        }
        break;
      case "USR2":
        switch (RFCal.LineType)
        {
        case VnaEnum.LineType.Coaxial: connId = (RFCal.CalMethod == VnaEnum.CalMethod.SSLT) ? GuiEnum.ConnectorType.CoaxSsltUserDefined2 : GuiEnum.ConnectorType.CoaxSolxUserDefined2; break;
        case VnaEnum.LineType.Waveguide: connId = (RFCal.CalMethod == VnaEnum.CalMethod.SSLT) ? GuiEnum.ConnectorType.WaveguideSsltUserDefined2 : GuiEnum.ConnectorType.WaveguideSolxUserDefined2; break;
        default:
          status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
          connId = (RFCal.CalMethod == VnaEnum.CalMethod.SSLT) ? GuiEnum.ConnectorType.CoaxSsltUserDefined2 : GuiEnum.ConnectorType.WaveguideSolxUserDefined2;
          break;
        }
        break;
      case "USR3":
        switch (RFCal.LineType)
        {
        case VnaEnum.LineType.Coaxial: connId = (RFCal.CalMethod == VnaEnum.CalMethod.SSLT) ? GuiEnum.ConnectorType.CoaxSsltUserDefined3 : GuiEnum.ConnectorType.CoaxSolxUserDefined3; break;
        case VnaEnum.LineType.Waveguide: connId = (RFCal.CalMethod == VnaEnum.CalMethod.SSLT) ? GuiEnum.ConnectorType.WaveguideSsltUserDefined3 : GuiEnum.ConnectorType.WaveguideSolxUserDefined3; break;
        default:
          status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
          connId = (RFCal.CalMethod == VnaEnum.CalMethod.SSLT) ? GuiEnum.ConnectorType.CoaxSsltUserDefined3 : GuiEnum.ConnectorType.WaveguideSolxUserDefined3;
          break;
        }
        break;
      case "USR4":
        switch (RFCal.LineType)
        {
        case VnaEnum.LineType.Coaxial: connId = (RFCal.CalMethod == VnaEnum.CalMethod.SSLT) ? GuiEnum.ConnectorType.CoaxSsltUserDefined4 : GuiEnum.ConnectorType.CoaxSolxUserDefined4; break;
        case VnaEnum.LineType.Waveguide: connId = (RFCal.CalMethod == VnaEnum.CalMethod.SSLT) ? GuiEnum.ConnectorType.WaveguideSsltUserDefined4 : GuiEnum.ConnectorType.WaveguideSolxUserDefined4; break;
        default:
          status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
          connId = (RFCal.CalMethod == VnaEnum.CalMethod.SSLT) ? GuiEnum.ConnectorType.CoaxSsltUserDefined4 : GuiEnum.ConnectorType.WaveguideSolxUserDefined4;
          break;
        }
        break;
      case "USR5":
        switch (RFCal.LineType)
        {
        case VnaEnum.LineType.Coaxial: connId = (RFCal.CalMethod == VnaEnum.CalMethod.SSLT) ? GuiEnum.ConnectorType.CoaxSsltUserDefined5 : GuiEnum.ConnectorType.CoaxSolxUserDefined5; break;
        case VnaEnum.LineType.Waveguide: connId = (RFCal.CalMethod == VnaEnum.CalMethod.SSLT) ? GuiEnum.ConnectorType.WaveguideSsltUserDefined5 : GuiEnum.ConnectorType.WaveguideSolxUserDefined5; break;
        default:
          status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
          connId = (RFCal.CalMethod == VnaEnum.CalMethod.SSLT) ? GuiEnum.ConnectorType.CoaxSsltUserDefined5 : GuiEnum.ConnectorType.WaveguideSolxUserDefined5;
          break;
        }
        break;
      case "USR6":
        switch (RFCal.LineType)
        {
        case VnaEnum.LineType.Coaxial: connId = (RFCal.CalMethod == VnaEnum.CalMethod.SSLT) ? GuiEnum.ConnectorType.CoaxSsltUserDefined6 : GuiEnum.ConnectorType.CoaxSolxUserDefined6; break;
        case VnaEnum.LineType.Waveguide: connId = (RFCal.CalMethod == VnaEnum.CalMethod.SSLT) ? GuiEnum.ConnectorType.WaveguideSsltUserDefined6 : GuiEnum.ConnectorType.WaveguideSolxUserDefined6; break;
        default:
          status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
          connId = (RFCal.CalMethod == VnaEnum.CalMethod.SSLT) ? GuiEnum.ConnectorType.CoaxSsltUserDefined6 : GuiEnum.ConnectorType.WaveguideSolxUserDefined6;
          break;
        }
        break;
      case "USR7":
        switch (RFCal.LineType)
        {
        case VnaEnum.LineType.Coaxial: connId = (RFCal.CalMethod == VnaEnum.CalMethod.SSLT) ? GuiEnum.ConnectorType.CoaxSsltUserDefined7 : GuiEnum.ConnectorType.CoaxSolxUserDefined7; break;
        case VnaEnum.LineType.Waveguide: connId = (RFCal.CalMethod == VnaEnum.CalMethod.SSLT) ? GuiEnum.ConnectorType.WaveguideSsltUserDefined7 : GuiEnum.ConnectorType.WaveguideSolxUserDefined7; break;
        default:
          status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
          connId = (RFCal.CalMethod == VnaEnum.CalMethod.SSLT) ? GuiEnum.ConnectorType.CoaxSsltUserDefined7 : GuiEnum.ConnectorType.WaveguideSolxUserDefined7;
          break;
        }
        break;
      case "USR8":
        switch (RFCal.LineType)
        {
        case VnaEnum.LineType.Coaxial: connId = (RFCal.CalMethod == VnaEnum.CalMethod.SSLT) ? GuiEnum.ConnectorType.CoaxSsltUserDefined8 : GuiEnum.ConnectorType.CoaxSolxUserDefined8; break;
        case VnaEnum.LineType.Waveguide: connId = (RFCal.CalMethod == VnaEnum.CalMethod.SSLT) ? GuiEnum.ConnectorType.WaveguideSsltUserDefined8 : GuiEnum.ConnectorType.WaveguideSolxUserDefined8; break;
        default:
          status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
          connId = (RFCal.CalMethod == VnaEnum.CalMethod.SSLT) ? GuiEnum.ConnectorType.CoaxSsltUserDefined8 : GuiEnum.ConnectorType.WaveguideSolxUserDefined8;
          break;
        }
        break;
      case "USR9":
        switch (RFCal.LineType)
        {
        case VnaEnum.LineType.Coaxial: connId = (RFCal.CalMethod == VnaEnum.CalMethod.SSLT) ? GuiEnum.ConnectorType.CoaxSsltUserDefined9 : GuiEnum.ConnectorType.CoaxSolxUserDefined9; break;
        case VnaEnum.LineType.Waveguide: connId = (RFCal.CalMethod == VnaEnum.CalMethod.SSLT) ? GuiEnum.ConnectorType.WaveguideSsltUserDefined9 : GuiEnum.ConnectorType.WaveguideSolxUserDefined9; break;
        default:
          status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
          connId = (RFCal.CalMethod == VnaEnum.CalMethod.SSLT) ? GuiEnum.ConnectorType.CoaxSsltUserDefined9 : GuiEnum.ConnectorType.WaveguideSolxUserDefined9;
          break;
        }
        break;
      case "USR10":
        switch (RFCal.LineType)
        {
        case VnaEnum.LineType.Coaxial: connId = (RFCal.CalMethod == VnaEnum.CalMethod.SSLT) ? GuiEnum.ConnectorType.CoaxSsltUserDefined10 : GuiEnum.ConnectorType.CoaxSolxUserDefined10; break;
        case VnaEnum.LineType.Waveguide: connId = (RFCal.CalMethod == VnaEnum.CalMethod.SSLT) ? GuiEnum.ConnectorType.WaveguideSsltUserDefined10 : GuiEnum.ConnectorType.WaveguideSolxUserDefined10; break;
        default:
          status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
          connId = (RFCal.CalMethod == VnaEnum.CalMethod.SSLT) ? GuiEnum.ConnectorType.CoaxSsltUserDefined10 : GuiEnum.ConnectorType.WaveguideSolxUserDefined10;
          break;
        }
        break;
      // An unrecognised token sets ExecutionError and returns with the port's kit left as it was.
      default:
        status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
        return;
      }

      // The same connector can be accepted or refused depending on RFCal's current method, line
      // type and cal type. For example, "WG11" is refused with ExecutionError whenever WG11 is not
      // in the list built from those three settings.
      var availableConnectors = RFCal.GetAvailableConnectorType(RFCal.CalMethod, RFCal.LineType, RFCal.CalType);
      if (!availableConnectors.Contains(connId))
      {
        status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
        return;
      }

      // The port receives the kit stored for connId in GuiEnum.DefaultCalKits, not a kit chosen by
      // name. Picking another kit for the same connector has to go through a different path.
      RFCal.SetCalKit(portNum, GuiEnum.DefaultCalKits[connId]);
    }

    /// <summary>
    /// Status is preset to ExecutionError and cleared to None only when a matching short name is
    /// found and that type is currently available. Unlike the other setters here, this method
    /// always overwrites status.
    /// </summary>
    private void SetCalType(string parameter, ref ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status)
    {
      var uppParam = parameter.ToUpper();

      status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
      var availableTypes = RFCal.AvailableCalTypes;

      // The dictionary maps cal types to short names. If more than one entry carries the same
      // upper-cased short name, the first one in enumeration order that RFCal also reports as
      // available is applied, and the loop stops there.
      foreach (var calTypeName in GuiEnum.CalTypeNamesShortForm.Where(cn => cn.Value == uppParam))
      {
        if (availableTypes.Contains(calTypeName.Key))
        {
          RFCal.CalType = calTypeName.Key;
          status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None;
          break;
        }
      }
    }

    /// <summary>
    /// Shared accessor, so the queries below read a port's connector type and sex from the same
    /// RFCal port table.
    /// </summary>
    private ICalPort<ICalKit> PortParams(PortNumberEnum portNum)
    {
      return RFCal.PortParams[portNum];
    }

    /// <summary>
    /// Returns the display name stored for the port's connector type. A connector type with no
    /// entry in CalKitConst.CalKitNames sets ExecutionError and yields "NONE".
    /// </summary>
    private string LookupCalKitName(PortNumberEnum portNum, ref ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status)
    {
      var portConnId = PortParams(portNum).ConnectorType;

      if (!CalKitConst.CalKitNames.ContainsKey(portConnId))
      {
        status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
        return "NONE";
      }
      return CalKitConst.CalKitNames[portConnId];
    }

    /// <summary>
    /// Builds the reply listing the kits usable on a port. The port's connector type is first
    /// reduced to a general type, which may set status, and is then paired with the port's
    /// connector sex. RFCal is queried with that pair even if the conversion set status.
    /// </summary>
    private string GetAvailableCalKits(PortNumberEnum portNum, ref ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status)
    {
      var portConnId = PortParams(portNum).ConnectorType;
      var generalType = CommandHelper.ToConnectorType(portConnId, ref status);
      var portSex = PortParams(portNum).ConnectorSex;
      var result = RFCal.GetAvailableKits(generalType, portSex);

      string calKitNameCSV = string.Empty;
      foreach (var connIdCalKitName in result)
      {
        // Each kit name is wrapped in double quotes and followed by a comma. For example, kits
        // named A and B build "A","B", with a trailing comma that is trimmed below.
        calKitNameCSV += "\"" + CalKitConst.CalKitNames[connIdCalKitName] + "\",";
      }
      // The guard skips trimming when no kits were found, so an empty list returns an empty string
      // instead of calling Remove at index -1.
      if (!string.IsNullOrEmpty(calKitNameCSV))
      {
        calKitNameCSV = calKitNameCSV.Remove(calKitNameCSV.Length - 1, 1);
      }

      return calKitNameCSV;
    }

    /// <summary>
    /// Builds a flat comma-separated list of alternating field names and values, always starting
    /// with Label. It then adds one group for each standard present, in the fixed order Open,
    /// Short, Short1, Short2, Short3, Load, Thru, then waveguide cutoff. For example, a kit holding
    /// only Open and Thru yields Label, five Open pairs and ThruLength. Status is not written here.
    /// </summary>
    private string GetCalKitData(PortNumberEnum portNum, ref ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status)
    {
      var calKitInfo = RFCal.GetCalKitInfo(portNum);
      string calKitData = "Label," + calKitInfo.Label;

      if (calKitInfo.Open != null)
      {
        calKitData += ",OpenC0," + calKitInfo.Open.Capacitance0;
        calKitData += ",OpenC1," + calKitInfo.Open.Capacitance1;
        calKitData += ",OpenC2," + calKitInfo.Open.Capacitance2;
        calKitData += ",OpenC3," + calKitInfo.Open.Capacitance3;
        calKitData += ",OpenLength," + calKitInfo.Open.Length;
      }

      // The Short groups share one layout: four inductance terms and a length. Only the prefix
      // (Short, Short1, Short2, Short3) tells them apart in the reply.
      if (calKitInfo.Short != null)
      {
        calKitData += ",ShortI0," + calKitInfo.Short.Inductance0;
        calKitData += ",ShortI1," + calKitInfo.Short.Inductance1;
        calKitData += ",ShortI2," + calKitInfo.Short.Inductance2;
        calKitData += ",ShortI3," + calKitInfo.Short.Inductance3;
        calKitData += ",ShortLength," + calKitInfo.Short.Length;
      }

      if (calKitInfo.Short1 != null)
      {
        calKitData += ",Short1I0," + calKitInfo.Short1.Inductance0;
        calKitData += ",Short1I1," + calKitInfo.Short1.Inductance1;
        calKitData += ",Short1I2," + calKitInfo.Short1.Inductance2;
        calKitData += ",Short1I3," + calKitInfo.Short1.Inductance3;
        calKitData += ",Short1Length," + calKitInfo.Short1.Length;
      }

      if (calKitInfo.Short2 != null)
      {
        calKitData += ",Short2I0," + calKitInfo.Short2.Inductance0;
        calKitData += ",Short2I1," + calKitInfo.Short2.Inductance1;
        calKitData += ",Short2I2," + calKitInfo.Short2.Inductance2;
        calKitData += ",Short2I3," + calKitInfo.Short2.Inductance3;
        calKitData += ",Short2Length," + calKitInfo.Short2.Length;
      }

      if (calKitInfo.Short3 != null)
      {
        calKitData += ",Short3I0," + calKitInfo.Short3.Inductance0;
        calKitData += ",Short3I1," + calKitInfo.Short3.Inductance1;
        calKitData += ",Short3I2," + calKitInfo.Short3.Inductance2;
        calKitData += ",Short3I3," + calKitInfo.Short3.Inductance3;
        calKitData += ",Short3Length," + calKitInfo.Short3.Length;
      }

      // Load contributes thirteen pairs: capacitance and three more capacitance terms, four
      // inductance terms, four lengths and the resistance. This is the longest group in the reply.
      if (calKitInfo.Load != null)
      {
        calKitData += ",LoadC," + calKitInfo.Load.Capacitance;
        calKitData += ",LoadC1," + calKitInfo.Load.Capacitance1;
        calKitData += ",LoadC2," + calKitInfo.Load.Capacitance2;
        calKitData += ",LoadC3," + calKitInfo.Load.Capacitance3;
        calKitData += ",LoadI0," + calKitInfo.Load.Inductance0;
        calKitData += ",LoadI1," + calKitInfo.Load.Inductance1;
        calKitData += ",LoadI2," + calKitInfo.Load.Inductance2;
        calKitData += ",LoadI3," + calKitInfo.Load.Inductance3;
        calKitData += ",LoadLength," + calKitInfo.Load.Length;
        calKitData += ",LoadLength1," + calKitInfo.Load.Length1;
        calKitData += ",LoadLength2," + calKitInfo.Load.Length2;
        calKitData += ",LoadLength3," + calKitInfo.Load.Length3;
        calKitData += ",LoadResistance," + calKitInfo.Load.Resistance;
      }

      if (calKitInfo.Thru != null)
      {
        calKitData += ",ThruLength," + calKitInfo.Thru.Length;
      }

      // The cutoff frequency is added only when waveguide parameters exist, so coax kits end after
      // their last standard.
      if (calKitInfo.WaveguideParams != null)
      {
        calKitData += ",WGCutoffFreq," + calKitInfo.WaveguideParams.CutOffFreq;
      }

      return calKitData;
    }

    /// <summary>
    /// Rescales a value by a fixed power of ten chosen by an exact, case-sensitive target token.
    /// For example, ("C1", 2.0) gives 2.0E-27, ("FCUT", 6.5) gives 6.5E9, and ("OFFSET", 12) gives
    /// 0.012. OFFS, FCUT and DIST also accept their long spellings.
    /// </summary>
    private double CalKitConversionToView(string target, double val)
    {
      // The initial value is never returned, because every branch, the default included, assigns
      // result.
      double result = 0.0;

      switch (target)
      {
      case "C0": result = val * 1.0E-15; break;
      case "C1": result = val * 1.0E-27; break;
      case "C2": result = val * 1.0E-36; break;
      case "C3": result = val * 1.0E-45; break;
      case "L0": result = val * 1.0E-12; break;
      case "L1": result = val * 1.0E-24; break;
      case "L2": result = val * 1.0E-33; break;
      case "L3": result = val * 1.0E-42; break;
      case "OFFS":
      case "OFFSET":
        result = val * 1.0E-3;
        break;
      case "FCUT":
      case "FCUTOFF":
        result = val * 1.0E9;
        break;
      case "DIST":
      case "DISTANCE":
        result = val * 1.0E-3;
        break;
      // Any target not listed, including lower-case spellings such as "c0", returns val unchanged
      // rather than reporting an error.
      default: result = val; break;
      }

      return result;
    }

  }
}
