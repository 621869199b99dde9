/*
 * Runs a media display canvas that is driven from browser script. The constructor registers the
 * page as a scriptable object. Once the page has loaded, InitializeComponent looks up the named
 * elements and two buttons are wired. Script calls Callback with an action and a caret-separated
 * value string. Most actions collapse all four display canvases through resetPage, then show one
 * and fill its text; the "songPlaying" action only moves the progress dot. The two right buttons
 * swap which of the two main displays is shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Graphics;
using System.Windows.Ink;
using System.Windows.Browser;

namespace MediaDisplay
{
    [System.Windows.Browser.ScriptableAttribute()]
    public class Page : Canvas
    {
        [System.Windows.Browser.ScriptableAttribute()]
        public event EventHandler CB_NavigateTo;
        private string _navigateAction;
        private string _navigateValue;

        private Storyboard sbLoading;
        private Canvas canMainDisplay;
        private Rectangle outerRectangle;
        private Rectangle innerRectangle;
        private Canvas leftButton;
        private Canvas rightButton;
        private TextBlock txtSong;
        private TextBlock txtArtist;
        private Rectangle progressBar;
        private Ellipse progressDot;
        private TextBlock progressLeftValue;
        private TextBlock progressRightValue;
        private Canvas canLoadingDisplay;
        private Rectangle outerRectangle1;
        private Rectangle innerRectangle1;
        private Canvas leftButton1;
        private Canvas rightButton1;
        private TextBlock txtSong1;
        private TextBlock txtLoading;
        private TextBlock txtArtist1;
        private Ellipse ellipse;
        private Canvas canEmptyDisplay;
        private Rectangle outerRectangle2;
        private Rectangle innerRectangle2;
        private Canvas leftButton2;
        private Canvas rightButton2;
        private TextBlock txtSong2;
        private TextBlock txtLoading1;
        private Canvas canMainDisplay2;
        private Rectangle outerRectangle3;
        private Rectangle innerRectangle3;
        private Canvas leftButton3;
        private Canvas rightButton3;
        private TextBlock txtSong3;
        private TextBlock txtLoading2;

        [System.Windows.Browser.ScriptableAttribute()]
        public string NavigateAction { get { return _navigateAction; } }
        [System.Windows.Browser.ScriptableAttribute()]
        public string NavigateValue { get { return _navigateValue; } }

        #region Events
        /// <summary>
        /// Splits values on '^' and reads the fields by position: 0 is the song, 1 is the artist
        /// and 2 is the duration text for the download actions; for "songPlaying", 0 is the current
        /// position and 1 is the total. If values is null, the Split exception is caught and oData
        /// stays null. Returns true for every action, including unknown ones.
        /// </summary>
        [System.Windows.Browser.ScriptableAttribute()]
        public bool Callback(string action, string values)
        {
            string[] oData = null;
            try
            {
                oData = values.Split("^".ToCharArray());
            }
            catch (Exception)
            {
            }

            double x = 0;
            double y;
            double width;
            double point;

            switch (action)
            {
                case "downloadingTrack":
                    resetPage();
                    // Stopping first makes Begin restart from the beginning. The forever,
                    // auto-reversing settings keep the animation pulsing until
                    // "downloadingTrackCompleted" stops it.
                    sbLoading.Stop();
                    this.canLoadingDisplay.Visibility = Visibility.Visible;
                    this.sbLoading.RepeatBehavior = RepeatBehavior.Forever;
                    this.sbLoading.AutoReverse = true;
                    this.sbLoading.Begin();
                    // The "&nbsp;" token in incoming text is turned into an ampersand before
                    // display.
                    this.txtArtist1.Text = oData[1].Replace("&nbsp;", "&");
                    this.txtSong1.Text = oData[0].Replace("&nbsp;", "&");

                    // Centres the text over the progress bar, whose left edge is taken as 82. For
                    // a bar 312 wide and text 100 wide: 82 + (312 - 100) / 2 = 188. ActualWidth is
                    // read right after Text is set, so it reflects the new text.
                    x = 82 + (this.progressBar.Width - this.txtArtist1.ActualWidth) / 2;
                    this.txtArtist1.SetValue(Canvas.LeftProperty, x);


                    x = 82 + (this.progressBar.Width - this.txtSong1.ActualWidth) / 2;
                    this.txtSong1.SetValue(Canvas.LeftProperty, x);

                    break;
                case "downloadingTrackCompleted":
                    resetPage();
                    this.canMainDisplay.Visibility = Visibility.Visible;
                    this.txtArtist.Text = oData[1].Replace("&nbsp;", "&");
                    this.txtSong.Text = oData[0].Replace("&nbsp;", "&");

                    x = 82 + (this.progressBar.Width - this.txtArtist.ActualWidth) / 2;
                    this.txtArtist.SetValue(Canvas.LeftProperty, x);


                    x = 82 + (this.progressBar.Width - this.txtSong.ActualWidth) / 2;
                    this.txtSong.SetValue(Canvas.LeftProperty, x);


                    // The second main display gets the same track data while it is still
                    // collapsed, so swapping displays later shows it without another callback.
                    // Here txtLoading2 holds the song and txtSong3 holds the artist.
                    this.txtLoading2.Text = oData[0].Replace("&nbsp;", "&");
                    this.txtSong3.Text = oData[1].Replace("&nbsp;", "&");

                    x = 82 + (this.progressBar.Width - this.txtLoading2.ActualWidth) / 2;
                    this.txtLoading2.SetValue(Canvas.LeftProperty, x);


                    x = 82 + (this.progressBar.Width - this.txtSong3.ActualWidth) / 2;
                    this.txtSong3.SetValue(Canvas.LeftProperty, x);


                    // The elapsed time is reset, and the total is shown exactly as it was passed
                    // in.
                    this.progressLeftValue.Text = "00:00";
                    this.progressRightValue.Text = oData[2];

                    this.sbLoading.Stop();
                    break;
                case "songPlaying":

                    try
                    {
                        // Maps position / total onto a 312.385-wide track that starts at 82.605.
                        // For example, 30 of 120 gives n = 0.25, width = 78.096 and left =
                        // 160.701. A field that is missing or not a number is swallowed, so the
                        // dot keeps its last place.
                        x = Convert.ToDouble(oData[0]);
                        y = Convert.ToDouble(oData[1]);

                        double n = x / y;
                        width = 312.385 * n;
                        point = width + 82.605;
                        this.progressDot.SetValue(Canvas.LeftProperty, point);
                    }
                    catch
                    {

                    }

                    break;
                default:
                    break;
            }



            return true;
        }

        /// <summary>
        /// Collapses all four displays so that the caller can then make exactly one of them
        /// visible.
        /// </summary>
        private void resetPage()
        {
            this.canEmptyDisplay.Visibility = Visibility.Collapsed;
            this.canLoadingDisplay.Visibility = Visibility.Collapsed;
            this.canMainDisplay.Visibility = Visibility.Collapsed;
            this.canMainDisplay2.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region Constructor Page()
        public Page()
        {
            // Exposes Callback, NavigateAction, NavigateValue and CB_NavigateTo to page script
            // under the name "MediaDisplayScripts".
            System.Windows.WebApplication.Current.RegisterScriptableObject("MediaDisplayScripts", this);
            // Element lookup happens only in Page_Loaded. A Callback before then finds null
            // fields.
            this.Loaded += new EventHandler(Page_Loaded);
        }
        #endregion

        # region Page_Loaded
        private void Page_Loaded(object sender, EventArgs args)
        {
            InitializeComponent();

            this.rightButton.MouseLeftButtonUp += new MouseEventHandler(rightButton_MouseLeftButtonUp);
            this.rightButton3.MouseLeftButtonUp += new MouseEventHandler(rightButton3_MouseLeftButtonUp);
        }
        #endregion

        #region rightButton3_MouseLeftButtonUp
        /// <summary>
        /// Shows the first main display and sets the second display's z-index above it, 11 over 10.
        /// The mirror handler below does the reverse.
        /// </summary>
        void rightButton3_MouseLeftButtonUp(object sender, MouseEventArgs e)
        {

            resetPage();

            this.canMainDisplay.Visibility = Visibility.Visible;
            this.canMainDisplay.SetValue(Canvas.ZIndexProperty, 10);
            this.canMainDisplay2.SetValue(Canvas.ZIndexProperty, 11);
        }
        #endregion

        #region rightButton_MouseLeftButtonUp
        void rightButton_MouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            resetPage();

            this.canMainDisplay2.Visibility = Visibility.Visible;
            this.canMainDisplay2.SetValue(Canvas.ZIndexProperty, 10);
            this.canMainDisplay.SetValue(Canvas.ZIndexProperty, 11);
        }
        #endregion

        #region InitializeComponent
        /// <summary>
        /// Each lookup uses "as", so an element that is missing or of another type leaves its field
        /// null rather than throwing here.
        /// </summary>
        private void InitializeComponent()
        {
            this.sbLoading = this.FindName("sbLoading") as Storyboard;
            this.canMainDisplay = this.FindName("canMainDisplay") as Canvas;
            this.outerRectangle = this.FindName("outerRectangle") as Rectangle;
            this.innerRectangle = this.FindName("innerRectangle") as Rectangle;
            this.leftButton = this.FindName("leftButton") as Canvas;
            this.rightButton = this.FindName("rightButton") as Canvas;
            this.txtSong = this.FindName("txtSong") as TextBlock;
            this.txtArtist = this.FindName("txtArtist") as TextBlock;
            this.progressBar = this.FindName("progressBar") as Rectangle;
            this.progressDot = this.FindName("progressDot") as Ellipse;
            this.progressLeftValue = this.FindName("progressLeftValue") as TextBlock;
            this.progressRightValue = this.FindName("progressRightValue") as TextBlock;
            this.canLoadingDisplay = this.FindName("canLoadingDisplay") as Canvas;
            this.outerRectangle1 = this.FindName("outerRectangle1") as Rectangle;
            this.innerRectangle1 = this.FindName("innerRectangle1") as Rectangle;
            this.leftButton1 = this.FindName("leftButton1") as Canvas;
            this.rightButton1 = this.FindName("rightButton1") as Canvas;
            this.txtSong1 = this.FindName("txtSong1") as TextBlock;
            this.txtLoading = this.FindName("txtLoading") as TextBlock;
            this.txtArtist1 = this.FindName("txtArtist1") as TextBlock;
            this.ellipse = this.FindName("ellipse") as Ellipse;
            this.canEmptyDisplay = this.FindName("canEmptyDisplay") as Canvas;
            this.outerRectangle2 = this.FindName("outerRectangle2") as Rectangle;
            this.innerRectangle2 = this.FindName("innerRectangle2") as Rectangle;
            this.leftButton2 = this.FindName("leftButton2") as Canvas;
            this.rightButton2 = this.FindName("rightButton2") as Canvas;
            this.txtSong2 = this.FindName("txtSong2") as TextBlock;
            this.txtLoading1 = this.FindName("txtLoading1") as TextBlock;
            this.canMainDisplay2 = this.FindName("canMainDisplay2") as Canvas;
            this.outerRectangle3 = this.FindName("outerRectangle3") as Rectangle;
            this.innerRectangle3 = this.FindName("innerRectangle3") as Rectangle;
            this.leftButton3 = this.FindName("leftButton3") as Canvas;
            this.rightButton3 = this.FindName("rightButton3") as Canvas;
            this.txtSong3 = this.FindName("txtSong3") as TextBlock;
            this.txtLoading2 = this.FindName("txtLoading2") as TextBlock;
        }
        #endregion
    }
}
