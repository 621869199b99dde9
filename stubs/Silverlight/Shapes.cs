// Stand-in for the Silverlight 1.1 plug-in (System.Windows.Shapes): shapes keep their values; nothing is drawn.
using System.Windows.Media;

namespace System.Windows.Shapes
{
    public class Shape : UIElement
    {
        public Brush Fill { get; set; }
        public double StrokeThickness { get; set; } = 1;
    }

    public class Rectangle : Shape { }

    public class Ellipse : Shape { }

    public class Path : Shape { }
}
