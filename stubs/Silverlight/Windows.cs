// Stand-in for the Silverlight 1.1 plug-in (System.Windows): only the members the parts call, plus
// what the host (Host.cs) needs to drive them. Nothing is drawn; time passes only on the page clock.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Windows.Controls;
using System.Windows.Input;

namespace System.Windows
{
    /// <summary>
    /// The plug-in's instance for one loaded page: its scriptable objects, its folder, the mouse
    /// capture and the page clock, a queue of due work run only when the host advances time.
    /// </summary>
    public class WebApplication
    {
        [ThreadStatic]
        static WebApplication current;
        public static WebApplication Current { get { return current; } internal set { current = value; } }

        internal readonly Dictionary<string, object> Scriptable = new Dictionary<string, object>();
        internal string Folder;
        internal UIElement Captured;
        internal double Now;
        readonly List<KeyValuePair<double, Action>> due = new List<KeyValuePair<double, Action>>();

        public void RegisterScriptableObject(string scriptKey, object instance)
        {
            Scriptable[scriptKey] = instance;
        }

        internal void After(double milliseconds, Action work)
        {
            // Work due at the same time runs in the order it was queued.
            int i = due.FindLastIndex(d => d.Key <= Now + milliseconds) + 1;
            due.Insert(i, new KeyValuePair<double, Action>(Now + milliseconds, work));
        }

        internal void Advance(double milliseconds)
        {
            double end = Now + milliseconds;
            while (due.Count > 0 && due[0].Key <= end)
            {
                KeyValuePair<double, Action> next = due[0];
                due.RemoveAt(0);
                Now = next.Key;
                next.Value();
            }
            Now = end;
        }

        internal byte[] Read(Uri uri)
        {
            if (!uri.IsAbsoluteUri)
                return File.ReadAllBytes(System.IO.Path.Combine(Folder, uri.OriginalString));
            if (uri.IsFile)
                return File.ReadAllBytes(uri.LocalPath);
            using (HttpClient http = new HttpClient())
                return http.GetByteArrayAsync(uri).Result;
        }
    }

    public class DependencyProperty
    {
        internal readonly Type Type;
        internal readonly object Default;

        internal DependencyProperty(Type type, object defaultValue)
        {
            Type = type;
            Default = defaultValue;
        }
    }

    public class DependencyObject
    {
        readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();
        // Everything below this object: children, resources, transforms.
        readonly List<DependencyObject> owned = new List<DependencyObject>();

        public string Name { get; set; }
        public DependencyObject Parent { get; private set; }

        public object GetValue(DependencyProperty property)
        {
            object value;
            return values.TryGetValue(property, out value) ? value : property.Default;
        }

        public void SetValue(DependencyProperty property, object value)
        {
            // The value is converted to the property's type, so the string "12" is stored as 12.0
            // for Canvas.Left; the platform's SetValue rejects a value of the wrong type instead.
            values[property] = Convert.ChangeType(value, property.Type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Searches the whole tree this object belongs to, from its root.
        /// </summary>
        public object FindName(string name)
        {
            DependencyObject root = this;
            while (root.Parent != null)
                root = root.Parent;
            return root.Find(name);
        }

        DependencyObject Find(string name)
        {
            if (Name == name)
                return this;
            foreach (DependencyObject o in owned)
            {
                DependencyObject found = o.Find(name);
                if (found != null)
                    return found;
            }
            return null;
        }

        internal void Own(DependencyObject child)
        {
            child.Parent = this;
            owned.Add(child);
        }
    }

    public enum Visibility { Visible, Collapsed }

    public struct Point
    {
        public double X;
        public double Y;

        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }
    }

    public struct Duration
    {
        readonly TimeSpan timeSpan;

        public Duration(TimeSpan timeSpan)
        {
            this.timeSpan = timeSpan;
        }

        public TimeSpan TimeSpan { get { return timeSpan; } }

        public static implicit operator Duration(TimeSpan timeSpan)
        {
            return new Duration(timeSpan);
        }
    }

    public class UIElement : DependencyObject
    {
        public double Opacity { get; set; } = 1;
        public Visibility Visibility { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }

        public event EventHandler Loaded;
        public event MouseEventHandler MouseEnter;
        public event EventHandler MouseLeave;
        public event MouseEventHandler MouseLeftButtonDown;
        public event MouseEventHandler MouseLeftButtonUp;
        public event MouseEventHandler MouseMove;
        public event KeyboardEventHandler KeyDown;

        public void CaptureMouse()
        {
            WebApplication.Current.Captured = this;
        }

        public void ReleaseMouseCapture()
        {
            if (WebApplication.Current.Captured == this)
                WebApplication.Current.Captured = null;
        }

        internal void OnLoaded()
        {
            if (Loaded != null) Loaded(this, EventArgs.Empty);
        }

        internal void OnKeyDown(int key)
        {
            if (KeyDown != null) KeyDown(this, new KeyboardEventArgs(key));
        }

        internal void OnMouse(string action, Point at)
        {
            MouseEventHandler handler = action == "enter" ? MouseEnter : action == "down" ? MouseLeftButtonDown
                : action == "up" ? MouseLeftButtonUp : action == "move" ? MouseMove : null;
            if (handler != null)
                handler(this, new MouseEventArgs(at));
            else if (action == "leave" && MouseLeave != null)
                MouseLeave(this, EventArgs.Empty);
        }
    }

    public class Downloader : DependencyObject
    {
        Uri uri;
        internal string From;
        internal byte[] Bytes;

        public event EventHandler DownloadProgressChanged;
        public event EventHandler Completed;

        /// <summary>
        /// The verb is ignored here, where the platform's downloader accepts only GET.
        /// </summary>
        public void Open(string verb, Uri uri)
        {
            this.uri = uri;
        }

        public void Send()
        {
            Uri sent = uri;
            WebApplication app = WebApplication.Current;
            app.After(0, () =>
            {
                Bytes = app.Read(sent);
                From = sent.OriginalString;
                // Progress is reported once, after all bytes are read at the queued time, where
                // the platform reports it as bytes arrive.
                if (DownloadProgressChanged != null) DownloadProgressChanged(this, EventArgs.Empty);
                if (Completed != null) Completed(this, EventArgs.Empty);
            });
        }
    }
}
