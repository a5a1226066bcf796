// Stand-in for the controls of Silverlight, its SDK and its Toolkit. No templates or layout; an
// ItemsControl is also a ContentControl here, so a tree node holds its header and its items.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using SilverlightHost;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        /// <summary>
        /// Always returns true and records the element as focused, whether or not it could take
        /// focus; Silverlight's Control.Focus returns false when the control cannot take focus.
        /// </summary>
        public bool Focus()
        {
            FocusManager.Focused = this;
            return true;
        }
    }

    public class ContentControl : Control
    {
        FrameworkElement child;

        public object Content { get => Get<object>(); set { if (Set(value)) Refresh(); } }
        public DataTemplate ContentTemplate { get => Get<DataTemplate>(); set { if (Set(value)) Refresh(); } }

        void Refresh()
        {
            child = ContentTemplate?.Load() ?? Content as FrameworkElement;
            if (child == null) return;
            if (ContentTemplate != null) child.DataContext = Content;
            Adopt(child);
        }

        internal override IEnumerable<FrameworkElement> Kids => base.Kids.Append(child).Where(k => k != null);

        internal override string Display => child == null ? Plugin.Show(Content) : null;

        internal override void AddChild(object c) => Content = c;
    }

    public class UserControl : ContentControl { }

    public class ListBoxItem : ContentControl { }

    public class StackPanel : FrameworkElement
    {
        readonly List<FrameworkElement> children = new List<FrameworkElement>();

        internal override IEnumerable<FrameworkElement> Kids => base.Kids.Concat(children);

        internal override void AddChild(object c)
        {
            children.Add((FrameworkElement)c);
            Adopt((FrameworkElement)c);
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get => Get<string>(); set => Set(value); }
        public FontFamily FontFamily { get => Get<FontFamily>(); set => Set(value); }
        public double FontSize { get => Get<double>(); set => Set(value); }

        internal override string Display => Text;
    }

    public class ItemCollection : Collection<object>
    {
        readonly ItemsControl owner;

        internal ItemCollection(ItemsControl owner) => this.owner = owner;

        protected override void InsertItem(int index, object item)
        {
            base.InsertItem(index, item);
            owner.Containers.Insert(index, owner.Make(item));
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            owner.Containers.RemoveAt(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            owner.Containers.Clear();
        }
    }

    public class ItemContainerGenerator
    {
        readonly ItemsControl owner;

        internal ItemContainerGenerator(ItemsControl owner) => this.owner = owner;

        public DependencyObject ContainerFromItem(object item)
        {
            int i = owner.Items.IndexOf(item);
            return i < 0 ? null : owner.Containers[i];
        }
    }

    public class ItemsControl : ContentControl
    {
        internal readonly List<FrameworkElement> Containers = new List<FrameworkElement>();

        public ItemsControl()
        {
            Items = new ItemCollection(this);
            ItemContainerGenerator = new ItemContainerGenerator(this);
        }

        public ItemCollection Items { get; }
        public ItemContainerGenerator ItemContainerGenerator { get; }
        public DataTemplate ItemTemplate { get => Get<DataTemplate>(); set => Set(value); }

        public IEnumerable ItemsSource
        {
            get => Get<IEnumerable>();
            set
            {
                var old = ItemsSource as INotifyCollectionChanged;
                if (!Set(value)) return;
                if (old != null) old.CollectionChanged -= Follow;
                if (value is INotifyCollectionChanged source) source.CollectionChanged += Follow;
                Follow(null, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        void Follow(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add) Items.Insert(e.NewStartingIndex, e.NewItems[0]);
            else if (e.Action == NotifyCollectionChangedAction.Remove) Items.RemoveAt(e.OldStartingIndex);
            else
            {
                Items.Clear();
                foreach (var item in ItemsSource ?? new object[0]) Items.Add(item);
            }
        }

        internal virtual ContentControl NewContainer() => new ContentControl();

        /// <summary>An item of the container's own type is its own container.</summary>
        internal FrameworkElement Make(object item)
        {
            var container = NewContainer();
            if (container.GetType().IsInstanceOfType(item)) container = (ContentControl)item;
            else
            {
                container.DataContext = item;
                container.Content = item;
                container.ContentTemplate = ItemTemplate;
                ItemTemplate?.Apply(container);
            }
            Adopt(container);
            return container;
        }

        internal override IEnumerable<FrameworkElement> Kids => base.Kids.Concat(Containers);

        internal override void AddChild(object c) => Items.Add(c);
    }

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// The removedItems argument is dropped and there is no RemovedItems property, unlike
        /// Silverlight's SelectionChangedEventArgs, which exposes both lists.
        /// </summary>
        public SelectionChangedEventArgs(IList removedItems, IList addedItems) => AddedItems = addedItems;

        public IList AddedItems { get; }
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class ListBox : ItemsControl
    {
        public event SelectionChangedEventHandler SelectionChanged;

        public object SelectedItem
        {
            get => Get<object>();
            set
            {
                var old = SelectedItem;
                if (Set(value)) SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(List(old), List(value)));
            }
        }

        static IList List(object item) => item == null ? new List<object>() : new List<object> { item };

        internal override ContentControl NewContainer() => new ListBoxItem();
    }

    public class TreeView : ItemsControl
    {
        /// <summary>
        /// Nothing in this stub raises SelectedItemChanged, and TreeView has no SelectedItem
        /// property; in Silverlight, selecting a node sets TreeView.SelectedItem and raises this
        /// event.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<object> SelectedItemChanged;

        internal override ContentControl NewContainer() => new TreeViewItem();
    }

    public class TreeViewItem : ItemsControl
    {
        public static readonly DependencyProperty IsExpandedProperty = new DependencyProperty("IsExpanded");

        /// <summary>
        /// Nothing here raises Selected or Expanded, and IsExpanded exists only as the property
        /// identifier; in Silverlight these events fire when a node is selected or opened.
        /// </summary>
        public event RoutedEventHandler Selected, Expanded;

        internal override ContentControl NewContainer() => new TreeViewItem();
    }

    public class Accordion : ItemsControl { }

    /// <summary>
    /// Silverlight's DataGrid derives from Control, not ItemsControl; here it takes Items,
    /// ItemsSource and child elements like a list.
    /// </summary>
    public class DataGrid : ItemsControl { }

    /// <summary>
    /// DataForm is also a Control, not an ItemsControl, in Silverlight.
    /// </summary>
    public class DataForm : ItemsControl { }

    public class ContextMenu : ItemsControl { }

    public static class ContextMenuService
    {
        public static void SetContextMenu(DependencyObject element, ContextMenu value)
        {
            ((FrameworkElement)element).Menu = value;
            ((FrameworkElement)element).Adopt(value);
        }
    }

    public class MenuItem : ButtonBase
    {
        public object Header { get; set; }

        internal override string Display => Header?.ToString();
    }

    public class Button : ButtonBase { }

    public class CheckBox : ToggleButton
    {
        internal override void OnClick()
        {
            IsChecked = IsChecked != true;
            base.OnClick();
        }
    }

    public class RadioButton : ToggleButton { }

    public class DatePicker : Control
    {
        public DateTime? SelectedDate { get => Get<DateTime?>(); set => Set(value); }
    }

    public class TimePicker : Control
    {
        public DateTime? Value { get => Get<DateTime?>(); set => Set(value); }
    }

    public class ChildWindow : ContentControl
    {
        public event EventHandler Closed;

        public object Title { get => Get<object>(); set => Set(value); }

        /// <summary>Setting it closes the window.</summary>
        public bool? DialogResult
        {
            get => Get<bool?>();
            set
            {
                Set(value);
                Plugin.Windows.Remove(this);
                Closed?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Show() => Plugin.Windows.Add(this);
    }
}

namespace System.Windows.Controls.Primitives
{
    public class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;

        internal virtual void OnClick() => Click?.Invoke(this, new RoutedEventArgs());
    }

    public class ToggleButton : ButtonBase
    {
        public event RoutedEventHandler Checked;

        /// <summary>
        /// Setting false or null raises nothing, because this stub has no Unchecked or
        /// Indeterminate events, which Silverlight's ToggleButton has.
        /// </summary>
        public bool? IsChecked { get => Get<bool?>(false); set { if (Set(value) && value == true) Checked?.Invoke(this, new RoutedEventArgs()); } }

        internal override string Display => base.Display + " IsChecked=" + IsChecked;
    }
}

namespace System.Windows.Controls.DataVisualization.Charting
{
    public class Chart : Control
    {
        public Collection<Series> Series { get; } = new Collection<Series>();

        internal override IEnumerable<FrameworkElement> Kids => base.Kids.Concat(Series);

        internal override void AddChild(object c)
        {
            Series.Add((Charting.Series)c);
            Adopt((FrameworkElement)c);
        }
    }

    public class Series : Control
    {
        public object Title { get => Get<object>(); set => Set(value); }
    }

    public class DataPointSeries : Series
    {
        public IEnumerable ItemsSource { get => Get<IEnumerable>(); set => Set(value); }
        public string IndependentValuePath { get; set; }
        public string DependentValuePath { get; set; }

        internal override string Display => Title + ": " + string.Join(", ", (ItemsSource ?? new object[0]).Cast<object>()
            .Select(i => Plugin.Value(i, IndependentValuePath) + "=" + Plugin.Value(i, DependentValuePath)));
    }

    public class ColumnSeries : DataPointSeries { }
}
