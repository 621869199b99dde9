/*
 * Runs a timed slideshow that cycles through numbered JPEG images, downloading one per timer tick
 * and sliding it in with one of two storyboards. The timer stops on each tick and restarts only
 * when a storyboard completes, so download and animation never overlap the next tick. The current
 * direction decides which image element receives the download and which animation plays. Each
 * completed animation flips the direction, so the two images take turns.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Browser;

namespace List
{
    public class Page : Canvas
    {
        private const double c_TimerSizeInPoints = 100d;
        private HtmlTimer LoadTimer;
        private Storyboard tlRightToLeft;
        private Storyboard tlLeftToRight;

        Image img1;
        Image img2;

        Downloader dlWorker;

        /// <summary>
        /// "left" loads into img2 and plays right-to-left; any other value loads into img1 and
        /// plays left-to-right.
        /// </summary>
        string sCurrentDirection = "left";
        /// <summary>
        /// Index of the next picture to fetch; starting at 3, the first tick requests
        /// blendcandy3.jpg.
        /// </summary>
        int iCurrentPic = 3;
        int iMaxPics = 7;

        public Page()
        {
            Loaded += new EventHandler(Page_Loaded);

        }

        void Page_Loaded(object sender, EventArgs args)
        {
            img1 = (Image)this.FindName("img1");
            img2 = (Image)this.FindName("img2");

            tlLeftToRight = (Storyboard)this.FindName("tmMoveLeftToRight");
            tlLeftToRight.Completed += new EventHandler(tlLeftToRight_Completed);

            tlRightToLeft = (Storyboard)this.FindName("tmMoveRightToLeft");
            tlRightToLeft.Completed += new EventHandler(tlRightToLeft_Completed);

            dlWorker = new Downloader();
            dlWorker.Completed += new EventHandler(dlWorker_Completed);

            LoadTimer = new HtmlTimer();
            LoadTimer.Interval = 10000;
            LoadTimer.Tick += new System.EventHandler(timer_Completed);
            LoadTimer.Start();
        }

        void dlWorker_Completed(object sender, EventArgs e)
        {
            if (sCurrentDirection == "left")
            {
                img2.SetSource(dlWorker, null);
                // Both storyboards are stopped first so only the chosen animation runs.
                tlLeftToRight.Stop();
                tlRightToLeft.Stop();
                tlRightToLeft.Begin();
                                
            }
            else
            {
                img1.SetSource(dlWorker, null);
                tlRightToLeft.Stop();
                tlLeftToRight.Stop();
                tlLeftToRight.Begin();
            }
        }

        void tlRightToLeft_Completed(object sender, EventArgs e)
        {
            sCurrentDirection = "right";
            LoadTimer.Start();
        }

        void tlLeftToRight_Completed(object sender, EventArgs e)
        {
            sCurrentDirection = "left";
            LoadTimer.Start();
        }
        void timer_Completed(object sender, EventArgs e)
        {
            // No further ticks until a storyboard's Completed handler restarts the timer.
            LoadTimer.Stop();
            // After blendcandy7 the index reaches 8, so this resets it to 1 before building the
            // path.
            if (iCurrentPic > iMaxPics) iCurrentPic = 1;

            string path = "assets/list/blendcandy" + iCurrentPic.ToString() + ".jpg";
            dlWorker.Open("GET", new Uri(path, UriKind.Relative));
            dlWorker.Send();
            iCurrentPic++;
        }
    }
}
