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
    /// Maps a stored connector id to the SCPI token reported for a port. Several ids share one
    /// token, so male/female user variants and the N sub-types can't be told apart from the reply.
    /// Status is written only on failure, so the caller must set it beforehand.
    /// </summary>
    private string LookupConnector(CalKitConst.ConnectorId connID, ref ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status)
    {
      switch (connID)
      {
      case CalKitConst.ConnectorId.KMale:
      case CalKitConst.ConnectorId.KUserMale:
        return "KMAL";

      case CalKitConst.ConnectorId.KFemale:
      case CalKitConst.ConnectorId.KUserFemale:
        return "KFEM";

      case CalKitConst.ConnectorId.NMale:
      case CalKitConst.ConnectorId.N50Male:
      case CalKitConst.ConnectorId.N75Male:
      case CalKitConst.ConnectorId.NConnectorMale:
      case CalKitConst.ConnectorId.NUser1Male:
      case CalKitConst.ConnectorId.NUser2Male:
        return "NMAL";

      case CalKitConst.ConnectorId.NFemale:
      case CalKitConst.ConnectorId.N50Female:
      case CalKitConst.ConnectorId.N75Female:
      case CalKitConst.ConnectorId.NConnectorFemale:
      case CalKitConst.ConnectorId.NUser1Female:
      case CalKitConst.ConnectorId.NUser2Female:
        return "NFEM";

      case CalKitConst.ConnectorId.SMaleMale:
        return "SMAM";

      case CalKitConst.ConnectorId.SFemaleFemale:
        return "SMAF";

      case CalKitConst.ConnectorId.TNCMale:
        return "TNCM";

      case CalKitConst.ConnectorId.TNCFemale:
        return "TNCF";

      case CalKitConst.ConnectorId.Style7and16_MaleMale:
      case CalKitConst.ConnectorId.Style7and16_UserMale:
        return "716M";

      case CalKitConst.ConnectorId.Style7and16_FemaleFemale:
      case CalKitConst.ConnectorId.Style7and16_UserFemale:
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
        // Waveguide ids answer with the enum member's own name, such as "WG11". Renaming a member
        // therefore changes the remote reply, and SetConnector only accepts the WG tokens spelled
        // exactly like these names.
        return connID.ToString();

      case CalKitConst.ConnectorId.User1Unknown:
      case CalKitConst.ConnectorId.User1:
      case CalKitConst.ConnectorId.User1WaveguideUnknown:
      case CalKitConst.ConnectorId.User1Waveguide:
        return "USR1";
      
      case CalKitConst.ConnectorId.User2Unknown:
      case CalKitConst.ConnectorId.User2:
      case CalKitConst.ConnectorId.User2WaveguideUnknown:
      case CalKitConst.ConnectorId.User2Waveguide:
        return "USR2";
      
      case CalKitConst.ConnectorId.User3Unknown:
      case CalKitConst.ConnectorId.User3:
      case CalKitConst.ConnectorId.User3WaveguideUnknown:
      case CalKitConst.ConnectorId.User3Waveguide:
        return "USR3";
      
      case CalKitConst.ConnectorId.User4Unknown:
      case CalKitConst.ConnectorId.User4:
      case CalKitConst.ConnectorId.User4WaveguideUnknown:
      case CalKitConst.ConnectorId.User4Waveguide:
        return "USR4";
      
      case CalKitConst.ConnectorId.User5Unknown:
      case CalKitConst.ConnectorId.User5:
      case CalKitConst.ConnectorId.User5WaveguideUnknown:
      case CalKitConst.ConnectorId.User5Waveguide:
        return "USR5";
      
      case CalKitConst.ConnectorId.User6Unknown:
      case CalKitConst.ConnectorId.User6:
      case CalKitConst.ConnectorId.User6WaveguideUnknown:
      case CalKitConst.ConnectorId.User6Waveguide:
        return "USR6";
      
      case CalKitConst.ConnectorId.User7Unknown:
      case CalKitConst.ConnectorId.User7:
      case CalKitConst.ConnectorId.User7WaveguideUnknown:
      case CalKitConst.ConnectorId.User7Waveguide:
        return "USR7";
      
      case CalKitConst.ConnectorId.User8Unknown:
      case CalKitConst.ConnectorId.User8:
      case CalKitConst.ConnectorId.User8WaveguideUnknown:
      case CalKitConst.ConnectorId.User8Waveguide:
        return "USR8";
      
      case CalKitConst.ConnectorId.User9Unknown:
      case CalKitConst.ConnectorId.User9:
      case CalKitConst.ConnectorId.User9WaveguideUnknown:
      case CalKitConst.ConnectorId.User9Waveguide:
        return "USR9";
      
      case CalKitConst.ConnectorId.User10Unknown:
      case CalKitConst.ConnectorId.User10:
      case CalKitConst.ConnectorId.User10WaveguideUnknown:
      case CalKitConst.ConnectorId.User10Waveguide:
        return "USR10";
      
      // Any id not listed here, including new enum members, reports "NONE" and flags a syntax
      // error. A new connector id needs a case here, or queries for it will fail.
      default:
        status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.CommandError;
        return "NONE";
      }
    }

    /// <summary>
    /// Sets a port's connector from a SCPI token. Both the short form ("NMAL") and the long form
    /// ("NMALE") are accepted. Case is ignored through ToUpper, which uses the current culture. An
    /// unknown token flags an execution error and returns before anything changes.
    /// </summary>
    private void SetConnector(PortNumberEnum portNum, string parameter, ref ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status)
    {
      GuiEnum.ConnectorType connId;
      switch (parameter.ToUpper())
      {
      case "KMAL": 
      case "KMALE": 
        connId = GuiEnum.ConnectorType.N7KFemale;
        break;
      case "KFEM":
      case "KFEMALE": 
        connId = GuiEnum.ConnectorType.N7KMale;
        break;
      case "NMAL": 
      case "NMALE": 
        connId = GuiEnum.ConnectorType.NMale;
        break;
      case "NFEM": 
      case "NFEMALE": 
        connId = GuiEnum.ConnectorType.NFemale;
        break;
      case "SMAM": 
      case "SMAMALE": 
        connId = GuiEnum.ConnectorType.SMale;
        break;
      case "SMAF": 
      case "SMAFEMALE": 
        connId = GuiEnum.ConnectorType.SFemale;
        break;
      case "TNCM": 
      case "TNCMALE": 
        connId = GuiEnum.ConnectorType.TNCMale;
        break;
      case "TNCF":
      case "TNCFEMALE": 
        connId = GuiEnum.ConnectorType.TNCFemale;
        break;
      case "716M": 
      case "716MALE": 
        connId = GuiEnum.ConnectorType.Style7and16M;
        break;
      case "716F":
      case "716FEMALE": 
        connId = GuiEnum.ConnectorType.Style7and16F;
        break;
      case "WG11": 
        connId = GuiEnum.ConnectorType.WRD180_J_PO750;
        break;
      case "WG12": 
        connId = GuiEnum.ConnectorType.WRD650_84B_R2000;
        break;
      case "WG13": 
        connId = GuiEnum.ConnectorType.WRD500_90B_R1500;
        break;
      case "WG14":
        connId = GuiEnum.ConnectorType.WRD400_R_L_R1800;
        break;
      case "WG15": 
        connId = GuiEnum.ConnectorType.WRD400_P_M_R1800;
        break;
      case "WG16": 
        connId = GuiEnum.ConnectorType.WRD975_R_320_R1400;
        break;
      case "WG17": 
        connId = GuiEnum.ConnectorType.WRD975_P_320_R1400;
        break;
      case "WG18": 
        connId = GuiEnum.ConnectorType.WRD975_P_440_R1400;
        break;
      case "WG20": 
        connId = GuiEnum.ConnectorType.WRD_16_5_R_500_R1600;
        break;
      case "WG22": 
        connId = GuiEnum.ConnectorType.WRD_16_5_P_550_R1600;
        break;
      // The user connector chosen depends on the current line type and cal method. TSD selects the
      // Unknown variant, and other methods select a fixed variant. The same token can therefore
      // map to different connectors if the method or line type changes first.
      case "USR1":
        switch (RFCal.LineType)
        {
        case VnaEnum.LineType.Line: connId = (RFCal.CalMethod == VnaEnum.CalMethod.TSD) ? GuiEnum.ConnectorType.User1Unknown : GuiEnum.ConnectorType.User1FemaleM; break;
        case VnaEnum.LineType.Waveguide: connId = (RFCal.CalMethod == VnaEnum.CalMethod.TSD) ? GuiEnum.ConnectorType.User1UnknownWaveguide : GuiEnum.ConnectorType.User1WaveguideFemale; break;
        // For any other line type the error status is set, but a connector is still chosen.
        // Execution then falls through to the availability check and SetCalKit below. The status
        // stays flagged, because nothing later resets it to success.
        default:
          status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
          connId = (RFCal.CalMethod == VnaEnum.CalMethod.TSD) ? GuiEnum.ConnectorType.User1Unknown : GuiEnum.ConnectorType.User1WaveguideFemale;
          break;
        }
        break;
      case "USR2":
        switch (RFCal.LineType)
        {
        case VnaEnum.LineType.Line: connId = (RFCal.CalMethod == VnaEnum.CalMethod.TSD) ? GuiEnum.ConnectorType.User2Unknown : GuiEnum.ConnectorType.User2FemaleM; break;
        case VnaEnum.LineType.Waveguide: connId = (RFCal.CalMethod == VnaEnum.CalMethod.TSD) ? GuiEnum.ConnectorType.User2UnknownWaveguide : GuiEnum.ConnectorType.User2WaveguideFemale; break;
        default:
          status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
          connId = (RFCal.CalMethod == VnaEnum.CalMethod.TSD) ? GuiEnum.ConnectorType.User2Unknown : GuiEnum.ConnectorType.User2WaveguideFemale;
          break;
        }
        break;
      case "USR3":
        switch (RFCal.LineType)
        {
        case VnaEnum.LineType.Line: connId = (RFCal.CalMethod == VnaEnum.CalMethod.TSD) ? GuiEnum.ConnectorType.User3Unknown : GuiEnum.ConnectorType.User3FemaleM; break;
        case VnaEnum.LineType.Waveguide: connId = (RFCal.CalMethod == VnaEnum.CalMethod.TSD) ? GuiEnum.ConnectorType.User3UnknownWaveguide : GuiEnum.ConnectorType.User3WaveguideFemale; break;
        default:
          status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
          connId = (RFCal.CalMethod == VnaEnum.CalMethod.TSD) ? GuiEnum.ConnectorType.User3Unknown : GuiEnum.ConnectorType.User3WaveguideFemale;
          break;
        }
        break;
      case "USR4":
        switch (RFCal.LineType)
        {
        case VnaEnum.LineType.Line: connId = (RFCal.CalMethod == VnaEnum.CalMethod.TSD) ? GuiEnum.ConnectorType.User4Unknown : GuiEnum.ConnectorType.User4FemaleM; break;
        case VnaEnum.LineType.Waveguide: connId = (RFCal.CalMethod == VnaEnum.CalMethod.TSD) ? GuiEnum.ConnectorType.User4UnknownWaveguide : GuiEnum.ConnectorType.User4WaveguideFemale; break;
        default:
          status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
          connId = (RFCal.CalMethod == VnaEnum.CalMethod.TSD) ? GuiEnum.ConnectorType.User4Unknown : GuiEnum.ConnectorType.User4WaveguideFemale;
          break;
        }
        break;
      case "USR5":
        switch (RFCal.LineType)
        {
        case VnaEnum.LineType.Line: connId = (RFCal.CalMethod == VnaEnum.CalMethod.TSD) ? GuiEnum.ConnectorType.User5Unknown : GuiEnum.ConnectorType.User5FemaleM; break;
        case VnaEnum.LineType.Waveguide: connId = (RFCal.CalMethod == VnaEnum.CalMethod.TSD) ? GuiEnum.ConnectorType.User5UnknownWaveguide : GuiEnum.ConnectorType.User5WaveguideFemale; break;
        default:
          status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
          connId = (RFCal.CalMethod == VnaEnum.CalMethod.TSD) ? GuiEnum.ConnectorType.User5Unknown : GuiEnum.ConnectorType.User5WaveguideFemale;
          break;
        }
        break;
      case "USR6":
        switch (RFCal.LineType)
        {
        case VnaEnum.LineType.Line: connId = (RFCal.CalMethod == VnaEnum.CalMethod.TSD) ? GuiEnum.ConnectorType.User6Unknown : GuiEnum.ConnectorType.User6FemaleM; break;
        case VnaEnum.LineType.Waveguide: connId = (RFCal.CalMethod == VnaEnum.CalMethod.TSD) ? GuiEnum.ConnectorType.User6UnknownWaveguide : GuiEnum.ConnectorType.User6WaveguideFemale; break;
        default:
          status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
          connId = (RFCal.CalMethod == VnaEnum.CalMethod.TSD) ? GuiEnum.ConnectorType.User6Unknown : GuiEnum.ConnectorType.User6WaveguideFemale;
          break;
        }
        break;
      case "USR7":
        switch (RFCal.LineType)
        {
        case VnaEnum.LineType.Line: connId = (RFCal.CalMethod == VnaEnum.CalMethod.TSD) ? GuiEnum.ConnectorType.User7Unknown : GuiEnum.ConnectorType.User7FemaleM; break;
        case VnaEnum.LineType.Waveguide: connId = (RFCal.CalMethod == VnaEnum.CalMethod.TSD) ? GuiEnum.ConnectorType.User7UnknownWaveguide : GuiEnum.ConnectorType.User7WaveguideFemale; break;
        default:
          status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
          connId = (RFCal.CalMethod == VnaEnum.CalMethod.TSD) ? GuiEnum.ConnectorType.User7Unknown : GuiEnum.ConnectorType.User7WaveguideFemale;
          break;
        }
        break;
      case "USR8":
        switch (RFCal.LineType)
        {
        case VnaEnum.LineType.Line: connId = (RFCal.CalMethod == VnaEnum.CalMethod.TSD) ? GuiEnum.ConnectorType.User8Unknown : GuiEnum.ConnectorType.User8FemaleM; break;
        case VnaEnum.LineType.Waveguide: connId = (RFCal.CalMethod == VnaEnum.CalMethod.TSD) ? GuiEnum.ConnectorType.User8UnknownWaveguide : GuiEnum.ConnectorType.User8WaveguideFemale; break;
        default:
          status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
          connId = (RFCal.CalMethod == VnaEnum.CalMethod.TSD) ? GuiEnum.ConnectorType.User8Unknown : GuiEnum.ConnectorType.User8WaveguideFemale;
          break;
        }
        break;
      case "USR9":
        switch (RFCal.LineType)
        {
        case VnaEnum.LineType.Line: connId = (RFCal.CalMethod == VnaEnum.CalMethod.TSD) ? GuiEnum.ConnectorType.User9Unknown : GuiEnum.ConnectorType.User9FemaleM; break;
        case VnaEnum.LineType.Waveguide: connId = (RFCal.CalMethod == VnaEnum.CalMethod.TSD) ? GuiEnum.ConnectorType.User9UnknownWaveguide : GuiEnum.ConnectorType.User9WaveguideFemale; break;
        default:
          status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
          connId = (RFCal.CalMethod == VnaEnum.CalMethod.TSD) ? GuiEnum.ConnectorType.User9Unknown : GuiEnum.ConnectorType.User9WaveguideFemale;
          break;
        }
        break;
      case "USR10":
        switch (RFCal.LineType)
        {
        case VnaEnum.LineType.Line: connId = (RFCal.CalMethod == VnaEnum.CalMethod.TSD) ? GuiEnum.ConnectorType.User10Unknown : GuiEnum.ConnectorType.User10FemaleM; break;
        case VnaEnum.LineType.Waveguide: connId = (RFCal.CalMethod == VnaEnum.CalMethod.TSD) ? GuiEnum.ConnectorType.User10UnknownWaveguide : GuiEnum.ConnectorType.User10WaveguideFemale; break;
        default:
          status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
          connId = (RFCal.CalMethod == VnaEnum.CalMethod.TSD) ? GuiEnum.ConnectorType.User10Unknown : GuiEnum.ConnectorType.User10WaveguideFemale;
          break;
        }
        break;
      default:
        status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
        return;
      }

      // The chosen connector must be one the current cal method, line type and cal type allow.
      // Those settings must be made before the connector, or a valid token is rejected here.
      var availableConnectors = RFCal.GetAvailableConnectorType(RFCal.CalMethod, RFCal.LineType, RFCal.CalType);
      if (!availableConnectors.Contains(connId))
      {
        status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
        return;
      }

      // Only reached once the token is recognised and allowed. The port then gets the default kit
      // for that connector, and any kit chosen before for the port is replaced.
      RFCal.SetCalKit(portNum, GuiEnum.DefaultCalKits[connId]);
    }

    /// <summary>
    /// Sets the calibration type from its short name, ignoring case. Status starts as an execution
    /// error, so an unknown name, or one the current setup does not offer, leaves the cal type
    /// unchanged and the error set.
    /// </summary>
    private void SetCalType(string parameter, ref ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status)
    {
      var uppParam = parameter.ToUpper();

      status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
      var availableTypes = RFCal.AvailableCalTypes;

      // Several cal types may share one short name. The first one that is in the available list
      // wins, and the loop stops there.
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
    /// Looks the port up with the dictionary indexer, so callers pass only ports that
    /// RFCal.PortParams holds.
    /// </summary>
    private ICalPort<ICalKit> PortParams(PortNumberEnum portNum)
    {
      return RFCal.PortParams[portNum];
    }

    /// <summary>
    /// Returns the kit name for the port's current connector. A connector with no entry in
    /// CalKitNames gives "NONE" and an execution error, instead of throwing on the lookup below.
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
    /// Lists the kits that fit the port's connector type and sex as a quoted, comma-separated
    /// string, e.g. "KitA","KitB". No matching kit gives an empty string. A failure status from
    /// ToConnectorType is passed on, but the list is still built with whatever type came back.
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
        // Indexes CalKitNames directly, unlike LookupCalKitName, so every kit id returned by
        // GetAvailableKits needs a name entry.
        calKitNameCSV += "\"" + CalKitConst.CalKitNames[connIdCalKitName] + "\",";
      }
      // Strips the single trailing comma left by the loop. The guard keeps Remove from running on
      // an empty string, where Length - 1 would be -1.
      if (!string.IsNullOrEmpty(calKitNameCSV))
      {
        calKitNameCSV = calKitNameCSV.Remove(calKitNameCSV.Length - 1, 1);
      }

      return calKitNameCSV;
    }

    /// <summary>
    /// Builds a flat name,value list that always starts with Label. Each standard (open, shorts,
    /// load, thru, waveguide) adds its fields only when it is present, so the number and order of
    /// pairs depend on the kit. Clients must parse the reply by name, not by position.
    /// </summary>
    private string GetCalKitData(PortNumberEnum portNum, ref ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus status)
    {
      var calKitInfo = RFCal.GetCalKitInfo(portNum);
      string calKitData = "Label," + calKitInfo.Label;

      if (calKitInfo.Open != null)
      {
        // Numbers are turned into text by string concatenation, which uses the current culture's
        // number format.
        calKitData += ",OpenC0," + calKitInfo.Open.Capacitance0;
        calKitData += ",OpenC1," + calKitInfo.Open.Capacitance1;
        calKitData += ",OpenC2," + calKitInfo.Open.Capacitance2;
        calKitData += ",OpenC3," + calKitInfo.Open.Capacitance3;
        calKitData += ",OpenLength," + calKitInfo.Open.Length;
      }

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

      if (calKitInfo.WaveguideParams != null)
      {
        calKitData += ",WGCutoffFreq," + calKitInfo.WaveguideParams.CutOffFreq;
      }

      return calKitData;
    }

    /// <summary>
    /// Scales a value for a target field name. The match is exact and case-sensitive. Any name not
    /// listed, e.g. "c0", returns the value unchanged.
    /// </summary>
    private double CalKitConversionToView(string target, double val)
    {
      double result = 0.0;

      switch (target)
      {
      // Capacitance terms scale by 1e-15, 1e-27, 1e-36 and 1e-45 for C0 to C3. For example, C0 = 5
      // gives 5e-15.
      case "C0": result = val * 1.0E-15; break;
      case "C1": result = val * 1.0E-27; break;
      case "C2": result = val * 1.0E-36; break;
      case "C3": result = val * 1.0E-45; break;
      // Inductance terms scale by 1e-12, 1e-24, 1e-33 and 1e-42 for L0 to L3. For example, L1 = 2
      // gives 2e-24.
      case "L0": result = val * 1.0E-12; break;
      case "L1": result = val * 1.0E-24; break;
      case "L2": result = val * 1.0E-33; break;
      case "L3": result = val * 1.0E-42; break;
      // Offset and distance both scale by 1e-3, so 30 gives 0.03.
      case "OFFS":
      case "OFFSET":
        result = val * 1.0E-3;
        break;
      // Cutoff frequency scales up by 1e9, so 6.5 gives 6.5e9.
      case "FCUT":
      case "FCUTOFF":
        result = val * 1.0E9;
        break;
      case "DIST":
      case "DISTANCE":
        result = val * 1.0E-3;
        break;
      default: result = val; break;
      }

      return result;
    }

  }
}
