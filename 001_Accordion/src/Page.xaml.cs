/*
 * Builds an accordion from the numbered child canvases of mainCanvas and lets page script react to
 * clicks on it. When the page loads, each pane number gets a mouse-enter handler on its text
 * overlay and a Pane record holding its storyboards, navigation canvas, band path and image. A zip
 * is then downloaded and each pane's image is filled from it. Hovering a pane collapses the one
 * shown before and expands the new one. Clicking a navigation canvas records its name and raises a
 * script-visible event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Browser;
using System.Collections.Generic;

namespace Accordion
{
    /// <summary>
    /// Together with the registration in the constructor, the Scriptable members below can be
    /// reached from HTML script under the name AccordionScripts.
    /// </summary>
    [Scriptable]
    public class Page : Canvas
    {
        // define the startup height of the timer
        const double c_TimerSizeInPoints = 100;

        // declare variables
        int currentlyShowingPane = 0;
        int lastPane = 0;
        int animateFromPane = 0;
        int animateToPane = 0;
        double topBegin = 6.67;
        /// <summary>
        /// panes[i] holds pane number i + 1, so a pane number taken from an element name or from
        /// currentlyShowingPane is reduced by one before indexing; currentlyShowingPane is 0 while
        /// no pane is expanded.
        /// </summary>
        List <Pane> panes = new List<Pane> ();
        HtmlTimer LoadTimer;
        Downloader dlPictures;

        public Page()
        {
            // HTML -> SL functions
            WebApplication.Current.RegisterScriptableObject("AccordionScripts", this);

            // Load
            this.Loaded += new EventHandler(Page_Loaded);
        }

        /// <summary>
        /// Child indexes 1 to Count - 1 are treated as pane numbers, so every element name suffixed
        /// with those numbers must exist; the casts accept null, but attaching a handler to a
        /// missing element throws.
        /// </summary>
        void Page_Loaded(object sender, EventArgs args)
        {
            // load up the elements
            Canvas mainCanvas = (Canvas)this.FindName("mainCanvas");

            // events for mouse enter
            for (int i = 1; i < mainCanvas.Children.Count; i++)
            {
                // get the child for text overlay
                Canvas canDescription = (Canvas)mainCanvas.FindName("canText" + i.ToString());

                // add events
                canDescription.MouseEnter += new MouseEventHandler(canText_MouseEnter);

                // get the child for animation
                Canvas paneObj = (Canvas)mainCanvas.FindName("canPane" + i.ToString());
                // Records the pane's starting Canvas.Top as laid out in the markup.
                double top = (double) paneObj.GetValue(Canvas.TopProperty);

                // create object for animation
                Pane pane = new Pane ();
                pane.top = top;
                pane.animator = (Storyboard)this.FindName("tlAnimatePane" + i.ToString());
                pane.animator.Completed += new EventHandler(pane.sbAnimator_Completed);
                pane.deAnimator = (Storyboard)this.FindName("tlDeAnimatePane" + i.ToString());
                pane.deAnimator.Completed += new EventHandler(pane.sbDeAnimator_Completed);

                // navigation
                pane.canNavigate = (Canvas)mainCanvas.FindName("canNavigate" + i.ToString());
                pane.canNavigate.MouseLeftButtonDown += new MouseEventHandler(canNavigate_MouseLeftButtonDown);
                
                // pane
                pane.txtPane = (Path)this.FindName("txtBand" + i.ToString());

                // pane image
                pane.thumbPic = (Image)this.FindName("image" + i.ToString());

                // panes
                panes.Add(pane);
            }

            // save last pane int
            lastPane = mainCanvas.Children.Count - 1;

            // retrieve images
            string dlPath = "assets/accordion/Accordion.zip";
            // The zip path is relative to the page; images are pulled out of it only after
            // Completed fires.
            dlPictures = new Downloader();
            dlPictures.Completed += new EventHandler(dlPictures_Completed);
            dlPictures.Open("GET", new Uri(dlPath, UriKind.Relative));
            dlPictures.Send();
        }

        /// <summary>
        /// The part for panes[i] is named with i + 1, so panes[0] reads Accordian1.jpg. The catch
        /// covers the whole loop, so the first failing part stops the loop and leaves that image
        /// and all later ones unset, with no error raised.
        /// </summary>
        void dlPictures_Completed(object sender, EventArgs e)
        {
            try
            {
                // loop through panes
                for (int i = 0; i < this.panes.Count; i++)
                {
                    // load pane image
                    panes[i].thumbPic.SetSource(this.dlPictures, "Accordian" + (i + 1).ToString() + ".jpg");
                }

            }catch(Exception){}
        }

        /// <summary>
        /// Script subscribes here and, when the event fires, reads NavigateAction and
        /// NavigateValue.
        /// </summary>
        [Scriptable]
        public event EventHandler CB_NavigateTo;
        [Scriptable]
        public string NavigateAction { get { return _navigateAction; } }
        [Scriptable]
        public string NavigateValue { get { return _navigateValue; } }
        private string _navigateAction;
        private string _navigateValue;
        /// <summary>
        /// Both values are set to the clicked canvas's name, such as canNavigate2, before the event
        /// is raised; nothing is raised when no handler is attached.
        /// </summary>
        private void canNavigate_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            Canvas canNav = (Canvas)sender;
            _navigateAction = canNav.Name;
            _navigateValue = canNav.Name;
            if (CB_NavigateTo != null) CB_NavigateTo(this, new EventArgs());
        }

        #region LoadPanes
        /// <summary>
        /// The pane number comes from the overlay's parent name: canPane3 gives 3, which selects
        /// panes[2]. A parent whose name does not reduce to digits makes ToInt32 throw.
        /// </summary>
        private void canText_MouseEnter(object sender, MouseEventArgs e)
        {
            // get the canvas object
            Canvas clickedPanel = (Canvas)sender;
            Canvas panelObj = (Canvas)clickedPanel.Parent;
            
            // get the selected panel and check we are not clicking the same one
            int newChosPane = System.Convert.ToInt32(panelObj.Name.Replace("canPane",""));
            // Hovering the pane already shown does nothing, so its expansion is not restarted.
            if (newChosPane != currentlyShowingPane)
            {

                // account for the last panel
                if (currentlyShowingPane != 0)
                {
                    // The expand storyboard is stopped before the collapse starts, so the two do
                    // not drive the same pane at once; Stop before Begin replays each storyboard
                    // from its start.
                    this.panes[currentlyShowingPane - 1].animator.Stop();
                    this.panes[currentlyShowingPane - 1].deAnimator.Stop();
                    this.panes[currentlyShowingPane - 1].deAnimator.Begin();
                    this.panes[currentlyShowingPane - 1].txtPane.Visibility = Visibility.Collapsed;
                }

                // animate clicked panel
                this.panes[newChosPane - 1].animator.Stop();
                this.panes[newChosPane - 1].animator.Begin();
                this.panes[newChosPane - 1].txtPane.Visibility = Visibility.Visible;

                // save chosen pane
                currentlyShowingPane = newChosPane;
            }
        }
        #endregion

        #region Timer

        /// <summary>
        /// Stops LoadTimer once its completion is reported.
        /// </summary>
        private void timer_Completed(object sender, EventArgs e)
        {
            LoadTimer.Stop();
        }

        #endregion
    }

    /// <summary>
    /// Per-pane elements, each found in Page_Loaded by the same numeric suffix.
    /// </summary>
    public class Pane
    {
        public double top;
        public Storyboard animator;
        public Storyboard deAnimator;
        public Canvas canNavigate;
        public Path txtPane;
        public Image thumbPic;

        /// <summary>
        /// Both completion handlers are attached for every pane but do nothing.
        /// </summary>
        public void sbAnimator_Completed(object sender, EventArgs e){}
        public void sbDeAnimator_Completed(object sender, EventArgs e){}
    }
}
