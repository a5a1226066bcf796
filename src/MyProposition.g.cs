// What Silverlight's build makes from MyProposition.xaml: InitializeComponent and the named fields.
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;

namespace TreeView_1_worker
{
    public partial class MyProposition
    {
        internal Accordion navigatorAccordion;
        internal TreeView navigateTreeView;
        internal DataGrid navigateDataGrid;
        internal DataForm navigateDataForms;
        internal Chart myChart;
        internal CheckBox showHours;
        internal ListBox setColor;
        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded) return;
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/TreeView_1_worker;component/MyProposition.xaml", System.UriKind.Relative));
            navigatorAccordion = (Accordion)FindName("navigatorAccordion");
            navigateTreeView = (TreeView)FindName("navigateTreeView");
            navigateDataGrid = (DataGrid)FindName("navigateDataGrid");
            navigateDataForms = (DataForm)FindName("navigateDataForms");
            myChart = (Chart)FindName("myChart");
            showHours = (CheckBox)FindName("showHours");
            setColor = (ListBox)FindName("setColor");
        }
    }
}
