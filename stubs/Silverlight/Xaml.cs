// Stand-in for Silverlight's XAML reader and bindings.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Media;
using System.Xml.Linq;

namespace System.Windows
{
    public class DataTemplate
    {
        internal XElement Xml;
        internal XamlReader Reader;

        internal FrameworkElement Load() => (FrameworkElement)Reader.Load(Xml.Elements().Single());

        /// <summary>Sets the template's own attributes (a HierarchicalDataTemplate's ItemsSource) on the container.</summary>
        internal void Apply(FrameworkElement container)
        {
            foreach (var a in Xml.Attributes().Where(a => a.Name.Namespace == XNamespace.None))
                Reader.Set(container, container, a.Name.LocalName, a.Value);
        }
    }

    public class HierarchicalDataTemplate : DataTemplate { }

    /// <summary>
    /// Handles x:Name, events, {Binding} and {StaticResource}; any other markup extension, such as
    /// {x:Null} or {TemplateBinding}, reaches the property as plain text, unlike Silverlight's
    /// parser.
    /// </summary>
    internal class XamlReader
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        static readonly Dictionary<string, Type> Known = typeof(XamlReader).Assembly.GetExportedTypes().ToDictionary(t => t.Name);

        readonly object component;
        readonly Dictionary<string, object> names = new Dictionary<string, object>();
        readonly List<Binding> bindings = new List<Binding>();

        internal XamlReader(object component) => this.component = component;

        /// <summary>Reads x (into the given object, or a new one) with a name scope of its own.</summary>
        internal object Load(XElement x, object into = null)
        {
            var reader = new XamlReader(component);
            var root = reader.Read(x, into, null);
            if (root is FrameworkElement scope) scope.Names = reader.names;
            reader.bindings.ForEach(b => b.Evaluate());
            return root;
        }

        internal object Find(string name) => names[name];

        /// <summary>
        /// A StaticResource is looked up only in the component's own Resources and throws if it is
        /// missing there; Silverlight also searches enclosing elements and Application.Resources.
        /// </summary>
        internal object Resource(string markup) =>
            ((FrameworkElement)component).Resources[markup.Substring("{StaticResource".Length).TrimEnd('}').Trim()];

        static Type Resolve(XName name)
        {
            string ns = name.NamespaceName;
            if (!ns.StartsWith("clr-namespace:")) return Known[name.LocalName];
            string full = ns.Substring(14).Split(';')[0] + "." + name.LocalName;
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(full)).First(t => t != null);
        }

        object Read(XElement x, object obj, FrameworkElement owner)
        {
            obj ??= Activator.CreateInstance(Resolve(x.Name));
            if (obj is DataTemplate template)
            {
                template.Xml = x;
                template.Reader = this;
                return template;
            }
            owner = obj as FrameworkElement ?? owner;
            foreach (var a in x.Attributes())
            {
                if (a.Name == X + "Name") names[a.Value] = obj;
                if (a.Name == X + "Name" || a.Name.Namespace == XNamespace.None && !a.IsNamespaceDeclaration) Set(obj, owner, a.Name.LocalName, a.Value);
            }
            foreach (var c in x.Elements())
            {
                int dot = c.Name.LocalName.IndexOf('.');
                if (dot < 0)
                {
                    ((FrameworkElement)obj).AddChild(Read(c, null, owner));
                    continue;
                }
                string prop = c.Name.LocalName.Substring(dot + 1);
                var p = obj.GetType().GetProperty(prop);
                foreach (var e in c.Elements())
                {
                    var value = Read(e, null, owner);
                    if (p == null) Resolve(c.Name.Namespace + c.Name.LocalName.Substring(0, dot)).GetMethod("Set" + prop).Invoke(null, new[] { obj, value });
                    else if (p.GetValue(obj) is IDictionary d) d[(string)e.Attribute(X + "Key")] = value;
                    else p.SetValue(obj, value);
                }
            }
            return obj;
        }

        /// <summary>An attribute hooks an event to the component's method, binds, or sets a property.</summary>
        internal void Set(object obj, FrameworkElement owner, string name, string value)
        {
            var ev = obj.GetType().GetEvent(name);
            if (ev != null)
            {
                var method = component.GetType().GetMethod(value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                ev.AddEventHandler(obj, method.CreateDelegate(ev.EventHandlerType, component));
                return;
            }
            var p = obj.GetType().GetProperty(name);
            if (value.StartsWith("{Binding"))
            {
                var b = new Binding(this, value, obj, p, owner);
                owner.Bindings.Add(b);
                bindings.Add(b);
                b.Evaluate();
            }
            else p.SetValue(obj, Coerce(value.StartsWith("{StaticResource") ? Resource(value) : value, p.PropertyType));
        }

        internal static object Coerce(object v, Type t)
        {
            if (v == null || t.IsInstanceOfType(v)) return v;
            if (t == typeof(string)) return v.ToString();
            if (t == typeof(FontFamily)) return new FontFamily(v.ToString());
            return TypeDescriptor.GetConverter(t).ConvertFromInvariantString((string)v);
        }
    }

    /// <summary>{Binding [Path][, Mode=TwoWay][, Converter=..][, Source=..][, ElementName=..]} on one target property.</summary>
    internal class Binding
    {
        readonly XamlReader reader;
        readonly object target;
        readonly PropertyInfo property;
        readonly FrameworkElement owner;
        string path = "", elementName;
        object source, hooked;
        IValueConverter converter;
        bool setting;

        /// <summary>
        /// Among the modes, only TwoWay changes anything, and unknown keys such as
        /// ConverterParameter or RelativeSource are skipped; Silverlight's Binding reads them all.
        /// </summary>
        internal Binding(XamlReader reader, string markup, object target, PropertyInfo property, FrameworkElement owner)
        {
            (this.reader, this.target, this.property, this.owner) = (reader, target, property, owner);
            foreach (var part in markup.Substring("{Binding".Length).TrimEnd('}').Split(',').Select(s => s.Trim()).Where(s => s != ""))
            {
                int eq = part.IndexOf('=');
                string key = eq < 0 ? "Path" : part.Substring(0, eq).Trim(), value = part.Substring(eq + 1).Trim();
                if (key == "Path") path = value;
                else if (key == "Converter") converter = (IValueConverter)reader.Resource(value);
                else if (key == "Source") source = reader.Resource(value);
                else if (key == "ElementName") elementName = value;
                else if (key == "Mode" && value == "TwoWay")
                    ((INotifyPropertyChanged)target).PropertyChanged += (s, e) => { if (!setting && e.PropertyName == property.Name) WriteBack(); };
            }
        }

        object Source() => source ?? (elementName != null ? reader.Find(elementName) : owner.DataContext);

        internal void Evaluate()
        {
            object src = Source();
            if (src == null) return;
            if (src != hooked && path != "" && src is INotifyPropertyChanged notifier)
            {
                notifier.PropertyChanged += (s, e) => { if (e.PropertyName == path) Evaluate(); };
                hooked = src;
            }
            // The path is taken as a single property name, so the dotted paths and indexers that
            // Silverlight accepts fail here.
            object value = path == "" ? src : src.GetType().GetProperty(path).GetValue(src);
            // The converter always gets a null parameter, where Silverlight passes
            // ConverterParameter.
            if (converter != null) value = converter.Convert(value, property.PropertyType, null, CultureInfo.CurrentCulture);
            setting = true;
            property.SetValue(target, XamlReader.Coerce(value, property.PropertyType));
            setting = false;
        }

        void WriteBack()
        {
            object src = Source(), value = property.GetValue(target);
            if (converter != null) value = converter.ConvertBack(value, property.PropertyType, null, CultureInfo.CurrentCulture);
            var p = src.GetType().GetProperty(path);
            p.SetValue(src, XamlReader.Coerce(value, p.PropertyType));
        }
    }
}
