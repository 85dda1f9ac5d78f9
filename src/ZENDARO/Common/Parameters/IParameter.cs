/*
 * Describes named parameters. IParameter gives type-independent metadata (type, terminator, and
 * save, hardware-notify and range-check flags). IParameter<T> adds the default, limits and minimum
 * step. IParameterCollection looks parameters up by name through typed getters.
 */
using System;
using ZENDARO.SysService.Profiling;

namespace ZENDARO.Common.Parameters
{
    /// <summary>
    /// Interface defining parameter attributes common to all instantiations
    /// </summary>
    public interface IParameter
    {
        string Name { get; }
        Type ParamType { get;}
        Terminator.TerminatorType Terminator { get;}
        bool NeedSave { get; }
        bool NotifyHW { get; }
        bool CheckMaxMin { get;}
    }

    
    public interface IParameterCollection
    {
        IParameter<T> GetParam<T>(string name);

        IParameter<double> GetDouble(string name);

        IParameter<float> GetFloat(string name);

        IParameter<int> GetInt(string name);

        IParameter<bool> GetBoolean(string name);

        IParameter<T> GetEnum<T>(string name);

        /// <summary>
        /// Lets a caller test whether a name exists before calling one of the getters.
        /// </summary>
        bool ContainsKey(string name);
    }
    
    public interface IParameter<T> : IParameter
    {
        T DefaultVal { get; }
        T Max { get; }
        T Min { get; }
        T MinStep { get; }

    }
}
