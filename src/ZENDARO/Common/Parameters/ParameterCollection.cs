using System;
using System.Collections.Generic;

namespace ZENDARO.Common.Parameters
{
    /// <summary>
    /// Stores parameters by name and hands them out through typed accessors. A name missing from
    /// the dictionary throws KeyNotFoundException from the indexer, and adding a duplicate name
    /// throws ArgumentException. GetParam returns the stored parameter when its declared type
    /// matches. A string-typed parameter asked for as another type is rebuilt as an enum parameter
    /// by parsing its stored default.
    /// </summary>
    internal class ParameterCollection : IParameterCollection
    {
        private readonly Dictionary<string, IParameter> _parameters;

        internal ParameterCollection()
        {
            _parameters = new Dictionary<string, IParameter>();
        }

        public IParameter<T> GetParam<T>(string name)
        {
            // The test uses the declared ParamType, not the object's runtime type.
            if (_parameters[name].ParamType == typeof(T))
            {
                return (IParameter<T>)_parameters[name];
            }
            else if (_parameters[name].ParamType == typeof(string))
            {
                // Any string-typed parameter requested as a different type goes down the enum
                // path.
                return GetEnum<T>(name);
            }
            else
                throw new Exception("Mismatch Parameter Name and Type");
        }

        public IParameter<double> GetDouble(string name)
        {
            if (_parameters[name].ParamType == typeof(double))
            {
                return (IParameter<double>)_parameters[name];
            }
            else
                throw new Exception("Mismatch Parameter Name and Type");
        }

        public IParameter<float> GetFloat(string name)
        {
            if (_parameters[name].ParamType == typeof(float))
            {
                return (IParameter<float>)_parameters[name];
            }
            else
                throw new Exception("Mismatch Parameter Name and Type");
        }

        public IParameter<int> GetInt(string name)
        {
            if (_parameters[name].ParamType == typeof(int))
            {
                return (IParameter<int>)_parameters[name];
            }
            else
                throw new Exception("Mismatch Parameter Name and Type");
        }

        public IParameter<bool> GetBoolean(string name)
        {
            if (_parameters[name].ParamType == typeof(bool))
            {
                return (IParameter<bool>)_parameters[name];
            }
            else
                throw new Exception("Mismatch Parameter Name and Type");
        }

        /// <summary>
        /// Builds a new object on each call, so changes made to the result do not reach the stored
        /// parameter. The listed flags are copied, the terminator is reset to None, and only
        /// DefaultVal is converted.
        /// </summary>
        public IParameter<T> GetEnum<T>(string name)
        {
            var p = (IParameter<string>)_parameters[name];
            var r = new Parameter<T>
                        {
                            Name = p.Name,
                            ParamType = typeof (T),
                            Terminator = Terminator.TerminatorType.None,
                            NeedSave = p.NeedSave,
                            NotifyHW = p.NotifyHW,
                            CheckMaxMin=p.CheckMaxMin,
                        };
            try
            {
                // Parsing ignores case, so "hz" matches a member named Hz. A failure, whether an
                // unknown name or a T that is not an enum, becomes the same generic mismatch
                // exception.
                r.DefaultVal = (T)Enum.Parse(typeof(T), p.DefaultVal, true);
            }
            catch
            {
                throw new Exception("Mismatch Parameter Name and Type");
            }
            return r;
        }

        /// <summary>
        /// This exposes the live dictionary, so callers can add or remove entries without going
        /// through Add.
        /// </summary>
        public Dictionary<string, IParameter> Parameters
        {
            get { return _parameters; }
        }

        public void Add(string name, IParameter param)
        {
            _parameters.Add(name, param);
        }

        public bool ContainsKey(string name)
        {
            return _parameters.ContainsKey(name);
        }
    }
}
