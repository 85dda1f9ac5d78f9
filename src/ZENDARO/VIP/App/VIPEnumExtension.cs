namespace ZENDARO.VIP.App
{
    /// <summary>
    /// VIPEnum の拡張メソッドを提供します。
    /// </summary>
    public static class VIPEnumExtension
    {
        /// <summary>
        /// 静止画かどうかを判定します。
        /// </summary>
        /// <param name="videoStatus">ビデオの状態</param>
        /// <returns>静止画の場合は<c>true</c>、すうでない場合は<c>false</c></returns>
        public static bool IsStillImage(this VIPEnum.VideoStatus videoStatus)
        {
            // 静止画のみ
            return
                videoStatus == VIPEnum.VideoStatus.Captured ||
                videoStatus == VIPEnum.VideoStatus.Analyzed ||
                videoStatus == VIPEnum.VideoStatus.Loaded;
        }
    }
}
