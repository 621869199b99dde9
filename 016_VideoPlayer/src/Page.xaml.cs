/*
 * Runs a small video player page. On load it wires click handlers to the play canvas, the movie
 * element and three navigation canvases, then downloads a zip of thumbnails and fills image1 to
 * image3 from it. Clicking the play canvas shows "loading" and downloads a second zip; once that
 * completes, the clip inside is set on the movie element, which replaces the play canvas and
 * plays. When playback ends the play canvas returns. Clicking a navigation canvas stores its name
 * and raises a scriptable event for page script.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Browser;


namespace VideoPlayer
{
    [Scriptable()]
    public class Page : Canvas
    {
        const double c_TimerSizeInPoints = 100;

        private HtmlTimer LoadTimer;
        private Downloader dlPictures;
        private Downloader dlVideo;

        [Scriptable]
        public event EventHandler CB_NavigateTo;
        /// <summary>
        /// These two fields are only set by navigation clicks, where both get the clicked canvas
        /// name; they stay null before the first click.
        /// </summary>
        private string _navigateAction;
        private string _navigateValue;
        private System.Windows.Controls.MediaElement meMovie;
        private System.Windows.Controls.Canvas canPlay;


        [Scriptable]
        public string NavigateAction
        {
            get { return _navigateAction; }

        }

        [Scriptable]
        public string NavigateValue
        {
            get { return _navigateValue; }

        }


        public Page()
        {
            // Registering under this name lets page script reach the scriptable event and
            // properties. Element lookups happen later, in Page_Loaded.
            WebApplication.Current.RegisterScriptableObject("VideoPlayerScripts", this);

            Loaded += new System.EventHandler(Page_Loaded);

        }


        private void Page_Loaded(object sender, EventArgs args)
        {
     

            // ************************
            // get all element handles to attach handlers

            canPlay = (System.Windows.Controls.Canvas)FindName("canPlay");
            canPlay.MouseLeftButtonDown += new System.Windows.Input.MouseEventHandler(canMovie_MouseLeftButtonDown);

            meMovie = (MediaElement)FindName("meMovie");
            meMovie.MediaEnded += new System.EventHandler(meMovie_MediaEnded);

            // Expects canNavigate1 to canNavigate3 to exist; a missing one makes the cast yield
            // null and attaching the handler throws.
            for (int ii = 1; ii <= 3; ii++)
            {
                Canvas canNavigate = (System.Windows.Controls.Canvas)FindName("canNavigate" + ii);
                canNavigate.MouseLeftButtonDown += new System.Windows.Input.MouseEventHandler(canText_MouseLeftButtonDown);
            }
  

            string file = "assets/videos/video-thumbs.zip";
            dlPictures = new System.Windows.Downloader();
            dlPictures.Completed += new System.EventHandler(dlPictures_Completed);
            dlPictures.Open("GET", new System.Uri(file, UriKind.Relative));
            dlPictures.Send();
        }


        void meMovie_MediaEnded(object sender, EventArgs e)
        {
            // Hiding the movie and showing the play canvas restores the state before the click, so
            // the next click downloads the clip again with a new downloader.
            meMovie.Stop();
            meMovie.Visibility = Visibility.Collapsed;
            canPlay.Visibility = Visibility.Visible;
        }

        void canMovie_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            // 2 is the text that is to be changed
            TextBlock tb = (TextBlock)canPlay.Children[2];
            tb.Text = "loading";
            string file = "assets/videos/sampleVideo.zip";
            // The clip has its own downloader, so a click before the thumbnails finish leaves
            // dlPictures to them.
            dlVideo = new System.Windows.Downloader();
            dlVideo.Completed += new System.EventHandler(dlVideo_Completed);
            dlVideo.Open("GET", new System.Uri(file, UriKind.Relative));
            dlVideo.Send();
        }


        void canText_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            Canvas can = (Canvas)sender;
            _navigateAction = can.Name;
            _navigateValue = can.Name;
            // Script handlers read NavigateAction and NavigateValue during this call; with no
            // subscriber the click only updates the fields.
            if (CB_NavigateTo != null) CB_NavigateTo(this, new EventArgs());

        }

        private void dlPictures_Completed(object sender, System.EventArgs e)
        {
            try
            {
                for (int ii = 0; ii < 3; ii++)
                {
                    int n = ii + 1;
                    Image img = (System.Windows.Controls.Image)FindName("image" + n);
                    // Takes the parts video1.jpg to video3.jpg out of the downloaded zip; if one
                    // throws, the loop exits into the catch and later images stay unset.
                    img.SetSource(dlPictures, "video" + n + ".jpg");
                }
            }
            catch (Exception)
            {
            }
        }

        private void dlVideo_Completed(object sender, System.EventArgs e)
        {
            try
            {
                meMovie.SetSource(dlVideo, "sampleVideo.wmv");
                // 2 is the text that is to be changed
                TextBlock tb = (TextBlock)canPlay.Children[2];
                tb.Text = "Click to Play";
                // The source is set before the visibility swap, so if SetSource throws, control
                // jumps to the catch and the play canvas stays shown with "loading".
                canPlay.Visibility = Visibility.Collapsed;
                meMovie.Visibility = Visibility.Visible;
                meMovie.Play();
            }
            catch (Exception)
            {
            }
        }




        void timer_Completed(object sender, EventArgs e)
        {

        }


    }
}
