using System.Windows;
using System.Windows.Controls;

namespace AuroraOCT.Valdano.Views
{
    /// <summary>
    /// UCValdanoOCTView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UCValdanoOCTView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML; polling and device writes live in
        /// UCValdanoOCTViewModel.
        /// </summary>
        public UCValdanoOCTView()
        {
            InitializeComponent();
            // The host sets the DataContext; its indicators refresh only while the view is visible.
            IsVisibleChanged += (sender, e) => (DataContext as UCValdanoOCTViewModel)?.CMD_VisibleChanged.Execute(e.NewValue);
        }
    }
}
