namespace ZENDARO.Gui.VIP
{
    #region NameSpaces

    using System.Collections.Generic;
    using ZENDARO.VIP.App;

    #endregion

    /// <summary>
    /// Key strings, enums and display text tables for the VIP menus.
    /// </summary>
    public class VIPMenuEnum
    {

        /// <summary>
        /// Indexed by MenuKeys value, so each position must keep matching its enum member, e.g.
        /// Report = 3 gives "Report".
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
        /// Values 0 to 3 mirror MenuKeys. ProbeModelSelection has no top-level key. SetupMenu
        /// reaches it through ToString(), so renaming a member changes its panel key.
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
        /// Indexed by VIPMeasurementType value: Live is 0, Captured is 1.
        /// </summary>
        public static string[] VIPMeasurementTypeStrings = new[] { "Live", "Captured" };
        public static string[] ProbeModelStrings = new[] { "G0306A", "G0306B"};

        public enum VIPMeasurementType
        {
            Live = 0,
            Captured = 1,
        }

        /// <summary>
        /// Short name from VIPConstants plus a description. SetupMenu uses these strings as
        /// dictionary keys, so they must stay distinct, and every profile it lists needs an entry
        /// here.
        /// </summary>
        public static Dictionary<VIPEnum.TestProfile, string> TestProfileNameString =
            new Dictionary<VIPEnum.TestProfile, string>
                {
                    {VIPEnum.TestProfile.MultiMode_62_5, VIPConstants.TestProfileName[VIPEnum.TestProfile.MultiMode_62_5]  + " : Multi-mode fiber, Core diameter 62.5 μm"},
                    {VIPEnum.TestProfile.MultiMode_50,VIPConstants.TestProfileName[VIPEnum.TestProfile.MultiMode_50]  + " : Multi-mode fiber, Core diameter 50 μm"},
                    {VIPEnum.TestProfile.SingleModeAPC,VIPConstants.TestProfileName[VIPEnum.TestProfile.SingleModeAPC]  + " :       Single-mode fiber, Angled Physical Contact connector"},
                    {VIPEnum.TestProfile.SingleModePC_RL_45, VIPConstants.TestProfileName[VIPEnum.TestProfile.SingleModePC_RL_45]  +" : Single-mode fiber, Physical Contact connector (Return Loss >45 dB)"},
                    {VIPEnum.TestProfile.SingleModePC_RL_25,VIPConstants.TestProfileName[VIPEnum.TestProfile.SingleModePC_RL_25]  + " : Single-mode fiber, Physical Contact connector (Return Loss >25 dB)"},
                };

        /// <summary>
        /// Every tip that ViewSetup.AvailableTipTypes can return needs an entry here, with distinct
        /// text, or the SetupMenu tip list throws while it is rebuilt.
        /// </summary>
        public static Dictionary<VIPEnum.TipType, string> TipTypeNameString =
            new Dictionary<VIPEnum.TipType, string>
                {
                    {VIPEnum.TipType.FcPcFemale,                VIPConstants.TipTypeName[VIPEnum.TipType.FcPcFemale] + " :       FC Physical Contact Female"},
                    {VIPEnum.TipType.LcPcFemale,                VIPConstants.TipTypeName[VIPEnum.TipType.LcPcFemale] + " :       LC Physical Contact Female"},
                    {VIPEnum.TipType.UniversalPcMale_1_25mm,    VIPConstants.TipTypeName[VIPEnum.TipType.UniversalPcMale_1_25mm] + " :      Universal 1.25 mm Physical Contact Male"},
                    {VIPEnum.TipType.ScAngledPcFemale,          VIPConstants.TipTypeName[VIPEnum.TipType.ScAngledPcFemale] + " :    SC Angled Physical Contact Female"},
                    {VIPEnum.TipType.ScPcFemale,                VIPConstants.TipTypeName[VIPEnum.TipType.ScPcFemale] + " :      SC Physical Contact Female"},
                    {VIPEnum.TipType.UniversalAngledPc_2_5mm,   VIPConstants.TipTypeName[VIPEnum.TipType.UniversalAngledPc_2_5mm] + " :      Universal 2.5 mm Angled Physical Contact Male "},
                    {VIPEnum.TipType.UniversalPc_2_5mm,         VIPConstants.TipTypeName[VIPEnum.TipType.UniversalPc_2_5mm]+ " :        Universal 2.5 mm Physical Contact Male"},
                    {VIPEnum.TipType.E2000ApcFemale,            VIPConstants.TipTypeName[VIPEnum.TipType.E2000ApcFemale]},
                    {VIPEnum.TipType.E2000ApcFemaleMM,          VIPConstants.TipTypeName[VIPEnum.TipType.E2000ApcFemaleMM]+ " :    65 Degree LC Physical Contact Female (note: requires longer lens) "},
                    {VIPEnum.TipType.LcApcFemale,               VIPConstants.TipTypeName[VIPEnum.TipType.LcApcFemale]},
                };
    }
}
