using System;

namespace ZENDARO.Common.Parameters
{
    /// <summary>
    /// The class used to describe an instance of a setting 
    /// actual value, min, max, default value, and other
    /// such functionality can be stored here
    /// </summary>
    /// <typeparam name="T">Type of the value of the parameter</typeparam>
    internal class Parameter<T> : IParameter<T>
    {
        #region Variables
        private T _defaultVal;
        private T _max;
        private T _min;
        private T _minStep;
        private string _name;
        private Type _type;
        private ZENDARO.Common.Terminator.TerminatorType _terminator;
        private bool _needSave;
        private bool _notifyHW;
        private bool _checkMaxMin;
        #endregion

        /// <summary>
        /// Default value of the parameter
        /// </summary>
        public T DefaultVal
        {
            get { return _defaultVal; }
            internal set { _defaultVal = value; }
        }
        /// <summary>
        /// Highest value this parameter can have
        /// </summary>
        public T Max
        {
            get { return _max; }
            internal set { _max = value; }
        }
        /// <summary>
        /// Smallest valid value this parameter can have
        /// </summary>
        public T Min
        {
            get { return _min; }
            internal set { _min = value; }
        }
        /// <summary>
        /// Stepsize min step for the parameter
        /// </summary>
        public T MinStep
        {
            get { return _minStep; }
            internal set { _minStep = value; }
        }
        /// <summary>
        /// Name of the parameter
        /// </summary>
        public string Name
        {
            get { return _name; }
            internal set { _name = value; }
        }
        /// <summary>
        /// Type of the parameter
        /// </summary>
        public Type ParamType
        {
            get { return _type; }
            internal set { _type = value; }
        }
        /// <summary>
        /// Record how defaults should be interpreted to show on screen
        /// </summary>
        public ZENDARO.Common.Terminator.TerminatorType Terminator
        {
            get { return _terminator; }
            internal set { _terminator = value; }
        }
        /// <summary>
        /// Record if need save
        /// </summary>
        public bool NeedSave
        {
            get { return _needSave; }
            internal set { _needSave = value; }
        }
        /// <summary>
        /// Record if need notify hw
        /// </summary>
        public bool NotifyHW
        {
            get { return _notifyHW; }
            internal set { _notifyHW = value; }
        }
        /// <summary>
        /// Record if need check max and min
        /// </summary>
        public bool CheckMaxMin
        {
            get { return _checkMaxMin; }
            internal set { _checkMaxMin = value; }
        }
    }
}
