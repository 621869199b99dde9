#pragma warning disable 1591

namespace mediaView {
    
    
    /// <summary>
    /// Page
    /// </summary>
    public partial class Page : System.Windows.Controls.Canvas {
        private System.Windows.Controls.Canvas can1;
        private System.Windows.Shapes.Rectangle but1;
        private System.Windows.Shapes.Rectangle butSel1;
        private System.Windows.Controls.Canvas ico1;
        private System.Windows.Controls.Canvas can2;
        private System.Windows.Shapes.Rectangle but2;
        private System.Windows.Shapes.Rectangle butSel2;
        private System.Windows.Controls.Canvas ico2;
        private System.Windows.Controls.Canvas can3;
        private System.Windows.Shapes.Rectangle but3;
        private System.Windows.Shapes.Rectangle butSel3;
        private System.Windows.Controls.Canvas ico3;

        /// <summary>
        /// Each lookup yields null if no element has that name or the element is another type, since
        /// "as" never throws.
        /// </summary>
        private void InitializeComponent() {
            can1 = this.FindName("can1") as System.Windows.Controls.Canvas;
            but1 = this.FindName("but1") as System.Windows.Shapes.Rectangle;
            butSel1 = this.FindName("butSel1") as System.Windows.Shapes.Rectangle;
            ico1 = this.FindName("ico1") as System.Windows.Controls.Canvas;
            can2 = this.FindName("can2") as System.Windows.Controls.Canvas;
            but2 = this.FindName("but2") as System.Windows.Shapes.Rectangle;
            butSel2 = this.FindName("butSel2") as System.Windows.Shapes.Rectangle;
            ico2 = this.FindName("ico2") as System.Windows.Controls.Canvas;
            can3 = this.FindName("can3") as System.Windows.Controls.Canvas;
            but3 = this.FindName("but3") as System.Windows.Shapes.Rectangle;
            butSel3 = this.FindName("butSel3") as System.Windows.Shapes.Rectangle;
            ico3 = this.FindName("ico3") as System.Windows.Controls.Canvas;
        }
    }
}

#pragma warning restore 1591
