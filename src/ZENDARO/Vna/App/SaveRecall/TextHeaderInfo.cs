using static ZENDARO.Core.View.CoreGuiEnum;

namespace ZENDARO.Vna.App.SaveRecall
{
    /// <summary>
    /// テキストデータ保存時のヘッダーデータのための情報を保持するクラスです。
    /// </summary>
    public class TextHeaderInfo : ITextHeaderInfo
    {
        /// <summary>
        /// テキストデータのフォーマットを取得または設定します。
        /// </summary>
        public string Format { get; set; }

        /// <summary>
        /// テキストデータをCSVで保存する際に、Cell間を分割するための文字列を取得または設定します。
        /// </summary>
        public string TabChar { get; set; }

        /// <summary>
        /// テキストデータを保存するアプリケーションの種類を取得または設定します。
        /// </summary>
        public ApplicationEnum ApplicationType { get; set; }
    }
}
