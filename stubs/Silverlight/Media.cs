// Stand-in for the Silverlight 1.1 plug-in (System.Windows.Media and .Animation): brushes and transforms
// keep their values; storyboards animate nothing but run their duration on the page clock.
namespace System.Windows.Media
{
    public struct Color
    {
        public byte A;
        public byte R;
        public byte G;
        public byte B;

        public static Color FromRgb(byte r, byte g, byte b)
        {
            return new Color { A = 255, R = r, G = g, B = b };
        }
    }

    public class Brush : DependencyObject { }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }

        public override string ToString()
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}", Color.R, Color.G, Color.B);
        }
    }

    public class Transform : DependencyObject { }

    /// <summary>
    /// Its transforms are the objects below it, found by name.
    /// </summary>
    public class TransformGroup : Transform { }

    public class ScaleTransform : Transform
    {
        public double ScaleX { get; set; } = 1;
        public double ScaleY { get; set; } = 1;
    }

    public class SkewTransform : Transform
    {
        public double AngleY { get; set; }
    }

    public class RotateTransform : Transform
    {
        public double Angle { get; set; }
    }

    public class TranslateTransform : Transform
    {
        public double X { get; set; }
        public double Y { get; set; }
    }
}

namespace System.Windows.Media.Animation
{
    public struct RepeatBehavior
    {
        internal bool forever;

        public static RepeatBehavior Forever { get { return new RepeatBehavior { forever = true }; } }
    }

    public class Storyboard : DependencyObject
    {
        int run;
        bool running;

        public Duration Duration { get; set; }
        public RepeatBehavior RepeatBehavior { get; set; }
        public bool AutoReverse { get; set; }

        public event EventHandler Completed;

        internal string State { get { return running ? "running" : "stopped"; } }

        /// <summary>
        /// Starts it over; Completed comes after its Duration unless it is stopped first or repeats forever.
        /// </summary>
        public void Begin()
        {
            int begun = ++run;
            running = true;
            if (RepeatBehavior.forever)
                return;
            WebApplication.Current.After(Duration.TimeSpan.TotalMilliseconds, () =>
            {
                if (begun != run)
                    return;
                running = false;
                if (Completed != null) Completed(this, EventArgs.Empty);
            });
        }

        public void Stop()
        {
            run++;
            running = false;
        }
    }
}
