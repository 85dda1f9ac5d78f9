/*
 * Declares the concrete selection binding handlers for the VNA menus, each a
 * SelectionBindingHandler over one value type. Each constructor only supplies the menu's KeyNames
 * and a ButtonToViewLookup for the base class to use. In every lookup the keys are the 0-based
 * menu positions and the values are the numbers on the view side. Where a lookup is not the
 * identity, the menu order differs from the order of the bound values, and some view values may
 * not be reachable from the menu.
 */
using ZENDARO.Common.Events;
using ZENDARO.CommonGui.SharedComponents;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus.MenuItems;
using static ZENDARO.VnaApp.VnaEnum;
using System.Collections.Generic;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Gui.VnaGui.BindingItems
{
    public class VnaActiveTraceBindingHandler : SelectionBindingHandler<TraceEnum>
    {
        public VnaActiveTraceBindingHandler(WindowsFormsSynchronizationContext context, IButton mainButton, IButton selectionButton) : base(context, mainButton, selectionButton)
        {
            KeyNames = ZENDARO.VnaGui.VnaGui.MenuEnum.TraceNumStrings;
            // Identity mapping: menu position n selects trace value n.
            ButtonToViewLookup = new Dictionary<int, int> { { 0, 0 }, {1, 1}, {2, 2}, {3, 3}};
        }
    }

    public class VnaSParamBindingHandler : SelectionBindingHandler<ResponseEnum>
    {
        public VnaSParamBindingHandler(WindowsFormsSynchronizationContext context, IButton mainButton, IButton selectionButton) : base(context, mainButton, selectionButton)
        {
            KeyNames = ZENDARO.VnaGui.VnaGui.MenuEnum.ExpandedSParamStrings;
            // Example: position 0 maps to 1 and position 4 maps to 0. No position maps to 5, 6 or
            // 7, so the view values used are not contiguous.
            ButtonToViewLookup = new Dictionary<int, int> { { 0, 1 }, { 1, 3 }, { 2, 2 }, { 3, 4 }, {4, 0}, 
                {5, 8}, {6, 9}, {7,10}};
        }
    }

    public class VnaDomainTypeBindingHandler : SelectionBindingHandler<SweepDomainEnum>
    {
        public VnaDomainTypeBindingHandler(WindowsFormsSynchronizationContext context, IButton mainButton, IButton selectionButton) : base(context, mainButton, selectionButton)
        {
            KeyNames = ZENDARO.VnaGui.VnaGui.MenuEnum.DomainTypeStrings;
            // Positions map to 0, 3 and 2; no position maps to view value 1.
            ButtonToViewLookup = new Dictionary<int, int> { { 0, 0 }, { 1, 3 }, { 2, 2 }};
        }
    }

    public class VnaNumberOfTracesBindingHandler : SelectionBindingHandler<int>
    {
        public VnaNumberOfTracesBindingHandler(WindowsFormsSynchronizationContext context, IButton mainButton, IButton selectionButton) : base( 
            context, mainButton, selectionButton)
        {
            // The labels are literal digits, and the lookup makes each view value equal its label,
            // so position 0 gives 1 and position 3 gives 4.
            KeyNames = new[]{"1", "2", "3", "4"};
            ButtonToViewLookup = new Dictionary<int, int> { { 0, 1 }, { 1, 2 }, { 2, 3 }, { 3, 4 } };
        }
    }

    public class VnaTraceLayoutBindingHandler : SelectionBindingHandler<ZENDARO.Core.View.CoreGuiEnum.DisplayLayout>
    {
        public VnaTraceLayoutBindingHandler(WindowsFormsSynchronizationContext context, IButton mainButton, IButton selectionButton) : base(
            context, mainButton, selectionButton)
        {
            KeyNames = ZENDARO.VnaGui.VnaGui.MenuEnum.LayoutStrings;
            ButtonToViewLookup = new Dictionary<int, int> { { 0, 0 }, { 1, 1 }, { 2, 2 }, { 3, 3 } };
        }
    }

    public class VnaNumeratorBindingHandler : SelectionBindingHandler<ParamDefEnum>
    {
        public VnaNumeratorBindingHandler(WindowsFormsSynchronizationContext context, IButton mainButton, IButton selectionButton) : base(context, mainButton, selectionButton)
        {
            KeyNames = ZENDARO.VnaGui.VnaGui.MenuEnum.NumeratorStrings;
            // The entries are listed out of key order. Sorted by position they give view values 1,
            // 8, 2 and 16 for positions 0 to 3.
            ButtonToViewLookup = new Dictionary<int, int> { { 0, 1 }, { 2, 2 }, { 1, 8 }, {3, 16} };
        }
    }

    public class VnaDrivingPortBindingHandler : SelectionBindingHandler<PortNumberEnum>
    {
        public VnaDrivingPortBindingHandler(WindowsFormsSynchronizationContext context, IButton mainButton, IButton selectionButton) : base(context, mainButton, selectionButton)
        {
            KeyNames = ZENDARO.VnaGui.VnaGui.MenuEnum.DrivingPortStrings;
            // Two positions, mapped one to one.
            ButtonToViewLookup = new Dictionary<int, int> { { 0, 0 }, { 1, 1 } };
        }
    }
}
