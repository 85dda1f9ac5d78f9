using System.Collections.Generic;
using ZENDARO.VIP.App;

namespace ZENDARO.VIP.App
{
    /// <summary>
    /// VIP用の定数情報キャプセル化するクラス
    /// </summary>
    public class VIPConstants
    {
        /// <summary>
        /// Unkown tip type.
        /// </summary>
        public const int _VIP_TIP_UNKNOWN = 0;
        /// <summary>
        /// 1.25 PC Multimode
        /// </summary>
        public const int _VIP_TIP_FS_PT_U25 = 1;
        /// <summary>
        /// 2.5 PC Multimode
        /// </summary>
        public const int _VIP_TIP_FS_PT_U125 = 2;
        /// <summary>
        /// 2.5 PC SM, FC or Simplex SC
        /// </summary>
        public const int _VIP_TIP_FS_PT_FC = 3;
        /// <summary>
        /// 60deg 2.5 PC FC
        /// </summary>
        public const int _VIP_TIP_FS_PT_ST = 4;
        /// <summary>
        /// 60deg 2.5 PC SC
        /// </summary>
        public const int _VIP_TIP_FS_PT_SC = 5;
        /// <summary>
        /// 2x1.25 ST Multimode
        /// </summary>
        public const int _VIP_TIP_FB_PT_ST_L = 6;
        /// <summary>
        /// 2x2.5 SM PC and SM PC FC
        /// </summary>
        public const int _VIP_TIP_FBET_U25M = 7;
        /// <summary>
        /// 2x2.5 SM APC and SM APC FC
        /// </summary>
        public const int _VIP_TIP_FBET_U25MA = 8;
        /// <summary>
        /// 2x1.25 Multimode
        /// </summary>
        public const int _VIP_TIP_FBET_U12M = 9;
        /// <summary>
        /// 2x2.5 PC FC
        /// </summary>
        public const int _VIP_TIP_FBET_FC = 10;
        /// <summary>
        /// 2x2.5 PC SC
        /// </summary>
        public const int _VIP_TIP_FBET_SC = 11;
        /// <summary>
        /// 2x2.5 PC SC Angled
        /// </summary>
        public const int _VIP_TIP_FBET_SCA = 12;
        /// <summary>
        /// 2x1.25 Multimode
        /// </summary>
        public const int _VIP_TIP_FBET_U12 = 13;
        /// <summary>
        /// 2x1.25 PC ST
        /// </summary>
        public const int _VIP_TIP_FBET_ST = 14;
        /// <summary>
        /// 96 array 2.5 PC Multimode
        /// </summary>
        public const int _VIP_TIP_FBPT_U25M = 15;
        /// <summary>
        /// 96 array 1.25 PC Multimode
        /// </summary>
        public const int _VIP_TIP_FBPT_U12M = 16;
        /// <summary>
        /// 96 array 2.5 APC Multimode
        /// </summary>
        public const int _VIP_TIP_FBPT_U25MA = 17;
        /// <summary>
        /// 96 array 2.5 PC SC
        /// </summary>
        public const int _VIP_TIP_FBPT_SC = 18;
        /// <summary>
        /// 96 array 2.5 PC LC
        /// </summary>
        public const int _VIP_TIP_FBPT_LC = 19;
        /// <summary>
        /// 96 array 2.5 PC FC
        /// </summary>
        public const int _VIP_TIP_FBPT_FC = 20;
        /// <summary>
        /// 96 array 2.5 PC SC APC
        /// </summary>
        public const int _VIP_TIP_FBPT_SC_APC = 21;
        /// <summary>
        /// 1.25 PC Multimode
        /// </summary>
        public const int _VIP_TIP_125PC_M = 22;
        /// <summary>
        /// 2.5 PC Multimode
        /// </summary>
        public const int _VIP_TIP_25PC_M  = 23;
        /// <summary>
        /// 2.5 APC Multimode
        /// </summary>
        public const int _VIP_TIP_25APC_M = 24;
        /// <summary>
        /// 2.5 PC FC
        /// </summary>
        public const int _VIP_TIP_FC_PC_F  = 25;
        /// <summary>
        /// 2.5 PC LC
        /// </summary>
        public const int _VIP_TIP_LC_PC_F  = 26;
        /// <summary>
        /// 2.5 PC Simplex SC
        /// </summary>
        public const int _VIP_TIP_SC_PC_F  = 27;
        /// <summary>
        /// 2.5 APC Simplex SC
        /// </summary>
        public const int _VIP_TIP_SC_APC_F = 28;
        /// <summary>
        /// 60deg 2.5 PC FC
        /// </summary>
        public const int _VIP_TIP_FC_PC_F60  = 29;
        /// <summary>
        /// 65deg 2.5 PC LC
        /// </summary>
        public const int _VIP_TIP_LC_PC_F65  = 30;
        /// <summary>
        /// 60deg 2.5 PC SC
        /// </summary>
        public const int _VIP_TIP_SC_PC_F60  = 31;

        /// <summary>
        /// Unknown probe
        /// </summary>
        public const int _VIP_PROBE_UNKNOWN = 0;
        /// <summary>
        /// P500
        /// </summary>
        public const int _VIP_PROBE_P500    = 1;
        /// <summary>
        /// P500L
        /// </summary>
        public const int _VIP_PROBE_P500L   = 2;
        /// <summary>
        /// P5000
        /// </summary>
        public const int _VIP_PROBE_P5000   = 3;
        /// <summary>
        /// G0306A
        /// </summary>
        public const int _VIP_PROBE_G0306A  = 4;
        /// <summary>
        /// G0306B
        /// </summary>
        public const int _VIP_PROBE_G0306B  = 5;

        /// <summary>
        /// Pass.
        /// </summary>
        public const int _VIP_FAIL_NONE    = 0;
        /// <summary>
        /// Defect.
        /// </summary>
        public const int _VIP_FAIL_DEFECT  = 1;
        /// <summary>
        /// Scratch.
        /// </summary>
        public const int _VIP_FAIL_SCRATCH = 2;


        /// <summary>
        /// TestProfileとファイルパスの対応付けを含んだハッシュテーブル
        /// TestProfile値をキーとし、ファイルパスを値とする。
        /// ファイルパスはDeault.vipp等
        /// </summary>
        public static Dictionary<VIPEnum.TestProfile, string> TestProfilePath = new Dictionary<VIPEnum.TestProfile, string>
        {
            {VIPEnum.TestProfile.MM_PC62pt5         , @"\MM_PC_625.vipp"},
            {VIPEnum.TestProfile.MM_PC50            , @"\MM_PC_500.vipp"},
            {VIPEnum.TestProfile.SM_APC             , @"\SM_APC.vipp"},
            {VIPEnum.TestProfile.SM_PC_GreaterThan45, @"\SM_PC45.vipp"},
            {VIPEnum.TestProfile.SM_PC_GreaterThan25, @"\SM_PC26.vipp"},
        };

        /// <summary>
        /// TipTypeとその単位いっぴくぇるあたりのnmを含んだハッシュテーブル
        /// TipTypeの値をキーとし、単位ピクセルあたりのnmを値とする。
        /// </summary>
        public static Dictionary<VIPEnum.TipType, double> TipDensity = new Dictionary<VIPEnum.TipType,double>
        {
            {VIPEnum.TipType.FC_PC_F      , 0.585480093676815},
            {VIPEnum.TipType.LC_PC_F      , 0.585480093676815},
            {VIPEnum.TipType.OnePtTwoFivePC_M, 0.585480093676815},
            {VIPEnum.TipType.SC_APC_F      , 0.585480093676815},
            {VIPEnum.TipType.SC_PC_F       , 0.585480093676815},
            {VIPEnum.TipType.TwoPtFiveAPC_M, 0.585480093676815},
            {VIPEnum.TipType.TwoPtFivePC_M , 0.585480093676815},
            {VIPEnum.TipType.FC_PC_F60    , 1.0245901639344261 },
            {VIPEnum.TipType.LC65_PC_F     , 1.0245901639344261 },
            {VIPEnum.TipType.SC_PC_F60     , 1.0245901639344261 }
        };

        /// <summary>
        /// ProveModelとプローブ名を含んだハッシュテーブル
        /// ProveModelの値をキーとし、プローブ名を値とする。
        /// </summary>
        public static Dictionary<VIPEnum.ProbeModel, string> ProbeModelName = new Dictionary<VIPEnum.ProbeModel, string>
        {
            {VIPEnum.ProbeModel.G0306A, "G0306A"},
            {VIPEnum.ProbeModel.G0306B, "G0306B"}
        };

        /// <summary>
        /// TestProfile値とテストプロファイル名を含んだハッシュテーブル
        /// TestProfile値をキーとしてTestProfile名を値とする。
        /// </summary>
        public static Dictionary<VIPEnum.TestProfile, string> TestProfileName = new Dictionary<VIPEnum.TestProfile, string>
        {
            {VIPEnum.TestProfile.MM_PC62pt5         , @"MM PC 62.5"},
            {VIPEnum.TestProfile.MM_PC50            , @"MM PC 50.0"},
            {VIPEnum.TestProfile.SM_APC             , @"SM APC"},
            {VIPEnum.TestProfile.SM_PC_GreaterThan45, @"SM PC > 45"},
            {VIPEnum.TestProfile.SM_PC_GreaterThan25, @"SM PC > 25"},
        };

        /// <summary>
        /// TipType値とチップタイプ名を含んだハッシュテーブル
        /// TipType値をキーとしてTipType名を値とする。
        /// </summary>
        public static Dictionary<VIPEnum.TipType, string> TipTypeName = new Dictionary<VIPEnum.TipType, string>
        {
            {VIPEnum.TipType.FC_PC_F         , @"FC_PC_F"},
            {VIPEnum.TipType.LC_PC_F         , @"LC_PC_F"},
            {VIPEnum.TipType.OnePtTwoFivePC_M, @"1.25PC_M"},
            {VIPEnum.TipType.SC_APC_F        , @"SC_APC_F"},
            {VIPEnum.TipType.SC_PC_F         , @"SC_PC_F"},
            {VIPEnum.TipType.TwoPtFiveAPC_M  , @"2.5APC_M"},
            {VIPEnum.TipType.TwoPtFivePC_M   , @"2.5PC_M"},
            {VIPEnum.TipType.FC_PC_F60       , @"60-FC_PC_F"},
            {VIPEnum.TipType.LC65_PC_F       , @"LC65_PC_F"},
            {VIPEnum.TipType.SC_PC_F60       , @"60-SC_PC_F"},
        };
    }
}
