/*
 * Builds a page with a strip of asset thumbnails and a drag slider that scrolls the strip. When
 * the page loads, it looks up its named elements, wires the mouse handlers and starts downloading
 * a zip of thumbnails. When the download completes, each thumbnail and its reflection are filled
 * from the same zip entry, and its holder canvas is made visible. A drag starts on the slider,
 * follows the pointer across the track and ends on release or on leaving the track. The object is
 * registered with the host page's script so script can subscribe to the asset-click event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Browser;

namespace Categories
{
    [Scriptable]
    public class Page : Canvas
    {
        const double c_TimerSizeInPoints = 100;

        HtmlTimer LoadTimer;
        /// <summary>
        /// Position of the slider in the range 0 to total, as set by Update(double).
        /// </summary>
        double value = 0;
        double total = 1000;
        /// <summary>
        /// True from a left-button press on the slider until the release or until the pointer
        /// leaves the track; mouse moves are ignored while it is false.
        /// </summary>
        Boolean mouseDown;
        Canvas canSlider;
        Canvas canAssets;
        Rectangle canSliderContainer;
        TextBlock txtTemp;
        Downloader dlPictures;


        /// <summary>
        /// Raised with an empty EventArgs for a click on any asset, so a script handler cannot tell
        /// which asset was clicked.
        /// </summary>
        [Scriptable]
        public event EventHandler CB_Asset;

        public Page()
        {
            // Registering under this name lets the hosting page's script reach this object and
            // attach to CB_Asset.
            WebApplication.Current.RegisterScriptableObject("CategoryScripts", this);
            this.Loaded += new EventHandler(Page_Loaded);
        }

        /// <summary>
        /// Elements are looked up here rather than in the constructor because the named children
        /// are only available once the page has loaded.
        /// </summary>
        void Page_Loaded(object sender, EventArgs args)
        {
            canSliderContainer = (Rectangle)this.FindName("scrollbar_hollow");
            canSlider = (Canvas)this.FindName("canScrollBarPointer");
            canAssets = (Canvas)this.FindName("canAssets");
            txtTemp = (TextBlock)this.FindName("txtItem1"); ;

            // The relative URI resolves against the location the page was loaded from.
            String sURL = "assets/blendcandy/blendcandy-thumbs.zip";
            dlPictures = new Downloader();
            // The handler is attached before Send so the completion cannot be missed.
            dlPictures.Completed += new EventHandler(dlPictures_Completed);
            dlPictures.Open("GET", new Uri(sURL, UriKind.Relative));
            dlPictures.Send();

            canSlider.MouseLeftButtonDown += new MouseEventHandler(canSlider_MouseLeftButtonDown);
            canSlider.MouseLeftButtonUp += new MouseEventHandler(canSlider_MouseLeftButtonUp);
            // Moves are taken from the track rather than the slider, so the drag follows the
            // pointer even when it outruns the slider.
            canSliderContainer.MouseMove += new MouseEventHandler(canSlider_MouseMove);
            // Leaving the track ends the drag the same way releasing the button does, so a drag
            // never stays active after the pointer leaves.
            canSliderContainer.MouseLeave += new EventHandler(canSlider_MouseLeave);



            // Every child of the asset strip is cast to Canvas, so any other element type there
            // throws while the page is loading.
            for(int i = 0; i < canAssets.Children.Count; i++)
            {
                Canvas ctrlAsset = (Canvas) canAssets.Children[i];
                ctrlAsset.MouseLeftButtonUp += new MouseEventHandler(childAsset_MouseLeftButtonUp);
            }

        }

        /// <summary>
        /// Each of the eleven groups fills an image and its reflection from the same zip entry,
        /// then shows the holder canvas. Because everything sits in one try block, the first
        /// missing element or entry skips all the groups after it, and no error is reported.
        /// </summary>
        void dlPictures_Completed(Object sender, EventArgs e)
        {
            try
            {
                Image i = (Image)this.FindName("image1");
                i.SetSource(dlPictures, "boxy.png");

                i = (Image)this.FindName("reflection1");
                i.SetSource(dlPictures, "boxy.png");

                Canvas c = (Canvas)this.FindName("canBoxy");
                c.Visibility = System.Windows.Visibility.Visible;

                i = (Image)this.FindName("image2");
                i.SetSource(dlPictures, "doobythepenguin.png");

                i = (Image)this.FindName("reflection2");
                i.SetSource(dlPictures, "doobythepenguin.png");

                c = (Canvas)this.FindName("canDooby");
                c.Visibility = System.Windows.Visibility.Visible;

                i = (Image)this.FindName("image3");
                i.SetSource(dlPictures, "Television.png");

                i = (Image)this.FindName("reflection3");
                i.SetSource(dlPictures, "Television.png");

                c = (Canvas)this.FindName("canTelevision");
                c.Visibility = System.Windows.Visibility.Visible;

                i = (Image)this.FindName("image4");
                i.SetSource(dlPictures, "8Ball.png");

                i = (Image)this.FindName("reflection4");
                i.SetSource(dlPictures, "8Ball.png");

                c = (Canvas)this.FindName("can8Ball");
                c.Visibility = System.Windows.Visibility.Visible;

                i = (Image)this.FindName("image5");
                i.SetSource(dlPictures, "OrangeBox.png");

                i = (Image)this.FindName("reflection5");
                i.SetSource(dlPictures, "OrangeBox.png");

                c = (Canvas)this.FindName("canOrangeBox");
                c.Visibility = System.Windows.Visibility.Visible;

                i = (Image)this.FindName("image6");
                i.SetSource(dlPictures, "Popcorn.png");

                i = (Image)this.FindName("reflection6");
                i.SetSource(dlPictures, "Popcorn.png");

                c = (Canvas)this.FindName("canPopcorn");
                c.Visibility = System.Windows.Visibility.Visible;

                i = (Image)this.FindName("image7");
                i.SetSource(dlPictures, "directorsChair.png");

                i = (Image)this.FindName("reflection7");
                i.SetSource(dlPictures, "directorsChair.png");

                c = (Canvas)this.FindName("canDirectorsChair");
                c.Visibility = System.Windows.Visibility.Visible;

                i = (Image)this.FindName("image8");
                i.SetSource(dlPictures, "ClapperBoard.png");

                i = (Image)this.FindName("reflection8");
                i.SetSource(dlPictures, "ClapperBoard.png");

                c = (Canvas)this.FindName("canClapperBoard");
                c.Visibility = System.Windows.Visibility.Visible;

                i = (Image)this.FindName("image9");
                i.SetSource(dlPictures, "GreenRoundButton.png");

                i = (Image)this.FindName("reflection9");
                i.SetSource(dlPictures, "GreenRoundButton.png");

                c = (Canvas)this.FindName("canGreenCircularButton");
                c.Visibility = System.Windows.Visibility.Visible;

                i = (Image)this.FindName("image10");
                i.SetSource(dlPictures, "Stars.png");

                i = (Image)this.FindName("reflection10");
                i.SetSource(dlPictures, "Stars.png");

                c = (Canvas)this.FindName("canStars");
                c.Visibility = System.Windows.Visibility.Visible;

                i = (Image)this.FindName("image11");
                i.SetSource(dlPictures, "FlashingLight.png");

                i = (Image)this.FindName("reflection11");
                i.SetSource(dlPictures, "FlashingLight.png");

                c = (Canvas)this.FindName("canFlashingLights");
                c.Visibility = System.Windows.Visibility.Visible;


            }
            catch (Exception)
            {

            }
        }

        void childAsset_MouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            if (CB_Asset != null)
                CB_Asset(this, new EventArgs());
            
        }



        /// <summary>
        /// The slider's left edge is placed 65 units left of the pointer, and the strip moves the
        /// opposite way. For a pointer at x = 200, the slider goes to 135 and the strip to 145 -
        /// 200 = -55. Pointer positions outside 103 to 856 (exclusive) leave both where they are.
        /// </summary>
        void canSlider_MouseMove(object sender, MouseEventArgs e)
        {
            
            if (!mouseDown) return;
            double dX = e.GetPosition(this).X;
            if(dX > 103 && dX < 856)
            {
                canSlider.SetValue(Canvas.LeftProperty, dX - 65);
                if(dX > 64 && dX < 915)
                    canAssets.SetValue(Canvas.LeftProperty, 145 - dX);
            }
        }

        void canSlider_MouseLeave(object sender, EventArgs e)
        {
            Rectangle cnvGlobe = (Rectangle)sender;
            mouseDown = false;
            canSliderContainer.ReleaseMouseCapture();
        }

        void canSlider_MouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            Canvas cnvGlobe = (Canvas)sender;
            mouseDown = false;
            canSliderContainer.ReleaseMouseCapture();

        }

        /// <summary>
        /// Capturing the mouse on the track keeps move and leave events coming to the track during
        /// the drag.
        /// </summary>
        void canSlider_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            Canvas cnvGlobe = (Canvas)sender;
            mouseDown = true;
            canSliderContainer.CaptureMouse();

        }

        void Update()
        {
            Rectangle r = (Rectangle)canSlider.Children[2];
            double r1 = value *  r.Width / total;

            if (r1 < 1)
                r1 = 0;
        }

        /// <summary>
        /// Clamps position to the track width, then scales it to the 0 to total range. With a width
        /// of 800 and a position of 400, value becomes 400 * 1000 / 800 = 500; a negative position
        /// gives 0, and 900 is clamped to 800, giving 1000.
        /// </summary>
        void Update(double position)
        {
            if (position < 0)
                position = 0;
            if (position > canSliderContainer.Width)
                position = canSliderContainer.Width;
            value = position * total / canSliderContainer.Width;
            Update();
        }

        void timer_Completed(object sender, EventArgs e)
        {

        }

    }
}
