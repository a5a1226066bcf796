// What Silverlight's build makes from App.xaml.
namespace TreeView_1_worker
{
    public partial class App
    {
        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded) return;
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/TreeView_1_worker;component/App.xaml", System.UriKind.Relative));
        }
    }
}
