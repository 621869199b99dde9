// Stand-in for the Silverlight 1.1 plug-in (System.Windows.Input): the mouse and keyboard events the host raises.
using System.Windows.Controls;

namespace System.Windows.Input
{
    public delegate void MouseEventHandler(object sender, MouseEventArgs e);

    public delegate void KeyboardEventHandler(object sender, KeyboardEventArgs e);

    public class MouseEventArgs : EventArgs
    {
        readonly Point at;

        internal MouseEventArgs(Point at)
        {
            this.at = at;
        }

        /// <summary>
        /// The page point less the element's offset on the page (Canvas.Left/Top summed up its parents).
        /// </summary>
        public Point GetPosition(UIElement relativeTo)
        {
            Point p = at;
            for (DependencyObject e = relativeTo; e != null; e = e.Parent)
            {
                p.X -= (double)e.GetValue(Canvas.LeftProperty);
                p.Y -= (double)e.GetValue(Canvas.TopProperty);
            }
            return p;
        }
    }

    public class KeyboardEventArgs : EventArgs
    {
        internal KeyboardEventArgs(int key)
        {
            Key = key;
        }

        /// <summary>
        /// The platform's key code: A is 30, Enter 3, Space 9, Backspace 1.
        /// </summary>
        public int Key { get; private set; }
    }
}
