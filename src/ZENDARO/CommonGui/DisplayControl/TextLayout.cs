/*
 * Lets callers set label text by position in a fixed label list.
 */
using System.Collections.Generic;
using ZENDARO.PwrGui.View;

namespace ZENDARO.CommonGui.DisplayControl
{
    public class TextLayout : ITextLayout
    {

        internal List<ILabel> Labels { get; private set; }  
        public TextLayout(List<ILabel> labels)
        {
            Labels = labels;
        }

        /// <summary>
        /// A null list or an index out of range is ignored instead of throwing.
        /// </summary>
        public void SetLabelText(int index, string text)
        {
            if (Labels == null)
                return;
            if (index < 0)
                return;
            if (index < Labels.Count)
                Labels[index].Text = text;
        }
    }

}
