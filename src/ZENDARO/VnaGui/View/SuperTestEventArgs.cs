/*
 * Carries a list of TestPlan entries from the sender of a SuperTest event to its handlers.
 */
using System;
using ZENDARO.VnaApp;

namespace ZENDARO.VnaGui.View
{
    /// <summary>
    /// SuperTestイベント引数クラス
    /// </summary>
    public class SuperTestEventArgs : EventArgs
    {
        /// <summary>
        /// テスト計画リストを取得する
        /// </summary>
        public System.Collections.Generic.List<TestPlan> TestPlans { get; private set; }

        /// <summary>
        /// テスト計画リストをもとにクラスを初期化する
        /// </summary>
        /// <param name="testPlans">テスト計画リスト</param>
        public SuperTestEventArgs(System.Collections.Generic.List<TestPlan> testPlans)
        {
            // Stores the given list reference without copying or checking it, so null is kept as
            // is, and later changes to the caller's list are visible here.
            this.TestPlans = testPlans;
        }
    }
}
