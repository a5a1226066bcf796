/*
 * Drives the app through the plug-in host and checks that the employee list, shown in four item
 * views, a chart and setting lists, stays in step as entries are removed, added or recoloured.
 * xUnit builds a new instance for each fact, so the constructor starts a fresh App every time. It
 * takes the root page, and the employee collection from the first view, as the objects every
 * assertion compares against. The helpers find the container generated for an employee in a view
 * by index, then search that container's descendants for an element of a given type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using SilverlightHost;
using TreeView_1_worker;
using Xunit;

// Each test starts the app as the example does, then acts through the plug-in's inputs.
public class PageTests
{
    /// <summary>
    /// The order of these names fixes the index v taken by every helper below. Index 1 is the tree
    /// view and index 3 is the data form.
    /// </summary>
    static readonly string[] Views = { "navigatorAccordion", "navigateTreeView", "navigateDataGrid", "navigateDataForms" };
    readonly MyProposition page;
    readonly ListEmployee employees;

    public PageTests()
    {
        Plugin.Start(new App());
        page = (MyProposition)Application.Current.RootVisual;
        // Taking the collection from the view's own ItemsSource lets later tests check for the
        // same instance, not just equal contents.
        employees = (ListEmployee)View(0).ItemsSource;
    }

    ItemsControl View(int v) => (ItemsControl)page.FindName(Views[v]);

    /// <summary>
    /// Walks every element under the container of employee i in view v. First and ElementAt rely on
    /// the order in which Plugin.All returns them.
    /// </summary>
    IEnumerable<FrameworkElement> Node(int v, int i) => Plugin.All((FrameworkElement)View(v).ItemContainerGenerator.ContainerFromItem(employees[i]));

    T First<T>(int v, int i) => Node(v, i).OfType<T>().First();

    /// <summary>
    /// The second TextBlock of a node holds the employee's hour total as text.
    /// </summary>
    string Hours(int v, int i) => Node(v, i).OfType<TextBlock>().ElementAt(1).Text;

    MenuItem Menu(int i, string header) => Node(0, i).OfType<MenuItem>().First(m => (string)m.Header == header);

    /// <summary>
    /// The nth ListBox on the page. The tests use 0 for colour swatches, 1 for font names and 2 for
    /// font sizes.
    /// </summary>
    ListBox List(int n) => Plugin.All(page).OfType<ListBox>().ElementAt(n);

    Chart Chart => (Chart)page.FindName("myChart");

    CheckBox Box => (CheckBox)page.FindName("showHours");

    /// <summary>
    /// Reads the fill colour of swatch n so that tests can compare colours, not brush instances.
    /// </summary>
    Color Swatch(int n) => ((SolidColorBrush)((Shape)List(0).Items[n]).Fill).Color;

    [Fact]
    public void StartShowsTheEmployeesInEveryView()
    {
        Assert.Equal(new[] { "John", "Ron", "Caroline", "Andrew", "Don", "Rene" }, employees.Select(e => e.Name));
        Assert.Equal(216, List(0).Items.Count);
        for (int v = 0; v < 4; v++) Assert.Equal(employees, View(v).Items);
        Assert.Same(employees, ((DataPointSeries)Chart.Series[0]).ItemsSource);
        for (int i = 0; i < 6; i++) Assert.Equal(employees[i].TimeWorks, First<TreeViewItem>(1, i).Items);
    }

    [Fact]
    public void SummaryCountsWholeHoursAndFollowsAddAndRemove()
    {
        var john = employees[0];
        int hours = john.Summary;
        // Each starting entry counts 8 hours. Removing one must therefore show hours - 8 in the
        // tree view.
        Assert.Equal(8 * john.TimeWorks.Count, hours);
        john.TimeWorks.RemoveAt(0);
        Assert.Equal((hours - 8).ToString(), Hours(1, 0));
        // For the total to return to hours, this 7 h 15 min entry has to count as 8.
        john.TimeWorks.Add(new TimeWork { StartWork = DateTime.Parse("9:50"), EndWork = DateTime.Parse("17:05") });
        Assert.Equal(hours.ToString(), Hours(0, 0));
        Assert.Equal(john.TimeWorks, First<TreeViewItem>(1, 0).Items);
    }

    [Fact]
    public void DeleteRemovesTheEmployeeEverywhereAndNothingWithoutOne()
    {
        Plugin.Click(Menu(0, "Delete"));
        Assert.Equal("Ron", employees[0].Name);
        for (int v = 0; v < 4; v++) Assert.Equal(employees, View(v).Items);
        // A Delete item whose DataContext is not an employee must leave the five remaining
        // employees untouched.
        var stray = Menu(0, "Delete");
        stray.DataContext = "no employee";
        Plugin.Click(stray);
        Assert.Equal(5, employees.Count);
    }

    [Fact]
    public void AddWorkAddsWhatTheDialogEditedOnOkAndNothingOnCancel()
    {
        var ron = employees[1];
        int hours = ron.Summary;
        Plugin.Click(Menu(1, "Add work"));
        var dialog = Plugin.Windows.Single();
        var date = Plugin.All(dialog).OfType<DatePicker>().Single();
        var times = Plugin.All(dialog).OfType<TimePicker>().ToArray();
        Assert.Equal("Ron", dialog.Title);
        Assert.Equal(DateTime.Today, date.SelectedDate.Value.Date);
        // The dialog's time pickers start at 09:15 and 17:15.
        Assert.Equal("09:15 17:15", $"{times[0].Value:HH:mm} {times[1].Value:HH:mm}");
        date.SelectedDate = new DateTime(2027, 1, 4);
        times[0].Value = DateTime.Parse("8:30");
        times[1].Value = DateTime.Parse("18:00");
        // The first button acts as OK. The last one, used further down, acts as Cancel.
        Plugin.Click(Plugin.All(dialog).OfType<Button>().First());
        var added = ron.TimeWorks.Last();
        Assert.Equal("2027-01-04 08:30 18:00", $"{added.DateWork:yyyy-MM-dd} {added.StartWork:HH:mm} {added.EndWork:HH:mm}");
        // The 9 h 30 min entry from 8:30 to 18:00 must add 10 hours, just as 7 h 15 min added 8
        // above.
        Assert.Equal((hours + 10).ToString(), Hours(0, 1));
        Plugin.Click(Menu(1, "Add work"));
        Plugin.Click(Plugin.All(Plugin.Windows.Single()).OfType<Button>().Last());
        Assert.Empty(Plugin.Windows);
        // Cancel closes the dialog without adding an entry, so the last entry is still the one
        // added on OK.
        Assert.Same(added, ron.TimeWorks.Last());
    }

    [Fact]
    public void AddFocusesTheDataForm()
    {
        Plugin.Click(Menu(2, "Add"));
        Assert.Same(View(3), FocusManager.GetFocusedElement());
    }

    [Fact]
    public void PickedSwatchColoursTheEmployeeUntilARightClick()
    {
        // A left click on employee 0's rectangle makes it the target of the next swatch choice.
        // The change is checked through the rectangle in view 1.
        Plugin.LeftButtonDown(First<Rectangle>(0, 0));
        Plugin.Select(List(0), 7);
        Assert.Equal(Swatch(7), ((SolidColorBrush)First<Rectangle>(1, 0).Fill).Color);
        var radio = First<RadioButton>(0, 1);
        // Checking the radio button targets employee 1 instead, and choosing a swatch clears the
        // check again.
        Plugin.Check(radio);
        Plugin.Select(List(0), 9);
        Assert.Equal(Swatch(9), employees[1].Color);
        Assert.False(radio.IsChecked);
        // After a right click, swatch 3 recolours neither employee.
        Plugin.RightButtonDown(page);
        Plugin.Select(List(0), 3);
        Assert.Equal((Swatch(7), Swatch(9)), (employees[0].Color, employees[1].Color));
    }

    [Fact]
    public void ChartClickHidesThenRestoresTheData()
    {
        Plugin.LeftButtonDown(Chart);
        Assert.Null(((DataPointSeries)Chart.Series[0]).ItemsSource);
        Plugin.LeftButtonDown(Chart);
        Assert.Same(employees, ((DataPointSeries)Chart.Series[0]).ItemsSource);
    }

    [Fact]
    public void SeriesCheckBoxHidesTheSeriesAndDimsItselfAndItsLabels()
    {
        var labels = Plugin.All(page).OfType<TextBlock>().Where(t => t.Text.StartsWith("Hours ")).ToArray();
        Plugin.Click(Box);
        // Once unchecked, the series vanishes, the box drops to 0.25 and both "Hours " labels drop
        // to 0.5.
        Assert.Equal((0, 0.25, 0.5, 0.5), (Chart.Series[0].Opacity, Box.Opacity, labels[0].Opacity, labels[1].Opacity));
        Plugin.Click(Box);
        // Checking again restores 1 for all but the second label, which ends at 0 rather than its
        // first value.
        Assert.Equal((1, 1, 1, 0), (Chart.Series[0].Opacity, Box.Opacity, labels[0].Opacity, labels[1].Opacity));
    }

    [Fact]
    public void ChosenFontNameReachesTheLabels()
    {
        Plugin.Select(List(1), 1);
        // Font name 1 is stored as "Verdana" in the page's userSetting resource before it reaches
        // the labels.
        Assert.Equal("Verdana", ((UserSetting)page.Resources["userSetting"]).FontLabel);
        Assert.Equal("Verdana", First<TextBlock>(1, 0).FontFamily.Source);
    }

    [Fact]
    public void ChosenFontSizeReachesTheLabels()
    {
        Plugin.Select(List(2), 2);
        Assert.Equal(16, First<TextBlock>(0, 3).FontSize);
    }

    [Fact]
    public void UncaughtErrorIsReportedOnOneLineAndTheAppGoesOn()
    {
        // Standard error is captured so the error reports can be counted. It is put back before
        // the assertions.
        var stderr = new StringWriter();
        var original = Console.Error;
        Console.SetError(stderr);
        Plugin.LeftButtonDown(First<Rectangle>(0, 0));
        Plugin.Select(List(0), 5);
        // Selecting -1 while employee 0 is the target raises the out-of-range error that forms the
        // first report.
        Plugin.Select(List(0), -1);
        // The thrown message holds quotes and a CRLF. In the report these must become single
        // quotes and a literal \n, keeping it to one line.
        Box.Click += (s, e) => throw new InvalidOperationException("a \"quoted\"\r\nline");
        Plugin.Click(Box);
        Console.SetError(original);
        var reports = stderr.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(2, reports.Length);
        Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight Application Index was out of range", reports[0]);
        Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight Application a 'quoted'\\nline", reports[1]);
        // After both errors, picking a swatch still colours employee 0, so the app goes on
        // running.
        Plugin.Select(List(0), 7);
        Assert.Equal(Swatch(7), employees[0].Color);
    }

    [Fact]
    public void TopTreeViewIsTheTreeAboveANodesElement()
    {
        // Starting from a rectangle inside node 2 of the tree view, the helper must climb to view
        // 1 itself.
        Assert.Same(View(1), SynchronizeNavigationHelper.GetTopTreeView(First<Rectangle>(1, 2)));
    }
}
