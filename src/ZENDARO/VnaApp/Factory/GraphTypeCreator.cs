/*
 * Builds IGraphType objects for graph type values on behalf of a lazy creator base class, starting
 * from the default graph type read from the "GraphType" parameter. Each build wraps the value in a
 * new GraphTypeObject and then adds the delegates that only certain types need.
 */
using ZENDARO.Common.Generic;
using ZENDARO.Common.Parameters;
using ZENDARO.SysServices;
using ZENDARO.VnaApp.GraphTypeConversions;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Factory
{
    internal class GraphTypeCreator : LazyObjectCreator<GraphTypeEnum, IGraphType>
    {
        #region Private Members

        private readonly GraphTypeEnum _defaultType;

        #endregion

        #region Internal Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        internal GraphTypeCreator()
        {
            // Both constructors read the same parameter, so the default and the starting current
            // type both match the configured default.
            _defaultType = ParameterFactory.GetParameters().GetEnum<GraphTypeEnum>("GraphType").DefaultVal;
            _currentType = _defaultType;
        }

        /// <summary>
        /// Overloaded Constructor.
        /// </summary>
        /// <param name="graphs">Graph collection.</param>
        internal GraphTypeCreator(IObjectCollection<GraphTypeEnum, IGraphType> graphs)
            : base(graphs)
        {
            _defaultType = ParameterFactory.GetParameters().GetEnum<GraphTypeEnum>("GraphType").DefaultVal;
            _currentType = _defaultType;
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Builds IGraphType objects.
        /// </summary>
        /// <param name="value">A GraphTypeEnum value.</param>
        /// <returns>An IGraphType object.</returns>
        public override IGraphType BuildObjects(GraphTypeEnum value)
        {
            // The extra delegates have to be assigned after construction, because
            // GraphTypeObject's constructor resets EndOfSweepConversionDelegate and
            // UnwrapPhaseDelegate to null.
            var composite = new GraphTypeObject(value);

            switch (value)
            {
                // Only CableLoss gets an end-of-sweep reduction and only UnwrapPhase gets a
                // phase-unwrap delegate; every other type leaves both null.
                case GraphTypeEnum.CableLoss:
                    {
                        composite.EndOfSweepConversionDelegate = GraphHelper.GetAverageCableLoss;
                    }
                    break;
                case GraphTypeEnum.UnwrapPhase:
                    {
                        composite.UnwrapPhaseDelegate = GraphHelper.UnwrapPhase;
                    }
                    break;
            }

            return composite;
        }

        /// <summary>
        /// Creates the default IGraphType object.
        /// </summary>
        /// <returns>An IGraphType object.</returns>
        public override IGraphType CreateDefaultObject()
        {
            // Resets the current type to the default before building, so asking for the default
            // object also reverts the selection.
            CurrentType = _defaultType;
            return BuildObjects(CurrentType);
        }

        #endregion
    }
}
