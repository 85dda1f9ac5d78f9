/*
 * Selects a graph type on a lazy object creator and hands the creator's current graph object to
 * two post-processing controls, one for live data and one for memory data. The type, object and
 * collection getters read straight through to the creator, so they change as soon as it does. The
 * conversions get their graph object from this class only through SetGraphType.
 */
using ZENDARO.Common.Generic;
using ZENDARO.Core.PostProcessings;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.GraphTypeConversions
{
    internal class GraphTypeController : IGraphTypeController
    {
        /// <summary>
        /// Neither argument is checked here, and both controls must also implement
        /// IGraphTypeConversion, or SetGraphType throws when it casts them.
        /// </summary>
        public GraphTypeController(ILazyObjectCreator<GraphTypeEnum, IGraphType> creator, 
                                    IPostProcessingControl graphProcessing,
                                    IPostProcessingControl memoryGraphProcessing)
        {
            Creator = creator;
            GraphProcessing = graphProcessing;
            MemoryGraphProcessing = memoryGraphProcessing;
        }

        private ILazyObjectCreator<GraphTypeEnum, IGraphType> Creator { get; set; }
        private IPostProcessingControl GraphProcessing { get; set; }
        private IPostProcessingControl MemoryGraphProcessing { get; set; }

        public IGraphType CurrentGraphObject
        {
            get
            {
                return Creator.CurrentObject;
            }
        }

        public GraphTypeEnum CurrentGraphType
        {
            get
            {
                return Creator.CurrentType;
            }
        }

        public IObjectCollection<GraphTypeEnum, IGraphType> GraphObjectCollection
        {
            get
            {
                return Creator.ObjectCollection;
            }
        }

        /// <summary>
        /// The current type is set first so CurrentObject reflects it, and then both the live and
        /// the memory conversions receive the same graph object.
        /// </summary>
        public void SetGraphType(GraphTypeEnum graphType)
        {
            // If a cast below fails, the creator keeps the new type while one or both conversions
            // keep their old graph object.
            Creator.CurrentType = graphType;
            ((IGraphTypeConversion)GraphProcessing).GraphObject = Creator.CurrentObject;
            ((IGraphTypeConversion)MemoryGraphProcessing).GraphObject = Creator.CurrentObject;
        }
    }
}
