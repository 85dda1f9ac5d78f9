namespace ZENDARO.Gui.Common.Forms.Dialogs.MenuPage
{
    using EvreRex.TransparentControls;

    /// <summary>
    /// Full-screen form hosting the mode selector menu page.
    /// </summary>
    public partial class MenuPageForm : TForm
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MenuPageForm"/> class.
        /// </summary>
        public MenuPageForm()
        {
            // The designer part closes the form on Escape and activates the mode selector when the
            // form loads.
            InitializeComponent();
        }
    }
}
