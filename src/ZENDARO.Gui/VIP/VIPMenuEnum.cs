/*
 * Static lookup tables and enums for the VIP menus: menu key strings, panel identifiers,
 * measurement type and probe model labels, and display text for test profiles and tip types. The
 * profile and tip type texts join the short name from VIPConstants with a description. They serve
 * as dictionary keys in SetupMenu's selection lists, so each text must be distinct.
 */
namespace ZENDARO.Gui.VIP
{
    #region NameSpaces

    using System.Collections.Generic;
    using ZENDARO.VIP.App;

    #endregion

    public class VIPMenuEnum
    {

        /// <summary>
        /// Indexes 0 to 3 follow MenuKeys; the last two entries have no MenuKeys member.
        /// </summary>
        public static string[] VIPMenuKeysString =
            new[]
                {
                    "Setup",
                    "Measurement",
                    "SaveRecall",
                    "Report",
                    "",
                    "",
                };

        public enum MenuKeys
        {
            Setup = 0,
            Measurement = 1,
            SaveRecall = 2,
            Report = 3,
        }

        /// <summary>
        /// Repeats MenuKeys and adds ProbeModelSelection, whose member name SetupMenu uses as the
        /// active menu key to open the probe model panel.
        /// </summary>
        public enum VIPMenuPanels
        {
            Setup = 0,
            Measurement = 1,
            SaveRecall = 2,
            Report = 3,
            ProbeModelSelection = 4,
        }

        /// <summary>
        /// Array order follows VIPMeasurementType, so a value cast to int indexes its label:
        /// Captured, 1, gives the second entry.
        /// </summary>
        public static string[] VIPMeasurementTypeStrings = new[] { "Live", "Captured" };
        /// <summary>
        /// Order matches the selection indexes SetupMenu gives G0306A (0) and G0306B (1).
        /// </summary>
        public static string[] ProbeModelStrings = new[] { "G0306A", "G0306B"};

        public enum VIPMeasurementType
        {
            Live = 0,
            Captured = 1,
        }

        /// <summary>
        /// The padding spaces inside these texts are part of the displayed strings and of the
        /// dictionary keys built from them.
        /// </summary>
        public static Dictionary<VIPEnum.TestProfile, string> TestProfileNameString =
            new Dictionary<VIPEnum.TestProfile, string>
                {
                    {VIPEnum.TestProfile.MM_PC62pt5, VIPConstants.TestProfileName[VIPEnum.TestProfile.MM_PC62pt5]  + " : Multi-mode fiber, Core diameter 62.5 μm"},
                    {VIPEnum.TestProfile.MM_PC50,VIPConstants.TestProfileName[VIPEnum.TestProfile.MM_PC50]  + " : Multi-mode fiber, Core diameter 50 μm"},
                    {VIPEnum.TestProfile.SM_APC,VIPConstants.TestProfileName[VIPEnum.TestProfile.SM_APC]  + " :       Single-mode fiber, Angled Physical Contact connector"},
                    {VIPEnum.TestProfile.SM_PC_GreaterThan45, VIPConstants.TestProfileName[VIPEnum.TestProfile.SM_PC_GreaterThan45]  +" : Single-mode fiber, Physical Contact connector (Return Loss >45 dB)"},
                    {VIPEnum.TestProfile.SM_PC_GreaterThan25,VIPConstants.TestProfileName[VIPEnum.TestProfile.SM_PC_GreaterThan25]  + " : Single-mode fiber, Physical Contact connector (Return Loss >25 dB)"},
                };

        /// <summary>
        /// Any tip type that ViewSetup.AvailableTipTypes can return must appear here, or
        /// SetupMenu.UpdateTipTypeList throws. FC_PC_F60 and SC_PC_F60 show the short name alone,
        /// without a description.
        /// </summary>
        public static Dictionary<VIPEnum.TipType, string> TipTypeNameString =
            new Dictionary<VIPEnum.TipType, string>
                {
                    {VIPEnum.TipType.FC_PC_F,                VIPConstants.TipTypeName[VIPEnum.TipType.FC_PC_F] + " :       FC Physical Contact Female"},
                    {VIPEnum.TipType.LC_PC_F,                VIPConstants.TipTypeName[VIPEnum.TipType.LC_PC_F] + " :       LC Physical Contact Female"},
                    {VIPEnum.TipType.OnePtTwoFivePC_M,    VIPConstants.TipTypeName[VIPEnum.TipType.OnePtTwoFivePC_M] + " :      Universal 1.25 mm Physical Contact Male"},
                    {VIPEnum.TipType.SC_APC_F,          VIPConstants.TipTypeName[VIPEnum.TipType.SC_APC_F] + " :    SC Angled Physical Contact Female"},
                    {VIPEnum.TipType.SC_PC_F,                VIPConstants.TipTypeName[VIPEnum.TipType.SC_PC_F] + " :      SC Physical Contact Female"},
                    {VIPEnum.TipType.TwoPtFiveAPC_M,   VIPConstants.TipTypeName[VIPEnum.TipType.TwoPtFiveAPC_M] + " :      Universal 2.5 mm Angled Physical Contact Male "},
                    {VIPEnum.TipType.TwoPtFivePC_M,         VIPConstants.TipTypeName[VIPEnum.TipType.TwoPtFivePC_M]+ " :        Universal 2.5 mm Physical Contact Male"},
                    {VIPEnum.TipType.FC_PC_F60,            VIPConstants.TipTypeName[VIPEnum.TipType.FC_PC_F60]},
                    {VIPEnum.TipType.LC65_PC_F,          VIPConstants.TipTypeName[VIPEnum.TipType.LC65_PC_F]+ " :    65 Degree LC Physical Contact Female (note: requires longer lens) "},
                    {VIPEnum.TipType.SC_PC_F60,               VIPConstants.TipTypeName[VIPEnum.TipType.SC_PC_F60]},
                };
    }
}
