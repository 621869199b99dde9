// Stand-in for the Silverlight 1.1 plug-in's host: loads a part's Page.xaml as the plug-in does, then
// takes the user's and the page script's part as commands, one a line (see the README).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Xml.Linq;

namespace System.Windows
{
    public class Host
    {
        readonly WebApplication app = new WebApplication();
        readonly TextWriter output;

        public readonly Canvas Page;

        /// <summary>
        /// Creates the x:Class from its ClientBin assembly, fills it from the XAML, subscribes to the
        /// registered objects' scriptable events and raises Loaded.
        /// </summary>
        public Host(string xamlPath, TextWriter output)
        {
            this.output = output;
            WebApplication.Current = app;
            app.Folder = IO.Path.GetDirectoryName(IO.Path.GetFullPath(xamlPath));
            XElement root = XElement.Load(xamlPath);
            XAttribute cls = root.Attributes().First(a => a.Name.LocalName == "Class");
            Page = (Canvas)Activator.CreateInstance(XamlReader.TypeIn(cls.Value));
            XamlReader.Build(root, Page);
            foreach (string key in app.Scriptable.Keys)
                Subscribe(key, app.Scriptable[key]);
            // Loaded is raised once, on the page root only, before any page time passes; the
            // platform also raises Loaded on the elements inside it.
            Page.OnLoaded();
        }

        public static void Main(string[] args)
        {
            Host host = new Host(args[0], Console.Out);
            string line;
            while ((line = Console.ReadLine()) != null)
                host.Run(line);
        }

        /// <summary>
        /// Runs one command; a failing one prints an error line and the host goes on.
        /// </summary>
        public void Run(string line)
        {
            WebApplication.Current = app;
            string[] w = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0)
                return;
            try
            {
                switch (w[0])
                {
                    case "enter":
                    case "leave":
                        ((UIElement)Element(w[1])).OnMouse(w[0], At(w));
                        break;
                    case "down":
                    case "up":
                    case "move":
                        DependencyObject target = w[0] == "move" && app.Captured != null ? app.Captured : Element(w[1]);
                        for (; target != null; target = target.Parent)
                            ((UIElement)target).OnMouse(w[0], At(w));
                        break;
                    case "key":
                        Page.OnKeyDown(int.Parse(w[1]));
                        break;
                    case "call":
                        Call(w);
                        break;
                    case "wait":
                        app.Advance(double.Parse(w[1], CultureInfo.InvariantCulture));
                        break;
                    case "show":
                        output.WriteLine(w[1] + "." + w[2] + "=" + Text(Show(Element(w[1]), w[2])));
                        break;
                    default:
                        throw new ArgumentException("unknown command " + w[0]);
                }
            }
            catch (Exception e)
            {
                output.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
            }
        }

        DependencyObject Element(string name)
        {
            DependencyObject e = Page.FindName(name) as DependencyObject;
            if (e == null)
                throw new ArgumentException("the page holds no element named " + name);
            return e;
        }

        static Point At(string[] w)
        {
            return w.Length < 4 ? new Point() : new Point(double.Parse(w[2], CultureInfo.InvariantCulture), double.Parse(w[3], CultureInfo.InvariantCulture));
        }

        void Call(string[] w)
        {
            object o = app.Scriptable[w[1]];
            MethodInfo m = o.GetType().GetMethod(w[2]);
            if (m == null || !m.IsDefined(typeof(ScriptableAttribute), false))
                throw new ArgumentException(w[1] + " has no scriptable method " + w[2]);
            ParameterInfo[] ps = m.GetParameters();
            object[] args = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                args[i] = Convert.ChangeType(w[3 + i] == "\"\"" ? "" : w[3 + i], ps[i].ParameterType, CultureInfo.InvariantCulture);
            output.WriteLine("returned " + Text(m.Invoke(o, args)));
        }

        static object Show(DependencyObject e, string property)
        {
            if (property.StartsWith("Canvas."))
                return e.GetValue(XamlReader.Attached(property));
            PropertyInfo p = e.GetType().GetProperty(property, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (p == null)
                throw new ArgumentException(e.Name + " has no property " + property);
            object value = p.GetValue(e);
            MediaElement media = e as MediaElement;
            return property == "Source" && media != null && media.Content != null ? media.Content : value;
        }

        static string Text(object value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        void Subscribe(string key, object o)
        {
            foreach (EventInfo ev in o.GetType().GetEvents())
                if (ev.IsDefined(typeof(ScriptableAttribute), false))
                    ev.AddEventHandler(o, new EventHandler((sender, e) =>
                    {
                        StringBuilder line = new StringBuilder("event " + key + "." + ev.Name);
                        foreach (PropertyInfo p in o.GetType().GetProperties())
                            if (p.IsDefined(typeof(ScriptableAttribute), false))
                                line.Append(" " + p.Name + "=" + Text(p.GetValue(o)));
                        output.WriteLine(line);
                    }));
        }
    }
}
