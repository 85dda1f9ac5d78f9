/*
 * Builds a sample panel of collapsible menus filled with toggle, tri-toggle, menu, action and
 * N-selection buttons, and writes their value and state changes to the console. The constructor
 * creates the menus and buttons, fills the menus, and builds a frequency menu for the configured
 * instrument. After InitializeComponent creates the panel, it adds the frequency menu and menu3 to
 * it and collapses the three sample menus. GetFreqMenu gives callers that frequency menu.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.Configurable;
using ZENDARO.Gui.VnaGui.Components.Menus;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;

namespace ZENDARO.VnaGui
{
    /// <summary>
    /// A panel that builds sample collapsible menus and logs their events to the console.
    /// </summary>
    public class TestCollapsible : UserControl
    {
        /// <summary>
        /// The three sample menus are all set to Collapsed at the end of the constructor.
        /// </summary>
        CollapsibleMenu menu1;
        CollapsibleMenu menu2;
        CollapsibleMenu menu3;

        TriToggleButton button1;
        ToggleButton button2;
        MenuButton button3;
        MenuButton button4;
        MenuButton button5;
        MenuButton button6;

        NSelectionButton button7;

        FrequencyMenu freqMenu;

        private IContainer components;
        private CollapsiblePanel collapsiblePanel1;

        /// <summary>
        /// The menus are built before InitializeComponent, but they can only be added after it,
        /// because collapsiblePanel1 does not exist until then.
        /// </summary>
        public TestCollapsible()
        {
            menu1 = new CollapsibleMenu();
            // These headers are looked up by resource key. The others are literal strings.
            menu1.Header = ResourceManager.Instance.GetString("Frequency");
            menu2 = new CollapsibleMenu();
            menu2.Header = ResourceManager.Instance.GetString("StartFreq");
            menu3 = new CollapsibleMenu();
            menu3.Header = "Test3";

            button1 = new TriToggleButton();
            button1.Header = "Sweep Type";
            button1.Name1 = "Sweep";
            button1.Name2 = "Cont";
            button1.Name3 = "Ext";
            // Both button1 and button2 report their new value as an int in OneParamEventArg, and
            // both handlers print it in the same format.
            button1.ValueChangedEvent += button1_ValueChangedEvent;

            button2 = new ToggleButton();
            button2.Header = "Run/Hold";
            button2.Name1 = "Run";
            button2.Name2 = "Hold";
            button2.ValueChangedEvent += button2_ValueChangedEvent;

            button3 = new MenuButton();
            button3.Header = "Parameter Entry";
            // button3 and button4 report a pair of button type and button state. Only button3's
            // handler writes it out.
            button3.StateChangedEvent += button3_StateChangedEvent;

            button4 = new MenuButton();
            button4.Header = "N Submenu";
            button4.Type = ButtonType.NSubmenu;
            button4.StateChangedEvent += button4_StateChangedEvent;

            // The Action type is passed to the constructor here, while button4 sets Type after
            // construction.
            button5 = new MenuButton(ButtonType.Action);
            button5.ImageResx = Enumerations.ActionButtonImageResx;
            button5.Header = "Action";

            button6 = new MenuButton(ButtonType.Action);
            button6.ImageResx = Enumerations.ActionButtonImageResx;
            button6.Header = "Action";

            // These are the item names shown by the N-selection button.
            var n = new[] { "Freq", "Time", "Distance" };

            button7 = new NSelectionButton();
            button7.ImageResx = Enumerations.NSelectionButtonImageResx;
            button7.NItemsName = n;

            menu1.AddControl(button1);
            menu1.AddControl(button2);
            menu1.AddControl(button5);

            menu2.AddControl(button4);
            menu2.AddControl(button6);
            menu2.AddControl(button7);

            menu3.AddControl(button6);
            menu3.AddControl(button3);
            menu3.AddControl(button2);

            // The frequency menu is built for the instrument named in the system configuration.
            freqMenu = new FrequencyMenu(SystemConfigurable.InstrumentName);

            InitializeComponent();

            // Only freqMenu and menu3 are added to the panel, in this order.
            collapsiblePanel1.AddCollapsibleMenu(freqMenu);
            collapsiblePanel1.AddCollapsibleMenu(menu3);
            // freqMenu's state is not set here, so it stays as it was built.
            menu1.MenuState = MenuState.Collapsed;
            menu2.MenuState = MenuState.Collapsed;
            menu3.MenuState = MenuState.Collapsed;
        }

        private void button2_ValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            // e.ToString() prints the event args object itself, and Arg1 holds the new value.
            Console.WriteLine("Got Value changed of {0}, {1}", e.ToString(), e.Arg1);
        }

        /// <summary>
        /// This returns the same instance that was added to the panel.
        /// </summary>
        public FrequencyMenu GetFreqMenu()
        {
            return freqMenu;
        }

        void button4_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {

        }

        void button3_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            // Arg1 is the button type and Arg2 the new state, in the order of the
            // TwoParamEventArgs type arguments.
            Console.WriteLine("Got Frequency state {0}, {1}", e.Arg1, e.Arg2);
        }

        private void button1_ValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            Console.WriteLine("Got Value changed of {0}, {1}", e.ToString(), e.Arg1);
        }

        protected override void Dispose(bool disposing)
        {
            // The designer container is released only on an explicit dispose, while the base class
            // cleanup runs in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The panel's and this control's layout comes from the resource file through
        /// ApplyResources, so size and location are not set in code.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(TestCollapsible));
            collapsiblePanel1 = new CollapsiblePanel();
            ((ISupportInitialize)collapsiblePanel1).BeginInit();
            SuspendLayout();
            // 
            // collapsiblePanel1
            // 
            resources.ApplyResources(collapsiblePanel1, "collapsiblePanel1");
            collapsiblePanel1.BackColor = Color.FromArgb(201, 201, 201);
            collapsiblePanel1.Name = "collapsiblePanel1";
            // 
            // TestCollapsible
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            BackColor = Color.Transparent;
            Controls.Add(collapsiblePanel1);
            Name = "TestCollapsible";
            ((ISupportInitialize)collapsiblePanel1).EndInit();
            ResumeLayout(false);
        }
    }
}
