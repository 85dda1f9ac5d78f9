/*
 * Event data that adds a status, an info category and a message to the single value kept by the
 * one-parameter base class.
 */
namespace ZENDARO.VnaApp.Events
{
    using ZENDARO.Common.Events;

    public class DisplayInfoOneParamEventArgs<T> : OneParamEventArg<T>
    {
        #region Attributes
        private MTEnum.DisplayInfoType infoType = MTEnum.DisplayInfoType.Info;
        private string msg = "";
        /// <summary>
        /// Defaults are Info, an empty message and UNKNOWN_ERR. Both constructors overwrite the
        /// status and the category, while the first constructor leaves the message empty.
        /// </summary>
        private MTEnum.DspStatusType statusType = MTEnum.DspStatusType.UNKNOWN_ERR;
        #endregion

        #region Construction and initialization
        public DisplayInfoOneParamEventArgs(T arg1, MTEnum.DspStatusType statusType, MTEnum.DisplayInfoType infoType) : base(arg1)
        {
            this.statusType = statusType;
            this.infoType = infoType;
        }

        public DisplayInfoOneParamEventArgs(T arg1, MTEnum.DspStatusType statusType, MTEnum.DisplayInfoType infoType, string msg) : base(arg1)
        {
            this.statusType = statusType;
            this.infoType = infoType;
            this.msg = msg;
        }
        #endregion

        #region Properties

        /// <summary>
        /// All three properties have public setters, so any handler can change the status, category
        /// or message seen by handlers that run after it.
        /// </summary>
        public MTEnum.DisplayInfoType DisplayInfoType
        {
            get { return infoType; }
            set { infoType = value; }
        }

        public string Msg
        {
            get { return msg; }
            set { msg = value; }
        }

        public MTEnum.DspStatusType StatusType
        {
            get { return statusType; }
            set { statusType = value; }
        }
        #endregion
    }
}
