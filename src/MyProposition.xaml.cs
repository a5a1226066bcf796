/*
 * Hosts the main view, binding one employee list to an accordion, tree view, data grid, data form
 * and chart so a change made through any of them appears in all. On load it fills a swatch list
 * and binds the views, while the tree's own load handler wires events and forces its item
 * containers into existence. Context-menu handlers delete an employee or add a session through a
 * child dialog. Color picking is a mode: a rectangle click or radio check stores its source in fe
 * and listens for a swatch until a right click ends it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace TreeView_1_worker
{
    public partial class MyProposition : UserControl
    {
        private readonly ListEmployee _employees = new ListEmployee();
        private bool _isDirty = false;

        ChildWindow twEmployee_ChildWindow;

        /// <summary>
        /// Element that started the current color-picking mode; setColor_SelectionChanged reads the
        /// employee from its Tag.
        /// </summary>
        FrameworkElement fe = null;

        public MyProposition()
        {
            InitializeComponent();
            Loaded += MyProposition_Loaded;

        
            this.navigateTreeView.Loaded += new RoutedEventHandler(navigateTreeView_Loaded);
            this.navigateTreeView.Unloaded += new RoutedEventHandler(navigateTreeView_Unloaded);
        }


        private void MyProposition_Loaded(object sender, RoutedEventArgs e)
        {
            GenerateColorForSetColor();

            this.navigatorAccordion.ItemsSource = _employees;

            this.navigateTreeView.ItemsSource = _employees;

            this.navigateDataGrid.ItemsSource = _employees;

            this.navigateDataForms.ItemsSource = _employees;

            this.myChart.DataContext = _employees;
        }

        private void GenerateColorForSetColor()
        {
            int step = 50;
            // With step 50 each channel takes 0, 50, 100, 150, 200 and 250, giving 6 × 6 × 6 = 216
            // opaque swatches.
            for (int i = 0; i < 255; i += step)
            {
                for (int j = 0; j < 255; j += step)
                {
                    for (int k = 0; k < 255; k += step)
                    {
                        setColor.Items.Add(new Rectangle() { Width = 20, Height = 20, Margin = new Thickness(5), Stroke = new SolidColorBrush(Colors.Black), StrokeThickness = 1, Fill = new SolidColorBrush(Color.FromArgb(255, (byte)i, (byte)j, (byte)k)) });
                    }
                }
            }
        }


        private void navigateTreeView_Unloaded(object sender, RoutedEventArgs e)
        {          
            TreeView tv = sender as TreeView;
            // A new delegate still removes the earlier one because delegates compare by target and
            // method.
            tv.SelectedItemChanged -= new RoutedPropertyChangedEventHandler<object>(v_SelectedItemChanged);
            tv.MouseRightButtonDown -= new MouseButtonEventHandler(navigateTreeView_MouseRightButtonDown);
        }
               
        private void navigateTreeView_Loaded(object sender, RoutedEventArgs e)
        {
            TreeView tv = sender as TreeView;
            tv.Opacity = 0;
            tv.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(v_SelectedItemChanged);
            tv.MouseRightButtonDown += new MouseButtonEventHandler(navigateTreeView_MouseRightButtonDown);

            IEnumerable<object> listItems = tv.Items;
            if (null != listItems)
            {

                // The tree is kept transparent while the template and layout run, so the generator
                // has containers ready; before that ContainerFromItem would return null.
                tv.ApplyTemplate();
                tv.UpdateLayout();

                foreach (object item in listItems)
                {
                    TreeViewItem itemTree = tv.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;

                    itemTree.Selected += new RoutedEventHandler(item_Selected);
                    itemTree.Expanded += new RoutedEventHandler(item_Expanded);

                    if (itemTree.Items.Count > 0)
                    {
                        OnSelected_Expanded(itemTree);
                    }
                }
            }
            tv.Opacity = 1;
        }

        private void navigateTreeView_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the right click handled stops it bubbling to this control's own right-click
            // handlers, which end color picking.
            e.Handled = true;
        }

        /// <summary>
        /// Expands the node only to generate its child containers, then collapses it inside the
        /// loop, so any node with a child ends collapsed; each child gets an empty Selected
        /// handler.
        /// </summary>
        static void OnSelected_Expanded(ItemsControl item)
        {

            item.SetValue(TreeViewItem.IsExpandedProperty, true);
            item.ApplyTemplate();
            item.UpdateLayout();


            foreach (object child in item.Items)
            {

                TreeViewItem childItem = item.ItemContainerGenerator.ContainerFromItem(child) as TreeViewItem;
                childItem.Selected += new RoutedEventHandler((s, e) => { });

                item.SetValue(TreeViewItem.IsExpandedProperty, false);
            }
        }

        void item_Expanded(object sender, RoutedEventArgs e)
        {
        }

        void item_Selected(object sender, RoutedEventArgs e)
        {

        }

        private void v_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
        }

        private void MenuItem_Del(object sender, RoutedEventArgs e)
        {
            _isDirty = true;
            // A context menu item inherits its node's data context; anything but an Employee is
            // ignored, and removal from the shared list updates every bound view.
            Employee contextEmployee = ((FrameworkElement)sender).DataContext as Employee;
            if (null != contextEmployee)
            {
                _employees.Remove(contextEmployee);
            }
        }

        private void MenuItem_AddSubNode(object sender, RoutedEventArgs e)
        {
            Employee contextEmployee = (Employee)((FrameworkElement)sender).DataContext;

            // A fresh dialog per call is bound to a new default session dated now, 9:15 to 17:15,
            // which adds 8 to Summary.
            twEmployee_ChildWindow = new TimeWorkEmployeeChildWindow();

            TimeWork newTimeWork = new TimeWork();
            newTimeWork.DateWork = DateTime.Now;
            newTimeWork.StartWork = DateTime.Parse("9:15");
            newTimeWork.EndWork = DateTime.Parse("17:15");
            // Show does not block, so the result is read in Closed; the session is added only when
            // OK set DialogResult true.
            twEmployee_ChildWindow.Closed += (s, arg) =>
            {
                if ((bool)twEmployee_ChildWindow.DialogResult)
                {
                    contextEmployee.TimeWorks.Add(newTimeWork);
                }
            };
            twEmployee_ChildWindow.DataContext = newTimeWork;
            twEmployee_ChildWindow.Title = contextEmployee.Name;
            twEmployee_ChildWindow.Show();
        }

        private void MenuItem_Add(object sender, RoutedEventArgs e)
        {
            navigateDataForms.Focus();
        }

        private void Rectangle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            fe = sender as FrameworkElement;

            // The rectangle's data context, the employee, is kept in Tag for the swatch handler.
            fe.Tag = fe.DataContext;
            setColor.SelectionChanged += new SelectionChangedEventHandler(setColor_SelectionChanged);

            this.MouseRightButtonDown += new MouseButtonEventHandler(MyPropositionRectangle_MouseRightButtonDown);
        }

        private void MyPropositionRectangle_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A toggle-button source is unchecked, then the subscriptions added when the mode
            // started are removed.
            ToggleButton cur = fe as ToggleButton;

            if (null != cur)
                cur.IsChecked = false;
            setColor.SelectionChanged -= new SelectionChangedEventHandler(setColor_SelectionChanged);

            this.MouseRightButtonDown -= new MouseButtonEventHandler(MyPropositionRectangle_MouseRightButtonDown);
        }

        private void RadioButton_Checked_1(object sender, RoutedEventArgs e)
        {
            // Tag is not set here, so the swatch handler uses whatever the button's Tag already
            // holds.
            fe = sender as FrameworkElement;
            setColor.SelectionChanged += new SelectionChangedEventHandler(setColor_SelectionChanged);
            this.MouseRightButtonDown += new MouseButtonEventHandler(MyProposition_MouseRightButtonDown);
        }

        private void MyProposition_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            ToggleButton cur = fe as ToggleButton;

            if (null != cur)
                cur.IsChecked = false;
            setColor.SelectionChanged -= new SelectionChangedEventHandler(setColor_SelectionChanged);

            this.MouseRightButtonDown -= new MouseButtonEventHandler(MyProposition_MouseRightButtonDown);
        }

        private void setColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first new selection is used; swatches are Rectangles with a SolidColorBrush
            // fill, and setting the employee's Color raises PropertyChanged so bound views
            // recolor.
            Shape select = (Shape)e.AddedItems[0];

            SolidColorBrush sl = select.Fill as SolidColorBrush;
            (fe.Tag as Employee).Color = sl.Color;

            this.Cursor = Cursors.Arrow;
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Chart chart = sender as Chart;
            if (null != chart)
            {
                foreach (DataPointSeries ps in chart.Series)
                {
                    // A null Tag marks a shown series: its data is stashed in Tag and cleared to
                    // hide it, and the next click restores it, so clicks alternate all series
                    // between hidden and shown.
                    if (null == ps.Tag)
                    {
                        ps.Tag = ps.ItemsSource;
                        ps.ItemsSource = null;
                    }
                    else
                    {
                        ps.ItemsSource = ps.Tag as System.Collections.IEnumerable;
                        ps.Tag = null;
                    }
                }
            }
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox chk = sender as CheckBox;

            // Series are matched by comparing title text with the check box's Tag text; the first
            // match is used.
            var matches = from p in myChart.Series.Cast<Series>()
                          where p.Title.ToString() == chk.Tag.ToString()
                          select p;

            Series series = matches.FirstOrDefault();

            if ((bool)chk.IsChecked)
            {
                chk.Opacity = 1;
                series.Opacity = 1;
            }
            else
            {
                // Unchecking dims the box to 0.25 and makes the series transparent while it keeps
                // its data, unlike the chart-click toggle.
                chk.Opacity = 0.25;
                series.Opacity = 0;
            }   
        }

        /// <summary>
        /// Writes into the shared userSetting resource, whose setter raises FontLabel's change so
        /// bound labels update.
        /// </summary>
        private void setFont_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
            (this.Resources["userSetting"] as UserSetting).FontLabel = ((sender as ListBox).SelectedItem as ContentControl).Content;   
        }

        /// <summary>
        /// The item's Content text is parsed with the current culture, so "12" becomes 12.0.
        /// </summary>
        private void setFontSize_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
            (this.Resources["userSetting"] as UserSetting).FontSize = double.Parse(((sender as ListBox).SelectedItem as ContentControl).Content.ToString());
        
        }
    }
}
