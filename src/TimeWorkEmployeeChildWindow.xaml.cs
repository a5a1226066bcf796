/*
 * Dialog for editing one session; each button only sets DialogResult, which closes the ChildWindow
 * and lets the caller's Closed handler read the choice.
 */
using System.Windows;
using System.Windows.Controls;

namespace TreeView_1_worker
{
    public partial class TimeWorkEmployeeChildWindow : ChildWindow
    {
        public TimeWorkEmployeeChildWindow()
        {
            InitializeComponent();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {          
            this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
