// Stand-in for the Silverlight 1.1 plug-in: namespaces the parts only name in a using.
namespace System.Windows.Documents { internal class Placeholder { } }
namespace System.Windows.Ink { internal class Placeholder { } }
namespace System.Windows.Graphics { internal class Placeholder { } }
namespace System.Windows.Threading { internal class Placeholder { } }
namespace System.Windows.Controls.Primitives { internal class Placeholder { } }
namespace System.Windows.Automation { internal class Placeholder { } }
namespace System.Windows.Interop { internal class Placeholder { } }
namespace System.Windows.Markup { internal class Placeholder { } }
