namespace ZENDARO.VnaGui.View
{
    /// <summary>
    /// SuperTestGridViewのテスト計画クラス
    /// </summary>
    public class TestPlan
    {
        /// <summary>
        /// テスト名のプロパティ
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// ファイル名のプロパティ
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// ログ名のプロパティ
        /// </summary>
        public string LogName { get; set; }
    }
}
