/*
 * Holds the settings for one text-editing dialog: label, starting text, description, title, the
 * key echoed back on save, button caption and keyboard kind. The constructor presets a "Save"
 * caption, the Standard keyboard and a 120-character limit.
 */
using ZENDARO.Gui.Common.Components.KeyboardControl;

namespace ZENDARO.Gui.Common.Components.TextBoxControl
{
    public class EditorItem
    {
        public EditorItem()
        {
            ButtonName = "Save";
            KeyBoardFunction = KeyBoardFunction.Standard;   // default to Standard keyboard
            MaxLength = 120;
        }

        public string Title { get; set; }

        public string Label { get; set; }

        public string Text { get; set; }

        public string Description { get; set; }

        public int Key { get; set; }

        public string ButtonName { get; set; }

        public int MaxLength { get; set; }

        public KeyBoardFunction KeyBoardFunction { get; set; }
    }
}
