/*
 * Hosts the six-tool bottom toolbar that its designer initialization builds.
 */
using System.Windows.Forms;

namespace ZENDARO.VnaGui
{
    public partial class BottomToolBarControl : UserControl
    {
        public BottomToolBarControl()
        {
            InitializeComponent();
        }
    }
}
