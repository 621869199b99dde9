namespace mediaView {
public class Page : System.Windows.Controls.Canvas {
	private System.Windows.Shapes.Rectangle but1;
	private System.Windows.Shapes.Rectangle but2;
	private System.Windows.Shapes.Rectangle but3;
	private System.Windows.Shapes.Rectangle butSel;
	private System.Windows.Controls.Canvas ico3;
	private System.Windows.Controls.Canvas ico1;
	/// <summary>
	/// Each lookup yields null if no element has that name or the element is another type, since
	/// "as" never throws.
	/// </summary>
	private void InitializeComponent() {
		this.but1 = this.FindName("but1") as System.Windows.Shapes.Rectangle;
		this.but2 = this.FindName("but2") as System.Windows.Shapes.Rectangle;
		this.but3 = this.FindName("but3") as System.Windows.Shapes.Rectangle;
		this.butSel = this.FindName("butSel") as System.Windows.Shapes.Rectangle;
		this.ico3 = this.FindName("ico3") as System.Windows.Controls.Canvas;
		this.ico1 = this.FindName("ico1") as System.Windows.Controls.Canvas;
	}
	public Page() {
		// Element lookup waits for Loaded, so the fields stay null until the layout has loaded.
		this.Loaded += Page_Loaded;
	}
	private void Page_Loaded(object sender, System.EventArgs args) {
		InitializeComponent();
	}
}}
