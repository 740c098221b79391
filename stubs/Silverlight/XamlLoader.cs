// Stand-in for Silverlight 2's XAML parser, behind Application.LoadComponent: it reads only what
// the game's views use (attributes, attached Canvas properties, property elements, content).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml.Linq;

namespace System.Windows
{
    /// <summary>
    /// Loads a component's XAML from the manifest resource named by what follows ";component/" in
    /// the URI, then builds the tree: Apply sets a target's attributes and property elements and
    /// hands each child element to Create, which instantiates the type found by TypeOf and calls
    /// Apply again, so every element of one load shares the single name-scope dictionary that its
    /// x:Name entries fill.
    /// </summary>
    internal static class XamlLoader
    {
        private const string ComponentPrefix = ";component/";
        private const string ClrPrefix = "clr-namespace:";
        private static readonly XNamespace _x = "http://schemas.microsoft.com/winfx/2006/xaml";

        public static void Load(object component, Uri resourceLocator)
        {
            Assembly assembly = component.GetType().Assembly;
            string path = resourceLocator.OriginalString;
            string resource = path.Substring(path.IndexOf(ComponentPrefix) + ComponentPrefix.Length);
            using (Stream stream = assembly.GetManifestResourceStream(resource))
            {
                if (stream == null)
                    throw new ArgumentException("No XAML resource " + resource + " in " + assembly.GetName().Name);
                Apply(component, XElement.Load(stream), assembly, new Dictionary<string, object>());
            }
        }

        /// <summary>
        /// Applies an element's attributes, property elements and content to the target, whose
        /// type the element names (the root's is the component itself).
        /// </summary>
        private static void Apply(object target, XElement element, Assembly assembly, Dictionary<string, object> scope)
        {
            FrameworkElement frameworkElement = target as FrameworkElement;
            if (frameworkElement != null)
                frameworkElement.NameScope = scope;

            foreach (XAttribute attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName;
                int dot = name.IndexOf('.');
                if (attribute.IsNamespaceDeclaration || attribute.Name == _x + "Class" || attribute.Name == _x + "Key")
                    continue;
                if (attribute.Name == _x + "Name")
                {
                    scope[attribute.Value] = target;
                    if (frameworkElement != null)
                        frameworkElement.Name = attribute.Value;
                }
                else if (dot > 0)
                {
                    // An attached property such as Canvas.Left.
                    Type owner = TypeOf(name.Substring(0, dot), element.Name.NamespaceName, assembly);
                    DependencyProperty dp = (DependencyProperty)owner.GetField(name.Substring(dot + 1) + "Property").GetValue(null);
                    ((DependencyObject)target).SetValue(dp, ConvertTo(attribute.Value, dp.DefaultValue.GetType()));
                }
                else
                {
                    PropertyInfo property = target.GetType().GetProperty(name);
                    property.SetValue(target, ConvertTo(attribute.Value, property.PropertyType));
                }
            }

            foreach (XElement child in element.Elements())
            {
                int dot = child.Name.LocalName.IndexOf('.');
                if (dot > 0)
                {
                    // A property element such as UserControl.Resources or Canvas.RenderTransform.
                    PropertyInfo property = target.GetType().GetProperty(child.Name.LocalName.Substring(dot + 1));
                    foreach (XElement valueElement in child.Elements())
                    {
                        object value = Create(valueElement, assembly, scope);
                        ResourceDictionary resources = property.GetValue(target) as ResourceDictionary;
                        if (resources != null)
                            resources.Add((string)valueElement.Attribute(_x + "Key") ?? (string)valueElement.Attribute(_x + "Name"), value);
                        else
                            property.SetValue(target, value);
                    }
                }
                else
                {
                    object value = Create(child, assembly, scope);
                    PropertyInfo children = target.GetType().GetProperty("Children");
                    if (children != null)
                        ((IList)children.GetValue(target)).Add(value);
                    else
                        target.GetType().GetProperty("Content").SetValue(target, value);
                }
            }
        }

        private static object Create(XElement element, Assembly assembly, Dictionary<string, object> scope)
        {
            object created = Activator.CreateInstance(TypeOf(element.Name.LocalName, element.Name.NamespaceName, assembly));
            Apply(created, element, assembly, scope);
            return created;
        }

        /// <summary>
        /// clr-namespace:X names a type of the component's assembly; the presentation namespace
        /// names the stand-in's System.Windows.* types.
        /// </summary>
        private static Type TypeOf(string name, string xmlNamespace, Assembly assembly)
        {
            if (xmlNamespace.StartsWith(ClrPrefix))
                return assembly.GetType(xmlNamespace.Substring(ClrPrefix.Length) + "." + name, true);
            Type found = Array.Find(typeof(XamlLoader).Assembly.GetExportedTypes(),
                t => t.Name == name && t.Namespace.StartsWith("System.Windows"));
            if (found == null)
                throw new ArgumentException("Unknown XAML element " + name);
            return found;
        }

        private static object ConvertTo(string text, Type type)
        {
            if (type.IsEnum)
                return Enum.Parse(type, text);
            if (type == typeof(TimeSpan))
                return TimeSpan.Parse(text, CultureInfo.InvariantCulture);
            // Only enums, TimeSpan and targets that Convert.ChangeType can reach from a string are
            // read here; Silverlight's parser also applies type converters and markup extensions
            // such as {StaticResource}.
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
