// Stand-in for the phone: the XAML loader behind Application.LoadComponent. It makes the element tree,
// sets plain attribute values, wires event attributes to the page's (or control's) methods and skips
// what the stand-in has no property for.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace PhoneStandIn
{
    internal static class XamlLoader
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        private static XElement Read(Assembly assembly, string path)
        {
            using var stream = assembly.GetManifestResourceStream(path)
                ?? throw new FileNotFoundException("No page " + path + " in " + assembly.GetName().Name);
            return XElement.Load(stream);
        }

        /// <summary>"/MobiReader;component/a/b.xaml" or "/a/b.xaml": the path "a/b.xaml" in the app.</summary>
        internal static string PathOf(string uri)
        {
            int component = uri.IndexOf(";component/", StringComparison.Ordinal);
            return (component < 0 ? uri : uri.Substring(component + ";component/".Length)).TrimStart('/');
        }

        internal static string ClassOf(Assembly assembly, string path) =>
            (string)Read(assembly, path).Attribute(X + "Class");

        internal static void Load(object component, Uri resourceLocator)
        {
            if (component is FrameworkElement root) root.Names = new System.Collections.Generic.Dictionary<string, object>();
            Fill(component, Read(component.GetType().Assembly, PathOf(resourceLocator.OriginalString)), component);
        }

        private static object Create(XElement element, object component)
        {
            var created = Activator.CreateInstance(TypeOf(element.Name));
            Fill(created, element, component);
            return created;
        }

        private static void Fill(object target, XElement element, object component)
        {
            var type = target.GetType();
            foreach (var attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName;
                if (attribute.Name == X + "Name")
                {
                    ((FrameworkElement)target).XName = attribute.Value;
                    ((FrameworkElement)component).Names[attribute.Value] = target;
                }
                else if (attribute.Name.Namespace != XNamespace.None || name.Contains('.')) { }
                else if (type.GetEvent(name) is EventInfo e)
                {
                    var handler = component.GetType().GetMethod(attribute.Value,
                        BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        ?? throw new MissingMethodException(component.GetType().Name, attribute.Value);
                    e.AddEventHandler(target, Delegate.CreateDelegate(e.EventHandlerType, component, handler));
                }
                else if (type.GetProperty(name) is PropertyInfo p && p.CanWrite && !attribute.Value.StartsWith("{")
                         && Convert(attribute.Value, p.PropertyType) is object value)
                {
                    p.SetValue(target, value);
                }
            }
            foreach (var child in element.Elements())
            {
                string local = child.Name.LocalName;
                int dot = local.IndexOf('.');
                if (dot < 0)
                {
                    var created = Create(child, component);
                    if (target is Panel panel) panel.Children.Add((UIElement)created);
                    else type.GetProperty("Content").SetValue(target, created);
                    continue;
                }
                string propertyName = local.Substring(dot + 1);
                var property = type.GetProperty(propertyName);
                // Of an item template this stub keeps only the name in the first {Binding Name}
                // attribute; it builds no template, unlike Silverlight.
                if (target is ListBox listBox && propertyName == "ItemTemplate")
                {
                    listBox.ItemPath = child.Descendants().Attributes()
                        .Select(a => Regex.Match(a.Value, @"^\{Binding (\w+)\}$"))
                        .FirstOrDefault(m => m.Success)?.Groups[1].Value;
                }
                else if (property?.GetValue(target) is IList list)
                {
                    foreach (var item in child.Elements()) list.Add(Create(item, component));
                }
                else if (property != null)
                {
                    property.SetValue(target, Create(child.Elements().First(), component));
                }
                else
                {
                    // An attached property such as GestureService.GestureListener; others (Grid.RowDefinitions) are skipped.
                    TypeOf(XName.Get(local.Substring(0, dot), child.Name.NamespaceName)).GetMethod("Set" + propertyName)
                        ?.Invoke(null, new[] { target, Create(child.Elements().First(), component) });
                }
            }
        }

        /// <summary>
        /// Only enums, strings, objects, bools and doubles convert here; any other type gives null,
        /// and the attribute is left unset. Silverlight's parser would apply the property type's
        /// converter, for brushes or thicknesses. Attributes in braces and dotted attached
        /// attributes are skipped above, where Silverlight evaluates them.
        /// </summary>
        private static object Convert(string value, Type type)
        {
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type == typeof(string) || type == typeof(object)) return value;
            if (type == typeof(bool) || type == typeof(bool?)) return bool.Parse(value);
            if (type == typeof(double)) return double.Parse(value, CultureInfo.InvariantCulture);
            return null;
        }

        /// <summary>A prefix names its clr-namespace; the default namespace is Silverlight's controls.</summary>
        private static Type TypeOf(XName name)
        {
            string ns = name.NamespaceName;
            var namespaces = ns.StartsWith("clr-namespace:")
                ? new[] { ns.Substring("clr-namespace:".Length).Split(';')[0] }
                : new[] { "System.Windows.Controls", "System.Windows" };
            return namespaces
                .SelectMany(n => AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(n + "." + name.LocalName)))
                .FirstOrDefault(t => t != null)
                ?? throw new TypeLoadException("The phone stand-in has no type " + name.LocalName);
        }
    }
}
