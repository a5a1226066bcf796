// What Silverlight's build makes from TimeWorkEmployeeChildWindow.xaml.
namespace TreeView_1_worker
{
    public partial class TimeWorkEmployeeChildWindow
    {
        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded) return;
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/TreeView_1_worker;component/TimeWorkEmployeeChildWindow.xaml", System.UriKind.Relative));
        }
    }
}
