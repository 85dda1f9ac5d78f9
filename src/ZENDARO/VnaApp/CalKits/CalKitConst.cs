/*
 * Holds the connector catalogue behind calibration kits and converts between three spellings of a
 * connector: the ConnectorId member, its member name as a string, and the kit name in CalKitNames.
 * User-defined slots come in four groups of ten, and they appear both in CalKitNames and in the
 * four lists that IsUserDefined checks. CalKitOldNames maps twenty of those slots to an earlier
 * naming that ToCalKitUserId also accepts. ToCalKitUserId resolves an id string, ToCalKitId
 * resolves a kit name plus a fragment of a member name, and ToConnectorSex reads the sex from a
 * member name's underscore suffix. All lookups are linear scans over static tables set up by their
 * initialisers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.CalKits
{
    /// <summary>
    /// The class is static and non-generic, which the language requires for the extension methods
    /// below on ConnectorId and string.
    /// </summary>
    public static class CalKitConst
    {
        /// <summary>
        /// Members take implicit values from 0 in declaration order, so inserting one shifts the
        /// number of every later member; anything holding the numeric value rather than the name
        /// would then read a different connector. Male and female members share a base name and
        /// differ by the _M or _F part, which ToConnectorSex and ToCalKitId rely on.
        /// </summary>
        public enum ConnectorId
        {
            KConn_M,
            KConn_F,

            NConn_M,
            NConn_F,

            NConn_M_1,
            NConn_F_1,

            NConn_M_8,
            NConn_F_8,

            NConn_M_18,
            NConn_F_18,

            NConn_M_T8,
            NConn_F_T8,

            NConn_M_T18,
            NConn_F_T18,

            KConn_M_T20,
            KConn_F_T20,

            KConn_M_T40,
            KConn_F_T40,

            SMA_M,
            SMA_F,

            TNC_M,
            TNC_F,

            SevenSixteen_M,
            SevenSixteen_F,

            SevenSixteen_M_767,
            SevenSixteen_F_768,

            FourPointThree_M_10,
            FourPointThree_F_10,

            WG11,//WG11A/R40
            WG12,//WG12
            WG13,//WG13/WR159/R58 (4.90 to 7.00 GHz)
            WG14,//WG14/WR137/R70 (5.85 to 8.20 GHz)
            WG15,//WG15/WR112/R84 (7.05 to 10.0 GHz)
            WG16,
            WG17,//WG17/WR75/R120 (10.0 to 15.0 GHz)
            WG18,
            WG20,
            WG22,

            CoaxSolxUserDefined1,
            CoaxSolxUserDefined2,
            CoaxSolxUserDefined3,
            CoaxSolxUserDefined4,
            CoaxSolxUserDefined5,
            CoaxSolxUserDefined6,
            CoaxSolxUserDefined7,
            CoaxSolxUserDefined8,
            CoaxSolxUserDefined9,
            CoaxSolxUserDefined10,

            CoaxSsltUserDefined1,
            CoaxSsltUserDefined2,
            CoaxSsltUserDefined3,
            CoaxSsltUserDefined4,
            CoaxSsltUserDefined5,
            CoaxSsltUserDefined6,
            CoaxSsltUserDefined7,
            CoaxSsltUserDefined8,
            CoaxSsltUserDefined9,
            CoaxSsltUserDefined10,

            WaveguideSolxUserDefined1,
            WaveguideSolxUserDefined2,
            WaveguideSolxUserDefined3,
            WaveguideSolxUserDefined4,
            WaveguideSolxUserDefined5,
            WaveguideSolxUserDefined6,
            WaveguideSolxUserDefined7,
            WaveguideSolxUserDefined8,
            WaveguideSolxUserDefined9,
            WaveguideSolxUserDefined10,

            WaveguideSsltUserDefined1,
            WaveguideSsltUserDefined2,
            WaveguideSsltUserDefined3,
            WaveguideSsltUserDefined4,
            WaveguideSsltUserDefined5,
            WaveguideSsltUserDefined6,
            WaveguideSsltUserDefined7,
            WaveguideSsltUserDefined8,
            WaveguideSsltUserDefined9,
            WaveguideSsltUserDefined10,

            /// <summary>
            /// Has the kit name "--" in CalKitNames and contains no underscore, so ToConnectorSex
            /// gives ConnectorSex.None for it, and ToCalKitUserId("None") returns it.
            /// </summary>
            None,

            // Connectors of other instruments that the SCPI connector replies name (019
            // CommandHelper); no kit of this instrument has them.
            APC_3_5_MALE,
            APC_3_5_FEM,
            APC_7_MALE,
            APC_7_FEM,
            _3_5MM_MALE,
            _3_5MM_FEMALE,
            TUNED_MALE_7_16,
            TUNED_FEM_7_16,
            TUNED_MALE_TWO_2_8MM_MALE,
            TUNED_MALE_TWO_2_8MM_FEM,
            TUNED_MALE_TWO_4_8MM_MALE,
            TUNED_MALE_TWO_4_8MM_FEM,
            N_A_50_N_FEM_NO_CUTOFF_SPEC,
            N_C_24_N_MALE_TO_N_FEM_NO_CUTOFF_SPEC,
            N_C_40_N_FEM_NO_CUTOFF_SPEC,
            N_D_50_N_FEM_NO_CUTOFF_SPEC,
            N_F_40_N_FEM_NO_CUTOFF_SPEC,
            SPEC_85050_U85033_SERIES_3_5MM_FREQ_RANGE,
        };
        /// <summary>
        /// The upper-case members are aliases with the same values as the mixed-case ones (OPEN and
        /// Open are both 0, THRU and Thru both 6). Either spelling therefore parses to the same
        /// value and compares equal, and ToString on such a value may print either name.
        /// </summary>
        public enum ModelType
        {
            Open,
            Short,
            Short1,
            Short2,
            Short3,
            Load,
            Thru,
            OPEN = Open,
            SHORT = Short,
            SHORT1 = Short1,
            SHORT2 = Short2,
            LOAD = Load,
            THRU = Thru
        }

        /// <summary>
        /// Maps the ten coax SOLx slots and the ten waveguide SSLT slots to older id strings, which
        /// ToCalKitUserId tries before member names. The old SSLT names belong to the waveguide
        /// group, so "SsltUserDefined7" becomes WaveguideSsltUserDefined7, not
        /// CoaxSsltUserDefined7. Values have to stay distinct, because only the first match is
        /// used.
        /// </summary>
        public static Dictionary<ConnectorId, string> CalKitOldNames = new Dictionary<ConnectorId, string>(20)
        {
            { ConnectorId.CoaxSolxUserDefined1, "SolxUserDefined1"},
            { ConnectorId.CoaxSolxUserDefined2, "SolxUserDefined2"},
            { ConnectorId.CoaxSolxUserDefined3, "SolxUserDefined3"},
            { ConnectorId.CoaxSolxUserDefined4, "SolxUserDefined4"},
            { ConnectorId.CoaxSolxUserDefined5, "SolxUserDefined5"},
            { ConnectorId.CoaxSolxUserDefined6, "SolxUserDefined6"},
            { ConnectorId.CoaxSolxUserDefined7, "SolxUserDefined7"},
            { ConnectorId.CoaxSolxUserDefined8, "SolxUserDefined8"},
            { ConnectorId.CoaxSolxUserDefined9, "SolxUserDefined9"},
            { ConnectorId.CoaxSolxUserDefined10, "SolxUserDefined10"},
            { ConnectorId.WaveguideSsltUserDefined1, "SsltUserDefined1"},
            { ConnectorId.WaveguideSsltUserDefined2, "SsltUserDefined2"},
            { ConnectorId.WaveguideSsltUserDefined3, "SsltUserDefined3"},
            { ConnectorId.WaveguideSsltUserDefined4, "SsltUserDefined4"},
            { ConnectorId.WaveguideSsltUserDefined5, "SsltUserDefined5"},
            { ConnectorId.WaveguideSsltUserDefined6, "SsltUserDefined6"},
            { ConnectorId.WaveguideSsltUserDefined7, "SsltUserDefined7"},
            { ConnectorId.WaveguideSsltUserDefined8, "SsltUserDefined8"},
            { ConnectorId.WaveguideSsltUserDefined9, "SsltUserDefined9"},
            { ConnectorId.WaveguideSsltUserDefined10, "SsltUserDefined10"},
        };

        /// <summary>
        /// Kit name per connector. Names are not unique: every slot in a user-defined group shares
        /// one name such as "SOLx-Coax", so ToCalKitId needs its second argument to pick a slot.
        /// The connectors listed after None have no entry, so neither lookup method can return
        /// them. The constructor argument is only an initial capacity.
        /// </summary>
        public static Dictionary<ConnectorId, string> CalKitNames = new Dictionary<ConnectorId, string>(77)
        {
            { ConnectorId.KConn_M, "OSLK50"},
            { ConnectorId.NConn_M, "OSLN50"},
            { ConnectorId.NConn_M_1, "OSLN50-1"},
            { ConnectorId.NConn_M_8, "OSLN50A-8"},
            { ConnectorId.NConn_M_18, "OSLN50A-18"},
            { ConnectorId.NConn_M_T8, "TOSLN50A-8"},
            { ConnectorId.NConn_M_T18, "TOSLN50A-18"},
            { ConnectorId.KConn_M_T20, "TOSLK50A-20"},
            { ConnectorId.KConn_M_T40, "TOSLK50A-40"},
            { ConnectorId.SMA_M, "3650(M)"},
            { ConnectorId.TNC_M, "1091-5x & 1015-55"},
            { ConnectorId.SevenSixteen_M, "2000-1618-R" },
            { ConnectorId.SevenSixteen_M_767, "2000-767"},
            { ConnectorId.FourPointThree_M_10, "2000-1915-R"},

            { ConnectorId.KConn_F, "OSLKF50"},
            { ConnectorId.NConn_F, "OSLNF50"},
            { ConnectorId.NConn_F_1, "OSLNF50-1"},
            { ConnectorId.NConn_F_8, "OSLNF50A-8"},
            { ConnectorId.NConn_F_18, "OSLNF50A-18"},
            { ConnectorId.NConn_F_T8, "TOSLNF50A-8"},
            { ConnectorId.NConn_F_T18, "TOSLNF50A-18"},
            { ConnectorId.KConn_F_T20, "TOSLKF50A-20"},
            { ConnectorId.KConn_F_T40, "TOSLKF50A-40"},
            { ConnectorId.SMA_F, "3650(F)"},
            { ConnectorId.TNC_F, "1091-5x & 1015-54"},
            { ConnectorId.SevenSixteen_F, "2000-1619-R" },
            { ConnectorId.SevenSixteen_F_768, "2000-768" },
            { ConnectorId.FourPointThree_F_10, "2000-1914-R"},

            { ConnectorId.CoaxSolxUserDefined1, "SOLx-Coax"},
            { ConnectorId.CoaxSolxUserDefined2, "SOLx-Coax"},
            { ConnectorId.CoaxSolxUserDefined3, "SOLx-Coax"},
            { ConnectorId.CoaxSolxUserDefined4, "SOLx-Coax"},
            { ConnectorId.CoaxSolxUserDefined5, "SOLx-Coax"},
            { ConnectorId.CoaxSolxUserDefined6, "SOLx-Coax"},
            { ConnectorId.CoaxSolxUserDefined7, "SOLx-Coax"},
            { ConnectorId.CoaxSolxUserDefined8, "SOLx-Coax"},
            { ConnectorId.CoaxSolxUserDefined9, "SOLx-Coax"},
            { ConnectorId.CoaxSolxUserDefined10, "SOLx-Coax"},
            { ConnectorId.CoaxSsltUserDefined1, "SSLx-Coax"},
            { ConnectorId.CoaxSsltUserDefined2, "SSLx-Coax"},
            { ConnectorId.CoaxSsltUserDefined3, "SSLx-Coax"},
            { ConnectorId.CoaxSsltUserDefined4, "SSLx-Coax"},
            { ConnectorId.CoaxSsltUserDefined5, "SSLx-Coax"},
            { ConnectorId.CoaxSsltUserDefined6, "SSLx-Coax"},
            { ConnectorId.CoaxSsltUserDefined7, "SSLx-Coax"},
            { ConnectorId.CoaxSsltUserDefined8, "SSLx-Coax"},
            { ConnectorId.CoaxSsltUserDefined9, "SSLx-Coax"},
            { ConnectorId.CoaxSsltUserDefined10, "SSLx-Coax"},

            { ConnectorId.WG11, "WG11A/WR229/R40 (3.30 to 4.90 GHz)"},
            { ConnectorId.WG12, "WG12/WR187/R48 (3.95 to 5.85 GHz)"},
            { ConnectorId.WG13, "WG13/WR159/R58 (4.90 to 7.00 GHz)"},
            { ConnectorId.WG14, "WG14/WR137/R70 (5.85 to 8.20 GHz)"},
            { ConnectorId.WG15, "WG15/WR112/R84 (7.05 to 10.0 GHz)"},
            { ConnectorId.WG16, "WG16/ER90/R100 (8.20 to 12.4 GHz)"},
            { ConnectorId.WG17, "WG17/WR75/R120 (10.0 to 15.0 GHz)"},
            { ConnectorId.WG18, "WG18/WR62/R140 (12.4 to 18.0 GHz)"},
            { ConnectorId.WG20, "WG20/WR42/R220 (18.0 to 26.5 GHz)"},
            { ConnectorId.WG22, "WG22/WR28/R320 (26.5 to 40.0 GHz)"},
            
            { ConnectorId.WaveguideSolxUserDefined1, "SOLx-Waveguide"},
            { ConnectorId.WaveguideSolxUserDefined2, "SOLx-Waveguide"},
            { ConnectorId.WaveguideSolxUserDefined3, "SOLx-Waveguide"},
            { ConnectorId.WaveguideSolxUserDefined4, "SOLx-Waveguide"},
            { ConnectorId.WaveguideSolxUserDefined5, "SOLx-Waveguide"},
            { ConnectorId.WaveguideSolxUserDefined6, "SOLx-Waveguide"},
            { ConnectorId.WaveguideSolxUserDefined7, "SOLx-Waveguide"},
            { ConnectorId.WaveguideSolxUserDefined8, "SOLx-Waveguide"},
            { ConnectorId.WaveguideSolxUserDefined9, "SOLx-Waveguide"},
            { ConnectorId.WaveguideSolxUserDefined10, "SOLx-Waveguide"},
            { ConnectorId.WaveguideSsltUserDefined1, "SSLx-Waveguide"},
            { ConnectorId.WaveguideSsltUserDefined2, "SSLx-Waveguide"},
            { ConnectorId.WaveguideSsltUserDefined3, "SSLx-Waveguide"},
            { ConnectorId.WaveguideSsltUserDefined4, "SSLx-Waveguide"},
            { ConnectorId.WaveguideSsltUserDefined5, "SSLx-Waveguide"},
            { ConnectorId.WaveguideSsltUserDefined6, "SSLx-Waveguide"},
            { ConnectorId.WaveguideSsltUserDefined7, "SSLx-Waveguide"},
            { ConnectorId.WaveguideSsltUserDefined8, "SSLx-Waveguide"},
            { ConnectorId.WaveguideSsltUserDefined9, "SSLx-Waveguide"},
            { ConnectorId.WaveguideSsltUserDefined10, "SSLx-Waveguide"},
            
            { ConnectorId.None, "--"}
        };

        /// <summary>
        /// The four slot lists are what IsUserDefined tests. A new slot counts as user-defined only
        /// if it is added to its list as well as to the enum and CalKitNames.
        /// </summary>
        public static List<ConnectorId> CoaxSolxUserDefineConnectorIds = new List<ConnectorId>(10)
        {
            ConnectorId.CoaxSolxUserDefined1,
            ConnectorId.CoaxSolxUserDefined2,
            ConnectorId.CoaxSolxUserDefined3,
            ConnectorId.CoaxSolxUserDefined4,
            ConnectorId.CoaxSolxUserDefined5,
            ConnectorId.CoaxSolxUserDefined6,
            ConnectorId.CoaxSolxUserDefined7,
            ConnectorId.CoaxSolxUserDefined8,
            ConnectorId.CoaxSolxUserDefined9,
            ConnectorId.CoaxSolxUserDefined10,
        };

        public static List<ConnectorId> CoaxSsltUserDefineConnectorIds = new List<ConnectorId>(10)
        {
            ConnectorId.CoaxSsltUserDefined1,
            ConnectorId.CoaxSsltUserDefined2,
            ConnectorId.CoaxSsltUserDefined3,
            ConnectorId.CoaxSsltUserDefined4,
            ConnectorId.CoaxSsltUserDefined5,
            ConnectorId.CoaxSsltUserDefined6,
            ConnectorId.CoaxSsltUserDefined7,
            ConnectorId.CoaxSsltUserDefined8,
            ConnectorId.CoaxSsltUserDefined9,
            ConnectorId.CoaxSsltUserDefined10,
            
        };

        public static List<ConnectorId> WaveguideSolxUserDefineConnectorIds = new List<ConnectorId>(10)
        {
            ConnectorId.WaveguideSolxUserDefined1,
            ConnectorId.WaveguideSolxUserDefined2,
            ConnectorId.WaveguideSolxUserDefined3,
            ConnectorId.WaveguideSolxUserDefined4,
            ConnectorId.WaveguideSolxUserDefined5,
            ConnectorId.WaveguideSolxUserDefined6,
            ConnectorId.WaveguideSolxUserDefined7,
            ConnectorId.WaveguideSolxUserDefined8,
            ConnectorId.WaveguideSolxUserDefined9,
            ConnectorId.WaveguideSolxUserDefined10
        };

        public static List<ConnectorId> WaveguideSsltUserDefineConnectorIds = new List<ConnectorId>(10)
        {
            ConnectorId.WaveguideSsltUserDefined1,
            ConnectorId.WaveguideSsltUserDefined2,
            ConnectorId.WaveguideSsltUserDefined3,
            ConnectorId.WaveguideSsltUserDefined4,
            ConnectorId.WaveguideSsltUserDefined5,
            ConnectorId.WaveguideSsltUserDefined6,
            ConnectorId.WaveguideSsltUserDefined7,
            ConnectorId.WaveguideSsltUserDefined8,
            ConnectorId.WaveguideSsltUserDefined9,
            ConnectorId.WaveguideSsltUserDefined10
        };

        /// <summary>
        /// Linear search of four ten-item lists. Example: CoaxSsltUserDefined3 is found in the
        /// third list checked and gives true; WG11 and None are in none of them and give false.
        /// </summary>
        public static bool IsUserDefined(this ConnectorId id)
        {
            return CoaxSolxUserDefineConnectorIds.Contains(id) ||
                   WaveguideSsltUserDefineConnectorIds.Contains(id) ||
                   CoaxSsltUserDefineConnectorIds.Contains(id) ||
                   WaveguideSolxUserDefineConnectorIds.Contains(id);
        }

        /// <summary>
        /// Zero defaults for the offset length and the C0–C3 and L0–L3 coefficients. Because they
        /// are const, their values are copied into calling code at compile time, so changing one
        /// needs those callers rebuilt.
        /// </summary>
        public const double OffsetLength = 0.0;
        public const double C0 = 0.0;
        public const double C1 = 0.0;
        public const double C2 = 0.0;
        public const double C3 = 0.0;
        public const double L0 = 0.0;
        public const double L1 = 0.0;
        public const double L2 = 0.0;
        public const double L3 = 0.0;


        /// <summary>
        /// Resolves an id string, and null or empty input goes straight to the ArgumentException.
        /// An old name is tried first; otherwise the string must equal a CalKitNames key's member
        /// name exactly, case included. Keys outside the user groups resolve too: "KConn_M" gives
        /// KConn_M and "None" gives None, while "kconn_m" or "APC_7_MALE" throws.
        /// </summary>
        public static ConnectorId ToCalKitUserId(this string id)
        {
            if (!string.IsNullOrEmpty(id))
            {
                // The loop returns the first entry whose value equals id. Example:
                // "SolxUserDefined3" returns CoaxSolxUserDefined3.
                if (CalKitOldNames.ContainsValue(id))
                {
                    foreach (var calKit in CalKitOldNames.Where(calKit => calKit.Value == id))
                    {
                        return calKit.Key;
                    }
                }
                
                // Compares ConnectorId.ToString(), the member name, and not the kit name held in
                // the value.
                foreach (var calKit in CalKitNames.Where(calKit => calKit.Key.ToString() == id))
                {
                    return calKit.Key;
                }
            }
            throw (new ArgumentException("Cal kit not supported"));
        }

        /// <summary>
        /// Takes the keys whose CalKitNames value equals name and returns the first one, in
        /// dictionary enumeration order, whose member name contains typeString as a substring.
        /// Example: ("OSLN50A-8", "_M") gives NConn_M_8 with sex Male. For "SOLx-Coax" with
        /// "CoaxSolxUserDefined1", both slot 1 and slot 10 contain the fragment, and whichever is
        /// enumerated first is returned. An empty typeString matches every candidate.
        /// </summary>
        public static ConnectorId ToCalKitId(this string name, string typeString, out ConnectorSex sex)
        {

            var ckNames = from ckName in CalKitNames
                          where ckName.Value == name
                          select ckName.Key;

            foreach (var id in ckNames.Where(id => id.ToString().Contains(typeString)))
            {
                // Sex is read from typeString, not from the id that was found. "_F" is tested
                // before "_M", so a fragment such as "T8" yields ConnectorSex.None even though the
                // id found for "TOSLN50A-8" is NConn_M_T8.
                sex = typeString.Contains("_F") ? ConnectorSex.Female : typeString.Contains("_M") ? ConnectorSex.Male : ConnectorSex.None;
                return id;
            }
            // Reached when no CalKitNames value equals name, or when no candidate's member name
            // contains typeString; sex is left unassigned because the method exits by exception.
            throw (new ArgumentException("Invalid Name"));
        }

        /// <summary>
        /// Reads sex from the member name: "_F" anywhere gives Female, otherwise "_M" gives Male,
        /// otherwise None. NConn_F_T18 is Female and KConn_M_T40 is Male; WG13 and the user-defined
        /// slots, which have no underscore, are None.
        /// </summary>
        public static ConnectorSex ToConnectorSex(this ConnectorId id)
        {
            // Tested before "_M", so a name holding both reads Female: TUNED_MALE_TWO_2_8MM_FEM
            // returns Female.
            if (id.ToString().Contains("_F")) return ConnectorSex.Female;
            if (id.ToString().Contains("_M")) return ConnectorSex.Male;
            return ConnectorSex.None;
        }
    }
}
