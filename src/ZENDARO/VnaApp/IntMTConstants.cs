/*
 * Defines the VNA application's shared enumerations and constants: action codes, ordered
 * processing stages, IF frequencies, frequency-table selector codes, terminators and common
 * complex values. ActionExeEnum and ActionFlag both number actions, but many names that appear in
 * both carry different values; for example, 8 is ReconfigureDataBuffer in the first and
 * SendSweepConfig in the second. A value moved from one to the other therefore has to be matched
 * by name, not cast by number. ChannelProcessingEnum and TraceProcessingEnum list processing
 * stages, and their numeric values give the order in which those stages are declared to run.
 * Several members and constants are aliases of others, so they share a value and cannot be told
 * apart at run time.
 */
using System;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.CMath;

namespace ZENDARO.VnaApp
{
    /// <summary>
    /// SPAアプリの定数クラス
    /// </summary>
    public class IntMTConstants
    {
        #region Enumration定義

        /// <summary>
        /// 一連の操作で実行されるアクション定義
        /// </summary>
        public enum ActionExeEnum
        {
            /// <summary>スイープデータが取り直し可能の場合、メニューで指定された周波数が AWGに反映される</summary>
            UpdateFreqList = 1,
            /// <summary>スイープホールド信号(0x04)をモジュールへ送信</summary>
            SendHoldSweep = 2,
            /// <summary>スイープ停止信号(0x09)をモジュールへ送信</summary>
            SendStopSweep = 3,
            /// <summary>VNAファンクションのデータバッファをクリア</summary>
            ClearDataBuffer = 4,
            /// <summary>ファンクションの現在のポイント数はリセットされます。モジュールへの設定値を毎回変更する必要なのはデータのトリガー制御が難しい</summary>
            ResetChannelSync = 5,
            /// <summary>スイープポイント数より大きいチャンネルのデータ配列メモリを開放及び再確保 </summary>
            ReconfigureDataBuffer = 8,
            /// <summary>時間軸の更新、時間ドメイン機能の場合、データバッファバリューの更新の前に行う</summary>
            UpdateTimeList = 9,
            /// <summary>測定停止信号(0x0A)をモジュールへ送信</summary>
            SendStopFunction = 16,
            /// <summary>測定開始信号(0x08)をモジュールへ送信</summary>
            SendStartFunction = 17,
            /// <summary>スイープスタート信号(0x06)をモジュールへ送信</summary>
            SendStartSweep = 18,
            /// <summary>スイープ再開信号(0x07)をモジュールへ送信</summary>
            SendUnHoldSweep = 19,
            /// <summary>上記の２つの２０の操作の場合、新たに周波数をセットし、デフォルト測定条件とパラメータで測定するとき</summary>
            RegeneratePCFromZero = 20,
            /// <summary>起動時特別内部工場校正はモジュールのファンクションを(0x17)モジュールへ送信</summary>
            SendSweepConfig = 21,
            /// <summary>起動時特別内部工場校正はモジュールのファンクションを(0x16)モジュールへ送信</summary>
            StartFactoryIFCal = 22,
            /// <summary>起動時特別内部工場校正はモジュールのファンクションを(0x18)モジュールへ送信</summary>
            StartPowerLevelCal = 23,
            /// <summary>スイープの場合、メニューで指定された周波数は AWGに反映されます。ナラホールドスイープの場合</summary>
            UpdateFreqIndex = 29,
            /// <summary>セルフテスト1開始命令(EXT_COM_START_TEST1 0x21)をモジュールへ送る</summary>
            StartSelfTest = 33,
            /// <summary>セルフテスト0開始命令(EXT_COM_START_TEST2 0x22)をモジュールへ送る</summary>
            StartPowerOnSelfTest = 34,
            /// <summary>拡張セルフテスト開始命令(EXT_COM_START_TEST1 0x25)をモジュールへ送る</summary>
            StartExtendedSelfTest = 35,
            /// <summary>外部リファレンスを選択しない時、モジュール内部では 周波数リファレンスが動かないので、外部リファレンス DAC にセット</summary>
            SendFreqRefDAC = 36,
            /// <summary>時間ドメイン、スプリットレンジ				周波数オフセットだけを変更、及びノイズレベルモードの場合、基本のＤＡＣ値と差分、</summary>
            SendNonFreqConfig = 37,
            /// <summary>CDMAの場合、周波数リストを変更した時、モジュールで処理の内容</summary>
            SendTimeDomainConfig = 38,
            /// <summary>周波数表、ソース位相調整フエの場合、周囲環境の変化で調整する調整方法立 初期化するとともに、周波数表、ソース設定、及びソース位相調整を行う		外部チェックボタンのデフォルト設定</summary>
            InitializeCal = 39,
            /// <summary>校正を行う（OSKT，1ポートＳ２２のみ現在対応）</summary>
            PerformCal = 40,
            /// <summary>BWと平均モードと平均ファトールを変更しモジュールへ送信</summary>
            ChanMeasConfig = 44,
            /// <summary>２重校正結果計算終了通知を各ウインドウに送信（送信する前に ATN リストは更に更新される）なので sendActionExe(41)が２重呼びだし</summary>
            AppFreqChange = 41,
            /// <summary>周波数表は変更する時、周囲環境の変化で調整するのの方法、</summary>
            PerformInterpCal = 42,
            /// <summary>Ｓ２２のみ有効</summary>
            RecallBaseCal = 43,
            /// <summary>
            /// This and the following members have no doc comments. Their values run on from
            /// ChanMeasConfig at 44 (45 to 51), even though AppFreqChange, declared just above, is
            /// 41. In ActionFlag the same names sit two higher, from 47 to 53.
            /// </summary>
            RefreshTraceProcessingList = 45,
            /// <summary>
            /// Value 46 here; the member with the same name in ActionFlag is 48.
            /// </summary>
            UpdateSweepAveraging = 46,
            /// <summary>
            /// Value 47 here and 49 in ActionFlag, so an integer cast between the two enums would
            /// land on a different member.
            /// </summary>
            ZeroSensor = 47,
            /// <summary>
            /// Value 48 here and 50 in ActionFlag.
            /// </summary>
            UpdateResponses = 48,
            /// <summary>
            /// Value 49 here and 51 in ActionFlag.
            /// </summary>
            CalculateRotation = 49,
            /// <summary>
            /// Value 50 here and 52 in ActionFlag, where RotateClear also shares its value with
            /// LastComplexAction.
            /// </summary>
            RotateClear = 50,
            /// <summary>
            /// The highest value in this enum, 51. ActionFlag's None is 53, so the "no action"
            /// marker differs between the two enums as well.
            /// </summary>
            None = 51,
        }

        /// <summary>
        /// sendActionExeメソッドの引数定義
        /// </summary>
        public enum ActionFlag
        {
            /// <summary>スイープデータが取り直し可能の場合、メニューで指定された周波数が AWGに反映される</summary>
            UpdateFreqList = 1,
            /// <summary>スイープホールド信号(0x04)をモジュールへ送信</summary>
            SendHoldSweep = 2,
            /// <summary>スイープ停止信号(0x09)をモジュールへ送信</summary>
            SendStopSweep = 3,
            /// <summary>VNAファンクションのデータバッファをクリア</summary>
            ClearDataBuffer = 4,
            /// <summary>ファンクションの現在のポイント数はリセットされます。モジュールへの設定値を毎回変更する必要なのはデータのトリガー制御が難しい</summary>
            ResetChannelSync = 5,
            /// <summary>スイープポイント数より大きいチャンネルのデータ配列メモリを開放及び再確保 スイープ停止信号(0x09)をモジュールへ送信</summary>
            SendSweepConfig = 8,
            /// <summary>スイープポイント数より大きいチャンネルのデータ配列メモリを開放及び再確保 </summary>
            ReconfigureDataBuffer = 9,
            /// <summary>時間軸の更新、時間ドメイン機能の場合、データバッファバリューの更新の前に行う</summary>
            UpdateTimeList = 10,
            /// <summary>測定停止信号(0x0A)をモジュールへ送信</summary>
            SendStopFunction = 15,
            /// <summary>測定開始信号(0x08)をモジュールへ送信</summary>
            SendStartFunction = 16,
            /// <summary>スイープポイント数より小さいこと、又は、周波数が変更の場合、（SWEEP_STOP）＆（SWEEP_START）信号をモジュールへ送信</summary>
            SendStopStartSweep = 17,
            /// <summary>スイープ再開信号(0x07)をモジュールへ送信</summary>
            SendRestartSweep = 18,
            /// <summary>スイープスタート信号(0x06)をモジュールへ送信</summary>
            SendStartSweep = 19,
            /// <summary>スイープ再開信号(0x07)をモジュールへ送信</summary>
            SendUnHoldSweep = 20,
            /// <summary>上記の２つの２０の操作の場合、新たに周波数をセットし、デフォルト測定条件とパラメータで測定するとき</summary>
            RegeneratePCFromZero = 21,
            /// <summary>起動時特別内部工場校正はモジュールのファンクションを(0x16)モジュールへ送信</summary>
            StartFactoryIFCal = 26,
            /// <summary>起動時特別内部工場校正はモジュールのファンクションを(0x18)モジュールへ送信</summary>
            StartPowerLevelCal = 27,
            /// <summary>スイープの場合、メニューで指定された周波数は AWGに反映されます。ナラホールドスイープの場合</summary>
            UpdateFreqIndex = 29,
            /// <summary>セルフテスト1開始命令(EXT_COM_START_TEST1 0x21)をモジュールへ送る</summary>
            StartSelfTest = 33,
            /// <summary>セルフテスト0開始命令(EXT_COM_START_TEST2 0x22)をモジュールへ送る</summary>
            StartPowerOnSelfTest = 34,
            /// <summary>拡張セルフテスト開始命令(EXT_COM_START_TEST1 0x25)をモジュールへ送る</summary>
            StartExtendedSelfTest = 35,
            /// <summary>外部リファレンスを選択しない時、モジュール内部では 周波数リファレンスが動かないので、外部リファレンス DAC にセット</summary>
            SendFreqRefDAC = 36,
            /// <summary>時間ドメイン、スプリットレンジ				周波数オフセットだけを変更、及びノイズレベルモードの場合、基本のＤＡＣ値と差分、</summary>
            SendNonFreqConfig = 37,
            /// <summary>CDMAの場合、周波数リストを変更した時、モジュールで処理の内容</summary>
            SendTimeDomainConfig = 38,
            /// <summary>周波数表、ソース位相調整フエの場合、周囲環境の変化で調整する調整方法立 初期化するとともに、周波数表、ソース設定、及びソース位相調整を行う		外部チェックボタンのデフォルト設定</summary>
            InitializeCal = 39,
            /// <summary>校正を行う（OSKT，1ポートＳ２２のみ現在対応）</summary>
            PerformCal = 40,
            /// <summary>２重校正結果計算終了通知を各ウインドウに送信（送信する前に ATN リストは更に更新される）なので sendActionExe(41)が２重呼びだし</summary>
            AppFreqChange = 41,
            /// <summary>周波数表は変更する時、周囲環境の変化で調整するのの方法、</summary>
            PerformInterpCal = 42,
            /// <summary>Ｓ２２のみ有効</summary>
            RecallBaseCal = 43,
            /// <summary>BWと平均モードと平均ファトールを変更しモジュールへ送信</summary>
            SendChanMeasConfig = 44,
            /// <summary>いっかい包絡線スィープ</summary>
            SendSingleSweepAndHold = 45,
            /// <summary>再開信号</summary>
            SendContinueSweep = 46,
            /// <summary>トレースデータは後処理を実行</summary>
            RefreshTraceProcessingList = 47,
            /// <summary>
            /// Values from 47 up to RotateClear at 52 form one unbroken run. New complex-typed
            /// actions belong just before LastComplexAction, and each one pushes this run's upper
            /// end forward.
            /// </summary>
            UpdateSweepAveraging = 48,
            /// <summary>
            /// Value 49.
            /// </summary>
            ZeroSensor = 49,
            /// <summary>
            /// Value 50.
            /// </summary>
            UpdateResponses = 50,
            /// <summary>
            /// Value 51.
            /// </summary>
            CalculateRotation = 51,
            /// <summary>
            /// Shares 52 with LastComplexAction, so a check such as value &lt;= LastComplexAction
            /// includes RotateClear. Enum.ToString on 52 may return either name.
            /// </summary>
            RotateClear = 52,
            // 複素数演算型チェック用定義動作
            // 複素数演算型の無い動作を追加した場合はLastComplexActionのすぐ前に追加する
            LastComplexAction = 52,
            /// <summary>定義なし</summary>
            None = 53,
            /// <summary>
            /// Begins an unbroken run from 54 to 96, above None at 53. Several aliases further down
            /// point back to members in this run.
            /// </summary>
            ChannelInitialized = 54,
            /// <summary>
            /// Value 55, which DISABLE_TRACES and ENABLE_TRACES also use.
            /// </summary>
            RESTART_SWEEP = 55,
            Resume = 56,
            Pause = 57,
            UpdAll = 58,
            /// <summary>
            /// Value 59; the upper-case naming is kept as it stands.
            /// </summary>
            ACTION_PERFORM_CONTROL_MEASUREMENT_AND_ACTIVE_FORMAT = 59,
            CKModeChanged = 60,
            CalCompleted = 61,
            CalInvalidated = 62,
            CalOffRequired = 63,
            CalRecovered = 64,
            CalStarted = 65,
            Commit = 66,
            ConfigureTracePostProcessingList = 67,
            Continue = 68,
            ContinuousSweepSettingChanged = 69,
            /// <summary>
            /// Value 70; the spelling is kept as it stands.
            /// </summary>
            FrequcneyListChanged = 70,
            GroupDelayWGChanged = 71,
            HoldNext = 72,
            InfoCalParamUpdated = 73,
            NeedToDequeueProcessing = 74,
            /// <summary>
            /// Value 75, a separate value from None at 53, so a comparison against one does not
            /// match the other.
            /// </summary>
            NoAction = 75,
            PortExtChanged = 76,
            RFInHold = 77,
            RefreshDot1PortCal = 78,
            RefreshTracePostProcessingList = 79,
            ResetAveragingCount = 80,
            Rotation = 81,
            RotationEnd = 82,
            SaveLockValueInFactoryCal = 83,
            SetStartPowerCal = 84,
            Smoothing = 85,
            StartSweepView = 86,
            StopSweep = 87,
            SweepChanged = 88,
            SweepSettingsChanged = 89,
            TraceDisplayChanged = 90,
            UnHoldNext = 91,
            UpdHardwarePower = 92,
            UpdSweep = 93,
            UpdateHardwareRange = 94,
            UpdateResponseAndAttenuatorDisplay = 95,
            UpdateUI = 96,
            /// <summary>
            /// Value 54, the same as ChannelInitialized; TRACKING_ON, APPLY_SWEEP_CHANGE and
            /// APPLY_PROTOCOL below are 54 too. A switch cannot give these names separate case
            /// labels, because duplicate constant labels do not compile.
            /// </summary>
            MODIFY_CHANNEL = ChannelInitialized,
            TRACKING_ON = ChannelInitialized,
            APPLY_SWEEP_CHANGE = ChannelInitialized,
            APPLY_PROTOCOL = ChannelInitialized,
            /// <summary>
            /// DISABLE_TRACES and ENABLE_TRACES both equal RESTART_SWEEP (55), so code receiving
            /// any of the three sees only 55 and handles them the same way.
            /// </summary>
            DISABLE_TRACES = RESTART_SWEEP,
            ENABLE_TRACES = RESTART_SWEEP,
            /// <summary>
            /// Equal to Resume, 56.
            /// </summary>
            CONTINUE_SWEEP = Resume,
            /// <summary>
            /// Equal to Pause, 57.
            /// </summary>
            HOLD_SWEEP = Pause,
            /// <summary>
            /// Equal to UpdAll, 58; either name can be used interchangeably.
            /// </summary>
            UpdateAll = UpdAll
        };

        /// <summary>
        /// チャンネルバッファデータ処理の処理順番に従って処理種定義
        /// </summary>
        public enum ChannelProcessingEnum
        {
            /// <summary>バッファデータ加工処理系の開始点</summary>
            FirstProcessing = ChannelProcessingEnum.CaptureBeforeChannelProcessing,
            /// <summary>チャンネルデータバッファのキャッチ</summary>
            CaptureBeforeChannelProcessing = 0,
            /// <summary>チャンネルデータの加工</summary>
            ProcessChannelBuffer = 1,
            /// <summary>本体の振幅計算</summary>
            RatioParam = 2,
            /// <summary>現在、S21/S12での周波数／振幅のオフセット校正に使われる</summary>
            RFCal = 3,
            /// <summary>
            /// Value 4, between RFCal (3) and TracePostProcessing (5). Because FirstProcessing is 0
            /// and LastProcessing is 6, a walk from first to last includes this stage. Inserting a
            /// new stage would require renumbering and, if it goes at the end, moving
            /// LastProcessing.
            /// </summary>
            ReferencePlaneExtension = 4,
            /// <summary>トレースデータに関わる後処理</summary>
            TracePostProcessing = 5,
            /// <summary>時間ドメイン機能の場合の特別処理</summary>
            TDTracePostProcessing = 6,
            /// <summary>バッファデータ加工処理系の終了点</summary>
            LastProcessing = ChannelProcessingEnum.TDTracePostProcessing,
        }

        /// <summary>
        /// トレースバッファデータ処理の処理順番に従って処理種定義
        /// </summary>
        public enum TraceProcessingEnum
        {
            /// <summary>トレースデータの後処理</summary>
            TracePostProcessing = 0,
            /// <summary>トレースデータをコピーのみ</summary>
            CaptureBeforeTraceProcessing = 1,
            /// <summary>チャンネルバッファデータの処理Ｄ＜９によるトレースデータは加工する前に最初処理、キャッチデータ</summary>
            ProcessTraceBeforeProcessingBuffer = 2,
            /// <summary>時間ドメインフィルタ処理</summary>
            TimeDomain = 3,
            /// <summary>グループ遅延</summary>
            GroupDelay = 4,
            /// <summary>データの平滑化</summary>
            Smoothing = 5,
            /// <summary>データをキャッチし、Top、Bottom、Difference計算するため</summary>
            CaptureBeforeTraceMath = 6,
            /// <summary>Top、Bottom、Difference数式処理（D＜９の場合のみ行う）</summary>
            TraceMath = 7,
            /// <summary>Data ＞ Memory、Data − Memeory、Data ／ Memory時</summary>
            CaptureAfterTraceMath = 8,
            /// <summary>LINEARからLog Magなどに変換</summary>
            GraphTypeConversion = 9,
            /// <summary>
            /// Value 10, the last and highest stage in this enum. Unlike ChannelProcessingEnum,
            /// this enum has no First or Last alias, so code that loops over the stages must name
            /// this bound itself.
            /// </summary>
            TDTracePostProcessing = 10,
        }

        #endregion

        /// <summary>デフォルトの周波数分解個数</summary>
        public const int DfltNumberOfDivision = 10;
        /// <summary>校正する場合の浮動小数点精度の誤差(0.1Hz)</summary>
        /// <remarks>周波数が0の時に小数点の誤差によって値が反映されないときがあるので、0.1Hzを足して精度誤差を防ぐ。</remarks>
        public const double FudgeFreq = 0.1;
        /// <summary>ターミネーター及びインデックス用の数値</summary>
        public const short INDEXTERMINATOR = -1;
        /// <summary>測定器のＳＮ登録されない時の標準着信文字列</summary>
        public const string DfltSerialString = "123456";
        /// <summary>プロファイル値ではインピーダンスの値を指定する項目が存在しない、ので直接デファインと定義しておく</summary>
        public const double DfltImpedance = 50;
        /// <summary>
        /// SONIC測定器でNB設定の場合は使われたＩＦ周波数
        /// </summary>
        public const float SonicIFFrequency = 200000.0F;
        /// <summary>
        /// KittyHawk測定器でNB設定の場合は使われたＩＦ周波数
        /// </summary>
        public const float KittyHawkIFFrequency = 300000.0F;
        /// <summary>
        /// KittyHawk測定器でNB設定の場合は使われたＩＦ周波数
        /// </summary>
        public const float KittyHawkIFFrequency_rev2 = 400000.0F;
        /// <summary>Ｓ1Ｓ2Ｓ12Ｓ21周波数表選択時</summary>
        public const ushort MeasA1A2B1B2 = 27;
        /// <summary>Ｓ１１周波数表選択時</summary>
        public const ushort MeasA1B1 = MeasS11;
        /// <summary>Ｓ１２周波数表選択時</summary>
        public const ushort MeasA1B2 = MeasS21;
        /// <summary>Ｓ２１周波数表選択時</summary>
        public const ushort MeasA2B1 = MeasS12;
        /// <summary>Ｓ２２周波数表選択時</summary>
        public const ushort MeasA2B2 = MeasS22;
        /// <summary>SWEEP MODEをAllSparamにしたとき,マルチポートモードで使用される周波数セットの種類</summary>
        public const ushort MeasAllSparam = 91;
        /// <summary>SWEEP MODEをAllSparamにしたとき さらにマルチポート設定でも</summary>
        public const ushort MeasAllSparamMultiPort = 27;
        /// <summary>SWEEP MODEをAllSparamにしたとき かつP1コネクタ</summary>
        public const ushort MeasAllSparamP12 = 27;
        /// <summary>Ｓ１１周波数表選択</summary>
        public const ushort MeasS11 = 9;
        /// <summary>Ｓ１２周波数表選択</summary>
        public const ushort MeasS12 = 10;
        /// <summary>Ｓ２１周波数表選択</summary>
        public const ushort MeasS21 = 17;
        /// <summary>Ｓ２２周波数表選択</summary>
        public const ushort MeasS22 = 18;
        /// <summary>測定なしの設定</summary>
        public const ushort NoMeas = 0;
        /// <summary>ソフトウェアバージョン情報</summary>
        public const string SoftwareVersion = "TD1.2.0";
        /// <summary>引数(配列)なし、終了チェック用</summary>
        public const short TERMINATOR = -1;
        /// <summary>バッファに格納する場合は０，ファンクション毎にデータバッファを持つ場合は１</summary>
        public const ChannelEnum TSChannel = ChannelEnum.Ch1;

        /// <summary>ONE</summary>
        public static FloatComplex OneComplex = new FloatComplex(1f, 0f);
        /// <summary>ZERO</summary>
        public static FloatComplex ZeroComplex = new FloatComplex(0f, 0f);
        /// <summary>POINT_ONE</summary>
        public static FloatComplex PointOneComplex = new FloatComplex(0.1, 0d);
    }
}
