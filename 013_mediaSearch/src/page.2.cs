using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace mediaSearch
{
	public class Page : Canvas
	{
        /// <summary>
        /// id="outerSearch"
        /// </summary>
        private System.Windows.Shapes.Rectangle outerSearch;
        /// <summary>
        /// id="innerSearch"
        /// </summary>
        private System.Windows.Shapes.Rectangle innerSearch;
        /// <summary>
        /// id="magnify"
        /// </summary>
        private System.Windows.Controls.Canvas magnify;

        /// <summary>
        /// Each field is null if no element has that name or its type differs.
        /// </summary>
        private void InitializeComponent()
        {
            outerSearch = this.FindName("outerSearch") as System.Windows.Shapes.Rectangle;
            innerSearch = this.FindName("innerSearch") as System.Windows.Shapes.Rectangle;
            magnify = this.FindName("magnify") as System.Windows.Controls.Canvas;
        }
        public Page()
		{
			this.Loaded += new System.EventHandler(Page_Loaded);
		}

        void Page_Loaded(object sender, EventArgs args)
        {
            // Runs on Loaded rather than in the constructor, so the named elements can be found;
            // until then all three fields stay null.
            InitializeComponent();
            // Required to initialize variables
        }
	}
}
