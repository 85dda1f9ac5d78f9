using ZENDARO.Common.Validations;
using ZENDARO.VnaApp;

namespace ZENDARO.Vna.App.LimitLines
{
    /// <summary>
    /// リミットラインのパラメータ用データ保持クラス。
    /// </summary>
    public class LimitLineParams : ILimitLineParams
    {
        /// <summary>
        /// 上側のリミットライン値を取得または設定します。
        /// </summary>
        public float Top { get; set; }

        /// <summary>
        /// 下側のリミットライン値を取得または設定します。
        /// </summary>
        public float Bottom { get; set; }

        /// <summary>
        /// Top 表すY値は、Bottom が表すY値より大きいかを示す値を取得または設定します。
        /// </summary>
        public bool IsTopGreaterThanBottom { get; set; }

        /// <summary>
        /// リミットラインの開始ポイントを取得または設定します。
        /// </summary>
        public double Start { get; set; }

        /// <summary>
        /// リミットラインの終了ポイントを取得または設定します。
        /// </summary>
        public double Stop { get; set; }

        /// <summary>
        /// アクティブリミットタイプを取得または設定します。
        /// </summary>
        public VnaEnum.LimitTestType ActiveLimitType { get; set; }

        /// <summary>
        /// テストタイプを取得または設定します。
        /// </summary>
        public VnaEnum.LimitTestType TestType { get; set; }

        /// <summary>
        /// Vnaアプリケーションのグラフの種類がリミットラインが２つ表示できるタイプかを示す値を取得または設定します。
        /// </summary>
        public bool HasBothLines { get; set; }

        /// <summary>
        /// 値が上下の値の範囲内かどうかを検証するバリデータを取得または設定します。
        /// </summary>
        public IValidator<float> RangeValidator { get; set; }
    }
}
