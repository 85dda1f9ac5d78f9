/*
 * Logs user-entered values for the fields or properties it marks. Each set that changes the value
 * is sent to the message center as a GUI keystroke, and then the value is stored.
 */
using PostSharp.Aspects;
using ZENDARO.Common.MessageCenters;

namespace ZENDARO.Core.CrossCutting
{
    [System.Serializable]
    public sealed class LogUserSetPropertyAttribute : LocationInterceptionAspect
    {
        #region private field

        bool _hidePropertyValue;
        bool HidePropertyValue
        {
            get
            {
                return _hidePropertyValue;
            }

            set
            {
                _hidePropertyValue = value;
            }
        }

        #endregion

        #region override public void OnSetValue(LocationInterceptionArgs args)
        public LogUserSetPropertyAttribute():this(false)
        {
        }

        public LogUserSetPropertyAttribute(bool hidePropertyValue)
        {
            this.HidePropertyValue = hidePropertyValue;
        }

        /// <summary>
        /// Log the keystroke.
        /// </summary>
        /// <param name="args"></param>
        public override void OnSetValue(LocationInterceptionArgs args)
        {
            // Only real changes are logged. A null incoming value is compared here as well, before
            // the store happens.
            if (object.Equals(args.Value, args.GetCurrentValue()) == false)
            { 
                // When hidden, only the location name is logged, which keeps the value out of the
                // log; otherwise a null value is logged as an empty string.
                if (HidePropertyValue)
                    MessageCenter.Instance.LogKeyStroke(SourceEnum.Gui, args.LocationName);
                else
                    MessageCenter.Instance.LogKeyStroke(SourceEnum.Gui, args.LocationName, args.Value == null ? string.Empty : args.Value.ToString());
            }

            // Stores the value on every path, including when it equals the current one and nothing
            // was logged.
            base.OnSetValue(args);

        }

        #endregion
    }
}
