namespace ZENDARO.VIP.App
{
    /// <summary>
    /// VIP用の列挙型を定義するクラス
    /// </summary>
    public class VIPEnum
    {
        
        /// <summary>
        /// 測定タイプ
        /// </summary>
        public enum MeasurementType
        {
            /// <summary>
            /// ライブ映像
            /// </summary>
            Live = 0,

            /// <summary>
            /// キャプチャー済み映像
            /// </summary>
            Captured = 1,

            /// <summary>
            /// インポート映像
            /// </summary>
            Loaded = 2
        }


        /// <summary>
        /// プローブ型名
        /// </summary>
        public enum ProbeModel
        {
            
            /// <summary>
            /// G0306A
            /// </summary>
            G0306A = 4,


            /// <summary>
            /// G0306B
            /// </summary>
            G0306B = 5,

            /// <summary>
            /// a probe with its own tip (BVIPEN5RHD022VF112R); not analyzed here
            /// </summary>
            ENB5L2RHD022VF112B = 6
        }

        /// <summary>
        /// テストプロファイル名
        /// </summary>
        public enum TestProfile
        {
            
            /// <summary>
            /// SM PC > 45
            /// </summary>
            SM_PC_GreaterThan45 = 0,

            /// <summary>
            /// SM APC
            /// </summary>
            SM_APC = 1,

            /// <summary>
            /// SM PC > 25
            /// </summary>
            SM_PC_GreaterThan25 = 2,

            /// <summary>
            /// MM PC (62.5um)  
            /// </summary>
            MM_PC62pt5 = 3,

            /// <summary>
            /// MM PC (50um)  
            /// </summary>
            MM_PC50 = 4
        }

        /// <summary>
        /// チップタイプ名
        /// </summary>
        public enum TipType
        {
            /// <summary>
            /// SC APC F
            /// </summary>
            SC_APC_F = 28,
            
            /// <summary>
            /// SC PC F
            /// </summary>
            SC_PC_F = 27,

            /// <summary>
            /// LC PC F
            /// </summary>
            LC_PC_F = 26,

            /// <summary>
            /// FC PC F
            /// </summary>
            FC_PC_F = 25,

            /// <summary>
            /// 2.5 APC M
            /// </summary>
            TwoPtFiveAPC_M = 24,

            /// <summary>
            /// 2.5 PC M
            /// </summary>
            TwoPtFivePC_M = 23,

            /// <summary>
            /// 1.25 PC M
            /// </summary>
            OnePtTwoFivePC_M = 22,

            /// <summary>
            /// SC PC F(60)
            /// </summary>
            SC_PC_F60 = 31,

            /// <summary>
            /// LC65 PC F
            /// </summary>
            LC65_PC_F = 30,
            
            /// <summary>
            /// FC PC F(60)
            /// </summary>
            FC_PC_F60 = 29,

            /// <summary>
            /// tips offered only with their own probe, or not at all (Setup.GetAvailableTipTypes)
            /// </summary>
            BVIPEN5RHD022VF112R = 32,
            BVIPEN5RHD022VF112R1500mm = 33,
            BVIPCF3B050VF112 = 34
        }

        /// <summary>
        /// ビデオの状態を表す
        /// </summary>
        public enum VideoStatus
        {
            /// <summary>
            /// ビデオがない
            /// </summary>
            NoVideo,

            /// <summary>
            /// ライブビデオが表示されている
            /// </summary>
            Live,

            /// <summary>
            /// キャプチャされている
            /// </summary>
            Captured,

            /// <summary>
            /// 解析済み
            /// </summary>
            Analyzed,

            /// <summary>
            /// ロード済み
            /// </summary>
            Loaded,

            /// <summary>
            /// A frozen video that takes no live/captured switch (the GUI's measurement button).
            /// </summary>
            Freeze
        }

        /// <summary>
        /// ファイルの状態
        /// </summary>
        public enum FileState
        {
            /// <summary>
            /// 保存されていない
            /// </summary>
            NotSaved,

            /// <summary>
            /// 保存済み
            /// </summary>
            Saved,

            /// <summary>
            /// 読み込まれた
            /// </summary>
            Loaded,
            NewImage = NotSaved,
            LoadAndSaveImage = Saved,
            LoadImage = Loaded
        }

        /// <summary>
        /// パス、フェイルのタイプ
        /// </summary>
        public enum PassFail
        {
            /// <summary>
            /// 合格
            /// </summary>
            Pass= 0,
            /// <summary>
            /// 不合格
            /// </summary>
            Fail= 1
        }

        /// <summary>
        /// ゾーン名
        /// </summary>
        public enum ZoneName
        {
            /// <summary>
            /// コア
            /// </summary>
            Core = 0,

            /// <summary>
            /// クラッド
            /// </summary>
            Cladding = 1,

            /// <summary>
            /// アドヘッシブ
            /// </summary>
            Adhesive = 2,

            /// <summary>
            /// 接触
            /// </summary>
            Contact = 3        
        }
    }
}
