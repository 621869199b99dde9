/*
 * Cycles a headline through ten messages in a loop of wait, fade out, swap text, fade in. After
 * loading, the page finds the headline and both storyboards by name and starts the timer. Each
 * tick stops the timer and plays the fade-out; its completion loads the next message and plays the
 * fade-in, whose completion restarts the timer. The timer stays stopped while either animation
 * runs, so each wait begins only once the text is fully shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Browser;


namespace RotatingMarquee
{
    public partial class Page : Canvas
    {
        private TextBlock txtHeadline;
        private Storyboard sbTxtFadeIn;
        private Storyboard sbTxtFadeOut;
        private HtmlTimer LoadTimer;
        /// <summary>
        /// Number of the next message to show, kept in 1 to 10 by loadMessage.
        /// </summary>
        private int iCurrentMessage;

        public Page()
        {
            // Starting at 1 makes the first fade-out reveal message 1.
            iCurrentMessage = 1;
            this.Loaded += new EventHandler(Page_Loaded); 
        }

        private void Page_Loaded(object sender, EventArgs args)
        {
            txtHeadline = (TextBlock)this.FindName("txtHeadline");
            sbTxtFadeIn = (Storyboard)this.FindName("tlFadeIn");
            // Each handler is attached once here, so every finished storyboard drives the next
            // step of the loop.
            sbTxtFadeIn.Completed += new EventHandler(sbTxtFadeIn_Completed);
            sbTxtFadeOut = (Storyboard)this.FindName("tlFadeOut");
            sbTxtFadeOut.Completed += new EventHandler(sbTxtFadeOut_Completed);

            this.LoadTimer = new HtmlTimer();
            this.LoadTimer.Interval = 5000;
            this.LoadTimer.Tick += new EventHandler(timer_Completed);
            //at the beginning, wait 5 seconds
            this.LoadTimer.Start();
        }

        private void sbTxtFadeOut_Completed(object sender, EventArgs e)
        {
            //the animation for fading out is complete.
            this.loadMessage();

            // Stopping first resets the storyboard, so Begin plays the fade-in from its start on
            // every cycle.
            sbTxtFadeIn.Stop();

            //start the animation for fadein
            sbTxtFadeIn.Begin();
        }

        private void sbTxtFadeIn_Completed(object sender, EventArgs e)
        {
            this.LoadTimer.Start();
        }

        private void timer_Completed(object sender, EventArgs e)
        {
            //break timer
            LoadTimer.Stop();

            //fade out animation
            sbTxtFadeOut.Stop();
            sbTxtFadeOut.Begin();

            //the rest is in sbTxtFadeOut_Completed..
        }
        private void loadMessage()
        {
            // After message 10 is shown the counter is 11, so the eleventh call resets it and
            // shows message 1 again.
            if (iCurrentMessage > 10)
                iCurrentMessage = 1;

            string s = "";

            switch (iCurrentMessage)
            {
                case 1:
                    s = "message 1";
                    break;
                case 2:
                    s = "message 2";
                    break;
                case 3:
                    s = "message 3";
                    break;
                case 4:
                    s = "message 4";
                    break;
                case 5:
                    s = "message 5";
                    break;
                case 6:
                    s = "message 6";
                    break;
                case 7:
                    s = "message 7";
                    break;
                case 8:
                    s = "message 8";
                    break;
                case 9:
                    s = "message 9";
                    break;
                case 10:
                    s = "message 10";
                    break;
            }

            txtHeadline.Text = s;

            // Advancing after showing means the next fade-out shows the following message.
            iCurrentMessage++;
        }
    }
}
