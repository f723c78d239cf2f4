/*
 * User control showing one right-docked banner picture, laid out by InitializeComponent.
 */
using System.Windows.Forms;

namespace LibWatchdog
{
    public partial class LogoBanner : UserControl
    {

        public LogoBanner()
        {
            InitializeComponent();
        }
    }
}
