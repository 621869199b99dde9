/*
 * Code-behind for a canvas page that builds its XAML-declared content only once the canvas raises
 * Loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace MediaCoverFlow
{
    public partial class Page : Canvas
    {
        public Page()
        {
            // InitializeComponent therefore runs in the handler rather than in the constructor.
            this.Loaded += new EventHandler(Page_Loaded);
        }

        private void Page_Loaded(object sender, EventArgs args)
        {
            // Required to initialize variables
            InitializeComponent();
        }
    }
}
