/*
 * Turns a Silverlight canvas into a strip of five icon buttons that page script can watch. Each
 * canvas replays its own storyboard when the mouse enters it, and a left click raises a scriptable
 * event. The constructor registers the object for script under the name "IconLineupScripts".
 * Buttons and storyboards are looked up and wired only when Loaded fires. A click stores the
 * clicked canvas's name before raising CB_NavigateTo, so script reads NavigateAction and
 * NavigateValue from inside its handler.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace IconLineup
{
    [Scriptable]
    public class Page : Canvas
    {
        #region Private Constants/Data Members
        const double c_TimerSizeInPoints = 100;
        private HtmlTimer LoadTimer;
        /// <summary>
        /// Set in Page_Loaded from the XAML names "canButton1" to "canButton5"; they stay null
        /// until the Loaded event fires.
        /// </summary>
        private Canvas button1;
        private Canvas button2;
        private Canvas button3;
        private Canvas button4;
        private Canvas button5;
        /// <summary>
        /// Each storyboard matches the button with the same number, because button_MouseEnter picks
        /// one by the digit at the end of the button name.
        /// </summary>
        private Storyboard animation1;
        private Storyboard animation2;
        private Storyboard animation3;
        private Storyboard animation4;
        private Storyboard animation5;
        #endregion
        #region Constructors
       
        public Page()
        {   
            // Registration happens in the constructor, before Loaded, so script can find the
            // object even before the buttons are wired.
            WebApplication.Current.RegisterScriptableObject("IconLineupScripts", this);
            this.Loaded += new System.EventHandler(this.Page_Loaded);
        }
        #endregion
        #region Public Events

        /// <summary>
        /// Raised only after both navigate fields are set, so script handlers see the values of the
        /// current click.
        /// </summary>
        [Scriptable]
        public event EventHandler CB_NavigateTo;

        #endregion
        #region Properties

        /// <summary>
        /// Null until the first click; afterwards it holds the clicked canvas's full name, for
        /// example "canButton3".
        /// </summary>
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

        #endregion
        #region Private Settings

        string _navigateAction;
        string _navigateValue;

        #endregion
        #region private methods

        /// <summary>
        /// The casts assume these names exist in the XAML. FindName returns null for a missing
        /// name, and attaching a handler to it then throws.
        /// </summary>
        private void Page_Loaded(object sender, EventArgs args)
        {
            button1 = (Canvas)base.FindName("canButton1");
            button2 = (Canvas)base.FindName("canButton2");
            button3 = (Canvas)base.FindName("canButton3");
            button4 = (Canvas)base.FindName("canButton4");
            button5 = (Canvas)base.FindName("canButton5");
            button1.MouseEnter += new MouseEventHandler(button_MouseEnter);
            button2.MouseEnter += new MouseEventHandler(button_MouseEnter);
            button3.MouseEnter += new MouseEventHandler(button_MouseEnter);
            button4.MouseEnter += new MouseEventHandler(button_MouseEnter);
            button5.MouseEnter += new MouseEventHandler(button_MouseEnter);
            button1.MouseLeftButtonDown += new MouseEventHandler(button_MouseLeftButtonDown);
            button2.MouseLeftButtonDown += new MouseEventHandler(button_MouseLeftButtonDown);
            button3.MouseLeftButtonDown += new MouseEventHandler(button_MouseLeftButtonDown);
            button4.MouseLeftButtonDown += new MouseEventHandler(button_MouseLeftButtonDown);
            button5.MouseLeftButtonDown += new MouseEventHandler(button_MouseLeftButtonDown);

            animation1 = (Storyboard)base.FindName("tlAnimate1");
            animation2 = (Storyboard)base.FindName("tlAnimate2");
            animation3 = (Storyboard)base.FindName("tlAnimate3");
            animation4 = (Storyboard)base.FindName("tlAnimate4");
            animation5 = (Storyboard)base.FindName("tlAnimate5");
        }
        private void button_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {

            Canvas button = (Canvas)sender;
            // Both properties get the same canvas name.
            this._navigateAction = button.Name;
            this._navigateValue = button.Name;
            // With no subscriber, a click only updates the two properties.
            if (CB_NavigateTo != null) this.CB_NavigateTo(this, new System.EventArgs());
            
        
        }
        private void button_MouseEnter(object sender, MouseEventArgs e)
        {
            Canvas button = (Canvas)sender;
            // "canButton4" becomes "4" and restarts animation4; any other name falls to default
            // and plays nothing.
            string sid = button.Name.Replace("canButton","");
            switch (sid)
            { 
                case "1":
                    // Stop comes before Begin so that a storyboard still running from an earlier
                    // hover restarts from its beginning.
                    this.animation1.Stop();
                    this.animation1.Begin();
                    break;
                case "2":
                    this.animation2.Stop();
                    this.animation2.Begin();
                    break;
                case "3":
                    this.animation3.Stop();
                    this.animation3.Begin();
                    break;
                case "4":
                    this.animation4.Stop();
                    this.animation4.Begin();
                    break;
                case "5":
                    this.animation5.Stop();
                    this.animation5.Begin();
                    break;
                default:
                    break;
            }
            
        }

        private void timer_Completed(object sender, EventArgs e)
        {
            
        }
        #endregion
    }
}
