/*
 * Keeps one process-wide registry that hands out a CollapsiblePanel for each integer key code. It
 * creates the panel on the first request and returns the same instance afterwards. Each request
 * also records its key code in LastKeyCode.
 */
using System.Collections.Generic;
using ZENDARO.Gui.Common.Menus;

namespace ZENDARO.Gui.GuiMenuFactory
{
    public class CollapsiblePanelFactory 
    {
        private readonly Dictionary <int, CollapsiblePanel> _panelsTable;
        private static CollapsiblePanelFactory _instance;

        public static CollapsiblePanelFactory Instance
        {
            get 
                { return _instance ?? (_instance = new CollapsiblePanelFactory()); }
        }

        private CollapsiblePanelFactory()
        {
            _panelsTable = new Dictionary<int, CollapsiblePanel>();
        }

        public int LastKeyCode { get; set; }

        public CollapsiblePanel GetPanel(int keyCode)
        {
            LastKeyCode = keyCode;
            CollapsiblePanel panel;
            // Calling GetPanel(3) twice returns the same panel; only the first call creates and
            // stores it.
            if (_panelsTable.ContainsKey(keyCode))
            {
                panel = _panelsTable[keyCode];
            }
            else
            {
                panel = new CollapsiblePanel();
                _panelsTable.Add(keyCode, panel);
            }
            return panel;
        }
    }
}
