/*
 * Describes how a trace is plotted: setting GraphType also derives its y-axis unit and group,
 * while the x-axis unit and the conversion delegate are set independently.
 */
using System;
using static ZENDARO.Common.Terminator;
using ZENDARO.VnaApp;
using ZENDARO.VnaApp.CMath;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaGui.View
{
    class GraphObject : IGraphType
    {
        private GraphTypeEnum _graphType;
        public GraphTypeEnum GraphType
        {
            get
            {
                return _graphType;
            }
            set
            {
                _graphType = value;
                // To override these, set them after GraphType; a later GraphType assignment
                // overwrites them again.
                YAxisUnit = _graphType.ToYTerminator();
                GraphTypeGroup = _graphType.ToGraphTypeGroup();
            }
        }
        public GraphTypeGroup GraphTypeGroup { get; set; }   

        public TerminatorType XAxisUnit { get; set; }

        public TerminatorType YAxisUnit { get; set; }
        
        public Func<float, float, double, FloatComplex> FinalDataConversionDelegate { get; set; }
        
    }

}
