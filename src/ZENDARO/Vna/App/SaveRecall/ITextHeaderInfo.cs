/*
 * Text header settings: a format string, a tab separator held as a string rather than a char, and
 * the application type.
 */
using ZENDARO.Core.View;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.Vna.App.SaveRecall
{
    public interface ITextHeaderInfo
    {
        string Format { get; set; }
        string TabChar { get; set; }
        CoreGuiEnum.ApplicationEnum ApplicationType { get; set; }
    }
}
