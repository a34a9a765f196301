/*
 * Code-behind for the manual motion panel. It builds the view model, makes it the DataContext,
 * forwards each visibility change to the view model's command and loads the clear button image
 * from a resource.
 */
using Aurora;
using System.Windows.Controls;
using System.Windows.Media;

namespace AuroraOCT.Views
{
    /// <summary>
    /// Interaction logic for UCOCTManualMotion.xaml
    /// </summary>
    public partial class UCOCTManualMotion : UserControl
    {
        private UCOCTManualMotionViewModel UCViewModel;

        public UCOCTManualMotion(IAuroraEnvironment aurora, string deviceId)
        {
            InitializeComponent();
            UCViewModel = new UCOCTManualMotionViewModel(aurora, deviceId);
            DataContext = UCViewModel;
            // The state is polled only while the panel is visible.
            IsVisibleChanged += (sender, e) => UCViewModel.CMD_VisibleChanged.Execute(e.NewValue);
            UpdateImage();
        }

        private void UpdateImage()
        {
            // FindResource throws if the key is not found in the resource lookup chain.
            ImageClear.Source = (ImageSource)(FindResource("Actions_ClearDrawingImage"));
        }
    }
}
