/*
 * Declares three handler interfaces, each holding a dictionary from application to that
 * application's IAppS2PSaveRecall, IAppTextSaveRecall or IAppSettingsSaveRecall implementation.
 */
using System.Collections.Generic;
using ZENDARO.Core.Interfaces.SysServices.SaveRecall;
using ZENDARO.Core.View;

namespace ZENDARO.SysServices.SaveRecall
{
    public interface IAppS2PSaveRecallHandler
    {
        Dictionary<CoreGuiEnum.ApplicationEnum, IAppS2PSaveRecall> 
            AppSaveRecall { get; set; }
    }

    public interface IAppTextSaveRecallHandler
    {
        Dictionary<CoreGuiEnum.ApplicationEnum, IAppTextSaveRecall> AppSaveRecall
        {
            get;
            set;
        }

        /// <summary>
        /// Text type that goes with the text save/recall entries.
        /// </summary>
        SSEnum.TextType TextType { get; set; }
    }

    interface IAppSettingSaveRecallHandlers
    {
        Dictionary<CoreGuiEnum.ApplicationEnum, IAppSettingsSaveRecall>
            AppSaveRecall { get; set; }
    }
}
