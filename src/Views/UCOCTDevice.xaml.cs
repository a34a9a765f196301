using System.Windows.Controls;

namespace AuroraOCT.Views
{
    /// <summary>
    /// Interaction logic for UCOCTDevice.xaml
    /// </summary>
    public partial class UCOCTDevice : UserControl
    {
        /// <summary>
        /// Empty placeholder panel with no data context of its own.
        /// </summary>
        public UCOCTDevice()
        {
            InitializeComponent();
        }
    }
}
