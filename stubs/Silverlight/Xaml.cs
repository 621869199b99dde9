// Stand-in for the Silverlight 1.1 plug-in's XAML parser: builds the stand-in's objects, and a part's own
// types named through clr-namespace, from the XAML the parts use.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;

namespace System.Windows
{
    public static class XamlReader
    {
        static readonly Dictionary<string, Type> types = typeof(XamlReader).Assembly.GetTypes()
            .Where(t => t.IsPublic && typeof(DependencyObject).IsAssignableFrom(t)).ToDictionary(t => t.Name);

        public static object Load(string xaml)
        {
            return Build(XElement.Parse(xaml), null);
        }

        /// <summary>
        /// Fills target (or a new object of the element's type) from the element's attributes and children.
        /// </summary>
        internal static DependencyObject Build(XElement element, DependencyObject target)
        {
            if (target == null)
                target = (DependencyObject)Activator.CreateInstance(TypeOf(element.Name));
            foreach (XAttribute a in element.Attributes())
            {
                string name = a.Name.LocalName;
                if (a.IsNamespaceDeclaration || name == "Class")
                    continue;
                if (name == "Name")
                    target.Name = a.Value;
                else if (name.Contains("."))
                    target.SetValue(Attached(name), a.Value);
                else
                {
                    PropertyInfo p = target.GetType().GetProperty(name);
                    // Only enums, Duration and types that Convert.ChangeType handles are parsed
                    // from text; a Brush written as a colour name has no conversion here, though
                    // the platform's parser turns "Red" into a SolidColorBrush.
                    p.SetValue(target, p.PropertyType.IsEnum ? Enum.Parse(p.PropertyType, a.Value)
                        : p.PropertyType == typeof(Duration) ? new Duration(TimeSpan.Parse(a.Value, CultureInfo.InvariantCulture))
                        : Convert.ChangeType(a.Value, p.PropertyType, CultureInfo.InvariantCulture));
                }
            }
            foreach (XElement child in element.Elements())
            {
                string name = child.Name.LocalName;
                if (name.Contains("."))
                {
                    // A property element: Canvas.Resources holds storyboards, Image.RenderTransform a transform.
                    PropertyInfo p = target.GetType().GetProperty(name.Substring(name.IndexOf('.') + 1));
                    foreach (XElement value in child.Elements())
                    {
                        DependencyObject o = Build(value, null);
                        target.Own(o);
                        if (p != null)
                            p.SetValue(target, o);
                    }
                }
                else if (target is Canvas)
                    ((Canvas)target).Children.Add((UIElement)Build(child, null));
                else
                    target.Own(Build(child, null));
            }
            return target;
        }

        /// <summary>
        /// Canvas.Left, Canvas.Top or Canvas.ZIndex.
        /// </summary>
        internal static DependencyProperty Attached(string name)
        {
            return (DependencyProperty)typeof(Canvas).GetField(name.Substring(name.IndexOf('.') + 1) + "Property").GetValue(null);
        }

        /// <summary>
        /// A type named as in "Ns.Page;assembly=ClientBin/Ns.dll", the assembly's path relative to the page.
        /// </summary>
        internal static Type TypeIn(string reference)
        {
            string[] parts = reference.Split(new string[] { ";assembly=" }, StringSplitOptions.None);
            return Assembly.LoadFrom(IO.Path.Combine(WebApplication.Current.Folder, parts[1])).GetType(parts[0], true);
        }

        static Type TypeOf(XName name)
        {
            const string clr = "clr-namespace:";
            if (name.NamespaceName.StartsWith(clr))
            {
                string[] parts = name.NamespaceName.Substring(clr.Length).Split(new char[] { ';' }, 2);
                return TypeIn(parts[0] + "." + name.LocalName + ";" + parts[1]);
            }
            return types[name.LocalName];
        }
    }
}
