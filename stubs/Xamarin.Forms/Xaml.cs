// Stands in for Xamarin.Forms' XAML loader, which no registry here serves. InitializeComponent (written at build
// time by Xamarin.Forms.targets) calls LoadFromXaml, which reads the page's embedded .xaml: it creates each element,
// sets the attributes that are plain properties of it, wires its events to the page's handlers, adds the children
// and fills the page's x:Name fields. What only a renderer uses (layout, markup extensions) is passed over.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    public enum XamlCompilationOptions { Skip = 1, Compile = 2 }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Module | AttributeTargets.Assembly)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        /// <summary>
        /// The option is dropped here; the real attribute keeps it in its XamlCompilationOptions
        /// property.
        /// </summary>
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { }
    }

    public static class Extensions
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2009/xaml";
        const string ClrNamespace = "clr-namespace:";

        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            var assembly = callingType.Assembly;
            var name = assembly.GetManifestResourceNames().First(n => n.EndsWith("." + callingType.Name + ".xaml"));
            using (var stream = assembly.GetManifestResourceStream(name))
                Fill(view, XDocument.Load(stream).Root, view);
            return view;
        }

        static void Fill(object target, XElement element, object page)
        {
            var type = target.GetType();
            foreach (var attribute in element.Attributes())
            {
                var name = attribute.Name.LocalName;
                if (attribute.Name == X + "Name")
                    page.GetType().GetField(attribute.Value, BindingFlags.Instance | BindingFlags.NonPublic)?.SetValue(page, target);
                else if (attribute.IsNamespaceDeclaration || attribute.Name.Namespace != XNamespace.None || name.Contains(".") || attribute.Value.StartsWith("{"))
                    continue;
                else if (type.GetEvent(name) is EventInfo e)
                    e.AddEventHandler(target, Delegate.CreateDelegate(e.EventHandlerType, page, attribute.Value));
                else if (type.GetProperty(name) is PropertyInfo p && p.CanWrite && (p.PropertyType.IsPrimitive || p.PropertyType.IsEnum || p.PropertyType == typeof(string)))
                    p.SetValue(target, p.PropertyType.IsEnum ? Enum.Parse(p.PropertyType, attribute.Value)
                        : Convert.ChangeType(attribute.Value, p.PropertyType, CultureInfo.InvariantCulture));
            }
            foreach (var child in element.Elements())
            {
                var dot = child.Name.LocalName.IndexOf('.');
                if (dot < 0)
                    Add(target, type.GetProperty("Children") ?? type.GetProperty("Content"), Create(child, page));
                else if (type.GetProperty(child.Name.LocalName.Substring(dot + 1)) is PropertyInfo p)
                    foreach (var grandchild in child.Elements())
                        Add(target, p, Create(grandchild, page));
            }
        }

        static object Create(XElement element, object page)
        {
            var ns = element.Name.NamespaceName;
            // A type that can't be found makes the lookup below throw, where the real loader
            // throws a XamlParseException.
            Type type;
            if (ns.StartsWith(ClrNamespace))
            {
                var parts = ns.Substring(ClrNamespace.Length).Split(';');
                var typeName = parts[0] + "." + element.Name.LocalName;
                type = parts.Length > 1 ? Type.GetType(typeName + ", " + parts[1].Substring("assembly=".Length), true) : page.GetType().Assembly.GetType(typeName, true);
            }
            else
                type = typeof(Extensions).Assembly.GetType("Xamarin.Forms." + element.Name.LocalName, true);
            var view = Activator.CreateInstance(type);
            Fill(view, element, page);
            return view;
        }

        static void Add(object target, PropertyInfo property, object child)
        {
            if (property.GetValue(target) is IList list)
                list.Add(child);
            else
                property.SetValue(target, child);
        }
    }
}
