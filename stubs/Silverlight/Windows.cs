// Stand-in for Silverlight's System.Windows core: property values with change notices, elements,
// the Application and its dispatcher.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Xml.Linq;

namespace System.Windows
{
    public class DependencyObject : INotifyPropertyChanged
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        public void SetValue(DependencyProperty dp, object value) => Set(value, dp.Name);

        internal bool Has(string name) => values.ContainsKey(name);

        protected T Get<T>(T fallback = default, [CallerMemberName] string name = null) =>
            values.TryGetValue(name, out var value) ? (T)value : fallback;

        protected bool Set(object value, [CallerMemberName] string name = null)
        {
            if (values.TryGetValue(name, out var old) && Equals(old, value)) return false;
            values[name] = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            return true;
        }
    }

    public class DependencyProperty
    {
        internal readonly string Name;

        internal DependencyProperty(string name) => Name = name;
    }

    public class ResourceDictionary : Dictionary<object, object> { }

    public struct Thickness
    {
        /// <summary>
        /// The length is dropped and the struct holds no fields, so every Thickness is empty;
        /// Silverlight's Thickness sets Left, Top, Right and Bottom to it.
        /// </summary>
        public Thickness(double uniformLength) { }
    }

    public class FrameworkElement : DependencyObject
    {
        internal readonly List<Binding> Bindings = new List<Binding>();
        internal Dictionary<string, object> Names;
        internal FrameworkElement Menu;

        /// <summary>
        /// Unloaded is never raised in this stub; Silverlight raises it when an element leaves the
        /// tree.
        /// </summary>
        public event RoutedEventHandler Loaded, Unloaded;
        public event MouseButtonEventHandler MouseLeftButtonDown, MouseRightButtonDown;

        public string Name { get => Get<string>(); set => Set(value); }
        public FrameworkElement Parent { get; private set; }
        public object Tag { get => Get<object>(); set => Set(value); }
        public double Opacity { get => Get(1.0); set => Set(value); }
        public double Width { get => Get<double>(); set => Set(value); }
        public double Height { get => Get<double>(); set => Set(value); }
        public Thickness Margin { get => Get<Thickness>(); set => Set(value); }
        public Cursor Cursor { get => Get<Cursor>(); set => Set(value); }
        public ResourceDictionary Resources { get; } = new ResourceDictionary();

        /// <summary>Inherited from the parent until set here.</summary>
        public object DataContext
        {
            get => Has(nameof(DataContext)) ? Get<object>() : Parent?.DataContext;
            set
            {
                Set(value);
                OnContext();
            }
        }

        public object FindName(string name) =>
            Names != null && Names.TryGetValue(name, out var found) ? found : Parent?.FindName(name);

        /// <summary>
        /// Always false, since this stub has no templates; Silverlight returns true when it builds
        /// the template's visual tree.
        /// </summary>
        public bool ApplyTemplate() => false;

        /// <summary>
        /// Does nothing, since nothing is measured or arranged here.
        /// </summary>
        public void UpdateLayout() { }

        internal virtual IEnumerable<FrameworkElement> Kids => new[] { Menu }.Where(k => k != null);

        internal virtual string Display => null;

        internal virtual void AddChild(object child) => throw new NotSupportedException(GetType().Name);

        internal void Adopt(FrameworkElement child)
        {
            child.Parent = this;
            child.OnContext();
        }

        internal void OnContext()
        {
            Bindings.ForEach(b => b.Evaluate());
            foreach (var kid in Kids.ToList())
                if (!kid.Has(nameof(DataContext))) kid.OnContext();
        }

        internal void RaiseLoaded() => Loaded?.Invoke(this, new RoutedEventArgs());

        internal void RaiseMouse(bool right, MouseButtonEventArgs e) =>
            (right ? MouseRightButtonDown : MouseLeftButtonDown)?.Invoke(this, e);
    }

    public class Window : DependencyObject { }

    public class RoutedEventArgs : EventArgs { }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedPropertyChangedEventArgs<T> : RoutedEventArgs { }

    public delegate void RoutedPropertyChangedEventHandler<T>(object sender, RoutedPropertyChangedEventArgs<T> e);

    public class StartupEventArgs : EventArgs { }

    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex) => ExceptionObject = ex;

        public Exception ExceptionObject { get; }
        public bool Handled { get; set; }
    }

    public class Application
    {
        public event StartupEventHandler Startup;
        /// <summary>
        /// Exit is never raised in this stub, unlike Silverlight, which raises it at shutdown.
        /// </summary>
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public Application() => Current = this;

        public static Application Current { get; private set; }
        public FrameworkElement RootVisual { get; set; }

        /// <summary>Reads the embedded view that the uri names (".../component/Name.xaml") into the component.</summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string path = resourceLocator.OriginalString;
            using var stream = component.GetType().Assembly.GetManifestResourceStream(path.Substring(path.IndexOf("component/") + 10));
            new XamlReader(component).Load(XElement.Load(stream), component);
        }

        internal void OnStartup() => Startup?.Invoke(this, new StartupEventArgs());

        internal void OnUnhandled(ApplicationUnhandledExceptionEventArgs e) => UnhandledException?.Invoke(this, e);
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();
        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public class Dispatcher
    {
        readonly Queue<Action> queue = new Queue<Action>();

        /// <summary>
        /// The action runs only when the queue is drained after the current input, not on a UI
        /// thread as in Silverlight.
        /// </summary>
        public void BeginInvoke(Action a) => queue.Enqueue(a);

        internal void Run()
        {
            while (queue.Count > 0) queue.Dequeue()();
        }
    }
}
