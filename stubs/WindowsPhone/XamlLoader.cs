// Stand-in of the Windows Phone SDK's XAML reader, behind Application.LoadComponent,
// DataTemplate.LoadContent and PhoneApplicationFrame.Navigate. See DESIGN.md.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        private const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        internal static XElement Read(Assembly assembly, string path)
        {
            using (var stream = assembly.GetManifestResourceStream(path))
            {
                return XDocument.Load(stream).Root;
            }
        }

        /// <summary>
        /// Sets the component itself from the root of its XAML, in a name scope of its own.
        /// </summary>
        internal static void Load(object component, XElement root)
        {
            var scope = new Dictionary<string, object>();
            var element = component as FrameworkElement;
            if (element != null)
                element.NameScope = scope;
            Fill(component, root, component, scope);
        }

        internal static object Create(XElement xml, object component, Dictionary<string, object> scope)
        {
            var instance = Activator.CreateInstance(FindType(xml.Name));
            var template = instance as DataTemplate;
            if (template != null)
                template.Content = xml.Elements().First();
            else
                Fill(instance, xml, component, scope);
            return instance;
        }

        private static Type FindType(XName name)
        {
            var namespaces = name.NamespaceName == Presentation
                ? new[] { "System.Windows.Controls", "System.Windows" }
                : new[] { name.NamespaceName.Substring("clr-namespace:".Length).Split(';')[0] };
            var type = namespaces.SelectMany(n => AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(n + "." + name.LocalName)))
                .FirstOrDefault(t => t != null);
            if (type == null)
                throw new InvalidOperationException("No type for the XAML element " + name);
            return type;
        }

        private static void Fill(object target, XElement xml, object component, Dictionary<string, object> scope)
        {
            var type = target.GetType();
            foreach (var attribute in xml.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name != X + "Class"))
            {
                if (attribute.Name == X + "Name")
                {
                    scope[attribute.Value] = target;
                    ((FrameworkElement)target).Name = attribute.Value;
                    continue;
                }
                // Attached properties (Grid.Row, shell:SystemTray.IsVisible) are skipped.
                if (attribute.Name.Namespace != XNamespace.None || attribute.Name.LocalName.Contains('.'))
                    continue;
                var eventInfo = type.GetEvent(attribute.Name.LocalName);
                if (eventInfo != null)
                {
                    eventInfo.AddEventHandler(target, Delegate.CreateDelegate(eventInfo.EventHandlerType, component, attribute.Value));
                    continue;
                }
                // Properties that the stand-in doesn't have (layout, fonts, styles) are skipped.
                var property = type.GetProperty(attribute.Name.LocalName);
                // A {StaticResource} value is dropped, so the property keeps its default.
                // Silverlight's reader looks the key up in the resources and sets the value it
                // finds.
                if (property == null || property.GetSetMethod() == null || attribute.Value.StartsWith("{StaticResource"))
                    continue;
                // Bindings here are read once from DataContext, in one direction only. The Mode,
                // Converter and other settings of Silverlight's Binding have no effect.
                if (attribute.Value.StartsWith("{Binding"))
                {
                    var path = attribute.Value.Substring(8).TrimEnd('}').Replace("Path=", "").Trim();
                    ((FrameworkElement)target).Bindings.Add(new KeyValuePair<PropertyInfo, string>(property, path.Length == 0 ? null : path));
                    continue;
                }
                // The property's own converter, so a [TypeConverter] on the CLR property is used.
                var converter = TypeDescriptor.GetProperties(target)[property.Name].Converter;
                property.SetValue(target, property.PropertyType == typeof(object) ? attribute.Value : converter.ConvertFromInvariantString(attribute.Value));
            }
            foreach (var child in xml.Elements())
            {
                var dot = child.Name.LocalName.IndexOf('.');
                if (dot < 0)
                {
                    AddContent(target, (FrameworkElement)Create(child, component, scope));
                    continue;
                }
                // A property element sets its property, or fills it when it is a read-only list.
                var property = type.GetProperty(child.Name.LocalName.Substring(dot + 1));
                if (property == null)
                    continue;
                var list = property.GetSetMethod() != null ? null : (IList)property.GetValue(target);
                foreach (var item in child.Elements())
                {
                    var value = Create(item, component, scope);
                    if (list != null)
                        list.Add(value);
                    else
                        property.SetValue(target, value);
                }
            }
        }

        private static void AddContent(object target, FrameworkElement child)
        {
            var panel = target as Panel;
            if (panel == null)
            {
                ((ContentControl)target).Content = child;
                return;
            }
            panel.Children.Add(child);
            child.Parent = panel;
        }
    }
}
