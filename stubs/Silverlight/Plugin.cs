// Stand-in for the Silverlight plug-in: starts an Application, carries a person's inputs to it,
// holds the open dialogs and prints an element tree as its screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace SilverlightHost
{
    public static class Plugin
    {
        public static readonly List<ChildWindow> Windows = new List<ChildWindow>();

        /// <summary>Startup, then Loaded from the root visual down.</summary>
        public static void Start(Application app) => Run(() =>
        {
            app.OnStartup();
            Load(app.RootVisual);
        });

        static void Load(FrameworkElement element)
        {
            element.RaiseLoaded();
            foreach (var kid in element.Kids.ToList()) Load(kid);
        }

        public static void Click(ButtonBase button) => Run(button.OnClick);

        public static void LeftButtonDown(FrameworkElement element) => Run(() => Press(element, false));

        public static void RightButtonDown(FrameworkElement element) => Run(() => Press(element, true));

        /// <summary>On the element, then on each parent until one marks it handled.</summary>
        static void Press(FrameworkElement element, bool right)
        {
            var e = new MouseButtonEventArgs();
            for (; element != null && !e.Handled; element = element.Parent) element.RaiseMouse(right, e);
        }

        public static void Check(ToggleButton button) => Run(() => button.IsChecked = true);

        /// <summary>-1 clears the selection.</summary>
        public static void Select(ListBox list, int index) => Run(() => list.SelectedItem = index < 0 ? null : list.Items[index]);

        /// <summary>A handler's exception goes to UnhandledException; then the dispatcher runs.</summary>
        static void Run(Action input)
        {
            try
            {
                input();
            }
            catch (Exception ex)
            {
                var e = new ApplicationUnhandledExceptionEventArgs(ex);
                Application.Current.OnUnhandled(e);
                if (!e.Handled) throw;
            }
            Deployment.Current.Dispatcher.Run();
        }

        public static IEnumerable<FrameworkElement> All(FrameworkElement root) => new[] { root }.Concat(root.Kids.SelectMany(All));

        public static string Print(FrameworkElement element, string indent = "") =>
            indent + element.GetType().Name + (element.Name == null ? "" : " #" + element.Name)
            + (element.Display == null ? "" : " " + element.Display) + "\n"
            + string.Concat(element.Kids.Select(k => Print(k, indent + "  ")));

        internal static object Value(object item, string path) => item.GetType().GetProperty(path).GetValue(item);

        internal static string Show(object o) => o == null || o is string || o is ValueType ? o?.ToString()
            : string.Join(" ", o.GetType().GetProperties().Where(p => p.PropertyType.IsValueType || p.PropertyType == typeof(string))
                .Select(p => p.Name + "=" + p.GetValue(o)));
    }
}
