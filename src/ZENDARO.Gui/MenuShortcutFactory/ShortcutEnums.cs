using static ZENDARO.Gui.Common.Menus.Enumerations;

namespace ZENDARO.Gui.MenuShortcutFactory
{
    /// <summary>
    /// ShortcutEnums
    /// </summary>
    public class ShortcutEnums
    {
        /// <summary>
        /// String array to all mode and the blank icon to be included as resx
        /// </summary>
        public static string[] ImageIndexResx =
        {
            "ZENDARO.Gui.Resources.44px-Grey_Blank.png",
            "ZENDARO.Gui.Resources.44px-Grey_CableAntenaAnalyzer-S.png",
            "ZENDARO.Gui.Resources.44px-Grey_CableAntenaAnalyzer-M.png",
            "ZENDARO.Gui.Resources.44px-Grey_CableAntenaAnalyzer-CLASSIC_OVAL-S.png",
            "ZENDARO.Gui.Resources.44px-Grey_CableAntenaAnalyzer-CLASSIC_OVAL-M.png",
            "ZENDARO.Gui.Resources.44px-Grey_Power_Meter-S.png",
            "ZENDARO.Gui.Resources.44px-Grey_Power_Meter-M.png",
            "ZENDARO.Gui.Resources.44px-Grey_High_Accuracy-S.png",
            "ZENDARO.Gui.Resources.44px-Grey_High_Accuracy-M.png",
            "ZENDARO.Gui.Resources.44px-Grey_System-M.png",
            "ZENDARO.Gui.Resources.44px-smallYellow-EasyTest-S.png",
            "ZENDARO.Gui.Resources._44px-GREY-VNA-S.png",
            "ZENDARO.Gui.Resources._44px-GREY-VNA-M.png",
            "ZENDARO.Gui.Resources.44px-Grey_VectorMultimeter-S.png",
            "ZENDARO.Gui.Resources.44px-Grey_VectorMultimeter-M.png",
            "ZENDARO.Gui.Resources.44px-Grey_VIP-S.png",
            "ZENDARO.Gui.Resources.44px-Grey_VIP-M.png",
            " "
        };

        /// <summary>
        /// IconIndexEnum
        /// </summary>
        public enum ImageIndexEnum : int
        {
            /// <summary>
            /// Blank
            /// </summary>
            Blank,

            /// <summary>
            /// Cable Antenna Setup
            /// </summary>
            CAASetup,

            /// <summary>
            /// Cable Antenna Menu
            /// </summary>
            CAAMenu,

            /// <summary>
            /// Cable Antenna Classic Setup
            /// </summary>
            ClassicVNASetup,

            /// <summary>
            /// Cable Antenna Classic Menu
            /// </summary>
            ClassicVNAMenu,

            /// <summary>
            /// Power Meter Setup
            /// </summary>
            PowerMeterSetup,

            /// <summary>
            /// Power Meter Menu
            /// </summary>
            PowerMeterMenu,

            /// <summary>
            /// High Power Meter Setup
            /// </summary>
            HiPMSetup,

            /// <summary>
            /// High Power Meter Menu
            /// </summary>
            HiPMMenu,

            /// <summary>
            /// System
            /// </summary>
            SystemMenu,

            /// <summary>
            /// EasyTest Setup
            /// </summary>
            EasyTestSetup,

            /// <summary>
            /// VNA Setup 
            /// </summary>
            VNASetup,

            /// <summary>
            /// VNA Menu
            /// </summary>
            VNAMenu,

            /// <summary>
            /// VVM Setup
            /// </summary>
            VVMSetup,

            /// <summary>
            /// VVM Menu
            /// </summary>
            VVMMenu,

            /// <summary>
            /// VIP Setup
            /// </summary>
            VIPSetup,

            /// <summary>
            /// VIP Menu
            /// </summary>
            VIPMenu,

            /// <summary>
            /// Maximum
            /// </summary>
            Max
        }

        /// <summary>
        /// List select in manual
        /// </summary>
        public enum ListSelect
        {
            /// <summary>
            /// On the side list
            /// </summary>
            SideList,

            /// <summary>
            /// On the main list
            /// </summary>
            MainList
        }

        /// <summary>
        /// MenuShortcutState
        /// </summary>
        public enum MenuShortcutState
        {
            /// <summary>
            /// Do nothing
            /// </summary>
            None,

            /// <summary>
            /// Add the module
            /// </summary>
            Add,

            /// <summary>
            /// Move
            /// </summary>
            Move,

            /// <summary>
            /// Delete
            /// </summary>
            Delete,

            /// <summary>
            /// Load the original arrangement
            /// </summary>
            Recall,

            /// <summary>
            /// Nothing is yet to be pressed
            /// </summary>
            Pending
        }

        /// <summary>
        /// ShortcutType
        /// </summary>
        public enum ShortcutType
        {
            /// <summary>
            /// None
            /// </summary>
            None,

            /// <summary>
            /// Setup File
            /// </summary>
            Setup,

            /// <summary>
            /// SoftKey
            /// </summary>
            SoftKey,

            /// <summary>
            /// EasyTest File
            /// </summary>
            EasyTest,
        }
    }
}
