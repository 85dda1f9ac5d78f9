/*
 * Carries one self-test outcome to event handlers: the hardware module, the test, its pass/fail
 * status, up to four measured values, and the upper and lower limits the test was checked against.
 * One constructor fills a single measured value and the other fills four. The properties have
 * internal setters, so code in the same assembly can still change an instance after it is raised.
 */
using System;
using ZENDARO.Common;

namespace ZENDARO.VnaApp.Events
{
    /// <summary>
    /// Definition of operational self-test event arguments for serving the 
    /// SelfTestComplete event handler delegate. The primary attributes in the
    /// self-test event argument object are hwType (Hardware Type), testName
    /// (the self-test that is performed, and a test value(s).  See VSWRCAV Section 4.7.2
    /// and TL 490A for more detail about which parameters/conditions are being tested.
    /// </summary>
    public class SelfTestEventOldArgs : EventArgs
    {
        private MTEnum.HardwareModuleTypeEnum hwType = MTEnum.HardwareModuleTypeEnum.Src1Mod;
        private MTEnum.SelfTestNameEnum testName = MTEnum.SelfTestNameEnum.Src1Unlevel;
        private MTEnum.CalStatus testResult = MTEnum.CalStatus.CalPass;
        private double maximumValueTestedAgainst;
        private double minimumValueTestedAgainst;
        /// <summary>
        /// TstValue2 to TstValue4 stay 0.0 after the single-value constructor, so readers cannot
        /// tell an unset value from a measured zero.
        /// </summary>
        private double tstValue;
        private double tstValue2;
        private double tstValue3;
        private double tstValue4;

        /// <summary>
        /// Takes the measured value before the limits, and high before low. Both limits are
        /// doubles, so swapping them at a call site still compiles.
        /// </summary>
        public SelfTestEventOldArgs(MTEnum.HardwareModuleTypeEnum hwType, MTEnum.SelfTestNameEnum tstName,
                                    MTEnum.CalStatus tstResult, double tstVal, double high, double low)
        {
            this.HardwareModule = hwType;
            this.TestName = tstName;
            this.TestResult = tstResult;
            this.MaximumValueTestedAgainst = high;
            this.MinimumValueTestedAgainst = low;
            this.TstValue = tstVal;

        }

        /// <summary>
        /// Same order as the shorter constructor, with three extra values between tstVal and the
        /// limits. For example, (…, 1.2, 1.3, 1.4, 1.5, 2.0, 1.0) sets TstValue to 1.2, TstValue4
        /// to 1.5, the maximum to 2.0 and the minimum to 1.0.
        /// </summary>
        public SelfTestEventOldArgs(MTEnum.HardwareModuleTypeEnum hwType, MTEnum.SelfTestNameEnum tstName,
                                    MTEnum.CalStatus tstResult, double tstVal,
                                    double tstVal2, double tstVal3, double tstVal4,
                                    double high, double low)
        {

            this.HardwareModule = hwType;
            this.TestName = tstName;
            this.TestResult = tstResult;
            this.MaximumValueTestedAgainst = high;
            this.MinimumValueTestedAgainst = low;
            this.TstValue = tstVal;
            this.TstValue2 = tstVal2;
            this.TstValue3 = tstVal3;
            this.TstValue4 = tstVal4;
        }

        public MTEnum.HardwareModuleTypeEnum HardwareModule
        {
            get { return this.hwType; }
            internal set { this.hwType = value; }
        }
        /// <summary>
        /// Set from the high argument of either constructor; nothing checks that it is at or above
        /// the minimum.
        /// </summary>
        public double MaximumValueTestedAgainst
        {
            get { return this.maximumValueTestedAgainst; }
            internal set { this.maximumValueTestedAgainst = value; }
        }
        public double MinimumValueTestedAgainst
        {
            get { return this.minimumValueTestedAgainst; }
            internal set { this.minimumValueTestedAgainst = value; }
        }
        public MTEnum.SelfTestNameEnum TestName
        {
            get { return this.testName; }
            internal set { this.testName = value; }
        }
        public MTEnum.CalStatus TestResult
        {
            get { return this.testResult; }
            internal set { this.testResult = value; }
        }
        public double TstValue
        {
            get { return this.tstValue; }
            internal set { this.tstValue = value; }
        }
        public double TstValue2
        {
            get { return this.tstValue2; }
            internal set { this.tstValue2 = value; }
        }
        public double TstValue3
        {
            get { return this.tstValue3; }
            internal set { this.tstValue3 = value; }
        }
        public double TstValue4
        {
            get { return this.tstValue4; }
            internal set { this.tstValue4 = value; }
        }
    }
}
