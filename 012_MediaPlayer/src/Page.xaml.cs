/*
 * Runs a browser-hosted audio player whose track, progress and button states are driven through a
 * script bridge. Page script calls Callback with "beginDownload" and an address, and the media
 * element then buffers the track. Once download progress rounds to 100, the play, skip and volume
 * controls are enabled. Every report back to the page goes the same way: _navigateAction and
 * _navigateValue are set, then CB_NavigateTo is raised, and script reads the pair through
 * NavigateAction and NavigateValue. A one-second timer reports position while playing, and
 * dragging the volume dot sets the media volume from the dot's position.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
//---
using System.Windows.Browser;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.Windows.Threading;
//---
using System.IO;

/*GENERAL CHECKLIST FOR USAGE
   -CONFIRM METADATA (LISTED BELOW)
   -ALL VALUES MUST BE EXPLICIT
 
 * METADATA *
 - playState
 - isPlaying
 - isPlaying is used to determine if a source is playing
   .  also used as toggle for play start/stop.
   .  only true after a song has finished downlaoding AND playState is 2
 
 - playState is used to determine what has happened to the media source
   0 = (Awaiting File to be passed)
   1 = (Buffering track)
   2 = (Finished buffering and set to play)
*/

namespace MediaPlayer
{
    [System.Windows.Browser.ScriptableAttribute]
    public partial class Page : Canvas
    {
        //APPLICATION GLOBALS
        bool isPlaying = false; //default must be false on silverlight initialization
        int playState = 0;
        /// <summary>
        /// Scales DownloadProgress, a fraction from 0 to 1, to a percentage.
        /// </summary>
        const double c_TimerSizeInPoints = 100.0;

        /// <summary>
        /// Length of the volume line and the dot's Canvas.Left at its start, used by setVolume to
        /// turn a dot position into a volume.
        /// </summary>
        const double VolumeMax = 97.076;
        const double VolumeLeft = 8.587;

        /// <summary>
        /// Ticks once a second while the track plays and drives the songPlaying reports.
        /// </summary>
        HtmlTimer LoadTimer;
        System.Windows.Shapes.Path ctlPlay;
        Canvas ctlPause;
        Canvas ctlFoward;
        Canvas ctlBackward;
        Rectangle ctlSliderPath;
        Ellipse ctlSliderDot;
        Downloader dlWorker;
        /// <summary>
        /// True between a press on the volume dot and its release, or until the pointer leaves the
        /// volume area; only then does moving the pointer move the dot.
        /// </summary>
        bool mouseDown;

        //INPUT -> CALLBACK
        [System.Windows.Browser.ScriptableAttribute]
        public bool Callback(string action, string values)
        {
            // While a track is buffering, every action is refused: script is told
            // waitDownloadingTrack and gets false back.
            if (playState == 1)
            {
                _navigateAction = "waitDownloadingTrack";
                _navigateValue = "waitDownloadingTrack";
                if (CB_NavigateTo != null)
                    this.CB_NavigateTo(this, new EventArgs());
                return false;
            }
            // Unknown actions fall through and still return true. Since only playState 1 blocks,
            // beginDownload in state 0 or 2 replaces the current track.
            switch (action)
            {
                case "beginDownload":
                    // The address may be relative to the page. It is read before playState is set,
                    // so one that can't be read leaves the player as it was.
                    Uri source = new Uri(values, UriKind.RelativeOrAbsolute);
                    _navigateAction = "downloadingTrack";
                    _navigateValue = "downloadingTrack";
                    if (CB_NavigateTo != null)
                        this.CB_NavigateTo(this, new EventArgs());
                    
                    this.isPlaying = false;
                    // playState 1 blocks Callback and the buttons until DownloadProgressChanged
                    // reaches 100 and sets it to 2, or MediaFailed sets it back to 0.
                    this.playState = 1;
                    setVolume();
                    this.mpMedia.Stop();
                    // With AutoPlay off the track only buffers; playback waits for the middle
                    // button once playState is 2.
                    this.mpMedia.AutoPlay = false;
                    this.mpMedia.Source = source;
                    // Controls stay dimmed until buffering completes.
                    setPlayPanelState(.3);
                    break;
            }
            return true;
        }

        private void setVolume()
        {
            // Volume is the dot's offset from the start of the line, never below 0, divided by
            // the line length. For example, a Canvas.Left of 57.125 gives (57.125 - 8.587) / 97.076 = 0.5.
            double left = Math.Max(0, (double)this.volDot.GetValue(Canvas.LeftProperty) - VolumeLeft);
            double vol = left / VolumeMax;

            this.mpMedia.Volume = vol;
        }

        //INPUT -> LOAD_FINISHED
        public Page()
        {
            // Registers under the name MediaPlayerScripts so page script can call Callback, read
            // the report properties and subscribe to CB_NavigateTo.
            System.Windows.WebApplication.Current.RegisterScriptableObject("MediaPlayerScripts", this);
            // Controls are looked up and handlers attached in Page_Loaded rather than here.
            Loaded += new EventHandler(Page_Loaded);
        }

        void Page_Loaded(object sender, EventArgs args)
        {
            InitializeComponent();

            //CONTROLLERS
            this.ctlPlay = (System.Windows.Shapes.Path)this.FindName("pthPlay");
            this.ctlPause = (Canvas)this.FindName("pthPause");
            this.ctlBackward = (Canvas)this.FindName("pthBackward");
            this.ctlFoward = (Canvas)this.FindName("pthForward");
            // ctlSliderDot is looked up by the same name as the volDot field, so both refer to the
            // element named volDot; its extra press handler does nothing.
            this.ctlSliderDot = (Ellipse)this.FindName("volDot");
            this.ctlSliderPath = (Rectangle)this.FindName("volLine");

            this.dlWorker = new Downloader();

            //IN
            //BACK BUTTON
            this.canLeft.MouseEnter += new MouseEventHandler(ctlCircleButton_MouseEnter);
            this.canLeft.MouseLeave += new EventHandler(ctlCircleButton_MouseLeave);
            this.canLeft.MouseLeftButtonUp += new MouseEventHandler(canLeft_MouseLeftButtonUp);

            //MIDDLE BUTTON
            this.canMiddle.MouseEnter += new MouseEventHandler(ctlCircleButton_MouseEnter);
            this.canMiddle.MouseLeave += new EventHandler(ctlCircleButton_MouseLeave);
            this.canMiddle.MouseLeftButtonDown += new MouseEventHandler(canMiddle_MouseLeftButtonDown);
            this.canMiddle.MouseLeftButtonUp += new MouseEventHandler(canMiddle_MouseLeftButtonUp);

            //RIGHT BUTTON
            this.canRight.MouseEnter += new MouseEventHandler(ctlCircleButton_MouseEnter);
            this.canRight.MouseLeave += new EventHandler(ctlCircleButton_MouseLeave);
            this.canRight.MouseLeftButtonUp += new MouseEventHandler(canRight_MouseLeftButtonUp);

            //VOLUME PATH
            this.canVolume.MouseMove += new MouseEventHandler(canVolume_MouseMove);
            this.canVolume.MouseLeave += new EventHandler(canVolume_MouseLeave);

            //VOLUME SLIDE
            this.volDot.MouseLeftButtonDown += new MouseEventHandler(volDot_MouseLeftButtonDown);
            this.volDot.MouseLeftButtonUp += new MouseEventHandler(volDot_MouseLeftButtonUp);

            //SLIDE
            this.ctlSliderDot.MouseLeftButtonDown += new MouseEventHandler(ctlSliderDot_MouseLeftButtonDown);

            this.mpMedia.DownloadProgressChanged += new EventHandler(mpMedia_DownloadProgressChanged);
            this.mpMedia.CurrentStateChanged += new EventHandler(mpMedia_CurrentStateChanged);
            this.mpMedia.MediaEnded += new EventHandler(mpMedia_MediaEnded);
            this.mpMedia.MediaFailed += new EventHandler(mpMedia_MediaFailed);

            // Handlers for mpMediaBackup are attached but have empty bodies; only mpMedia drives
            // the player.
            this.mpMediaBackup.DownloadProgressChanged += new EventHandler(mpMediaBackup_DownloadProgressChanged);
            this.mpMediaBackup.CurrentStateChanged += new EventHandler(mpMediaBackup_CurrentStateChanged);
            this.mpMediaBackup.MediaEnded += new EventHandler(mpMediaBackup_MediaEnded);

            // The timer is created here but only started when mpMedia reports the Playing state.
            LoadTimer = new HtmlTimer();
            LoadTimer.Interval = 1000;
            LoadTimer.Tick += new EventHandler(LoadTimer_Tick);
            // Controls start dimmed because no track is loaded yet.
            setPlayPanelState(0.3);
        }

        /// <summary>
        /// Dims or restores all four control groups together; 0.3 marks them unavailable and 1
        /// available.
        /// </summary>
        private void setPlayPanelState(double opacity)
        {
            this.canMiddle.Opacity = opacity;
            this.canLeft.Opacity = opacity;
            this.canRight.Opacity = opacity;
            this.canVolume.Opacity = opacity;
        }

        void ctlSliderDot_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
        }

        void canMiddle_MouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            Canvas play = (Canvas)sender;
            // Play and pause only work once a track has finished buffering. isPlaying flips, the
            // icons swap, script is told play or pause, and the media element follows.
            if (playState != 2)
                return;
            if (isPlaying)
            {
                isPlaying = false;
                this.ctlPlay.Visibility = System.Windows.Visibility.Visible;
                this.ctlPause.Visibility = System.Windows.Visibility.Collapsed;
                _navigateAction = "pause";
                _navigateValue = "pause";
                if (CB_NavigateTo != null)
                    this.CB_NavigateTo(this, new EventArgs());
                this.mpMedia.Pause();
            }
            else
            {
                this.isPlaying = true;
                this.ctlPlay.Visibility = System.Windows.Visibility.Collapsed;
                this.ctlPause.Visibility = System.Windows.Visibility.Visible;
                _navigateAction = "play";
                _navigateValue = "play";
                if (CB_NavigateTo != null)
                    this.CB_NavigateTo(this, new EventArgs());
                this.mpMedia.Play();
            }
        }

        void canMiddle_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
        }

        void canRight_MouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            // Jumps ahead ten seconds from the whole seconds built from Position's Minutes and
            // Seconds, dropping the fraction: 75.8 s becomes 85 s.
            this.mpMedia.Position = TimeSpan.FromSeconds(
                            (this.mpMedia.Position.Minutes * 60) +
                            this.mpMedia.Position.Seconds + 10
                           );
            
        }

        void canLeft_MouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            // Same arithmetic as the forward skip, moving back ten seconds, but not before the
            // start. For example, 75.8 s becomes 65 s.
            this.mpMedia.Position = TimeSpan.FromSeconds(Math.Max(0,
                (this.mpMedia.Position.Minutes * 60) +
                this.mpMedia.Position.Seconds - 10
               ));
        }       

        /// <summary>
        /// Hover handlers shared by all three round buttons: entering sets the first child's
        /// outline to 3 and leaving sets it back to 1, both only when playState is 2. The first
        /// child of each button canvas must be an Ellipse or the cast throws.
        /// </summary>
        void ctlCircleButton_MouseLeave(object sender, EventArgs e)
        {
            if (playState != 2)
                return;
            ((Ellipse)((Canvas)sender).Children[0]).StrokeThickness = 1;
        }

        void ctlCircleButton_MouseEnter(object sender, MouseEventArgs e)
        {
            if (playState != 2)
                return;
            ((Ellipse)((Canvas)sender).Children[0]).StrokeThickness = 3;
        }

        void mpMedia_DownloadProgressChanged(object sender, EventArgs e)
        {
            // Convert.ToInt16 rounds to nearest with ties to even, so x reaches 100 once
            // DownloadProgress is 0.995 or more (99.5 rounds to 100). Later progress events that
            // still round to 100 run the block again and repeat the report.
            int x = Convert.ToInt16(this.mpMedia.DownloadProgress * c_TimerSizeInPoints);
            if (x == 100)
            {
                _navigateAction = "downloadingTrackCompleted";
                _navigateValue = "downloadingTrackCompleted";
                if (CB_NavigateTo != null)
                    this.CB_NavigateTo(this, new EventArgs());
                playState = 2;
                setPlayPanelState(1);
            }
        }

        void mpMedia_CurrentStateChanged(object sender, EventArgs e)
        {
            // Entering Playing restarts the timer so the first report comes a full second later.
            // Other states, such as Paused, leave it running, so reports keep coming with an
            // unchanged position.
            if (this.mpMedia.CurrentState == "Playing")
            {
                //Resert and start timer
                LoadTimer.Stop();
                LoadTimer.Start();
            }
            else if (this.mpMedia.CurrentState == "Stopped")
            {
                LoadTimer.Stop();
            }
        }

        /// <summary>
        /// Stops the position reports and resets the button to show Play. playState stays 2, so the
        /// track can be played again without a new download.
        /// </summary>
        void mpMedia_MediaEnded(object sender, EventArgs e)
        {
            LoadTimer.Stop();
            isPlaying = false;
            this.ctlPlay.Visibility = System.Windows.Visibility.Visible;
            this.ctlPause.Visibility = System.Windows.Visibility.Collapsed;
            _navigateAction = "songFinished";
            // The value sent with songFinished is the media element's state name rather than a
            // fixed string.
            _navigateValue = mpMedia.CurrentState;
            if (CB_NavigateTo != null)
                this.CB_NavigateTo(this, new EventArgs());
        }

        void mpMedia_MediaFailed(object sender, EventArgs e)
        {
            // A track that can't be opened frees the player for the next beginDownload.
            playState = 0;
        }

        /// <summary>
        /// Last action and value reported to script; both stay null until the first report.
        /// </summary>
        string _navigateAction = null;
        string _navigateValue = null;

        [System.Windows.Browser.ScriptableAttribute()]
        public string NavigateAction
        {
            get
            {
                return _navigateAction;
            }
        }

        [System.Windows.Browser.ScriptableAttribute()]
        public string NavigateValue
        {
            get
            {
                return _navigateValue;
            }
        }

        /// <summary>
        /// Raised after each report; the sender is this page and the event args carry nothing.
        /// </summary>
        [System.Windows.Browser.ScriptableAttribute()]
        public event EventHandler CB_NavigateTo;

        void mpMediaBackup_MediaEnded(object sender, EventArgs e)
        {
        }

        void mpMediaBackup_CurrentStateChanged(object sender, EventArgs e)
        {
        }

        void mpMediaBackup_DownloadProgressChanged(object sender, EventArgs e)
        {
        }

        void canVolume_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the volume area ends any drag in progress.
            mouseDown = false;
            canVolume.ReleaseMouseCapture();
        }

        void canVolume_MouseMove(object sender, MouseEventArgs e)
        {
            if (mouseDown)
            {
                // X is measured relative to the page. Only 134 < x < 230 moves the dot, which maps
                // to Canvas.Left from 2.587 to 98.587; for example x = 188.538 gives Left 57.125
                // and volume 0.5. Left below 8.587 gives volume 0 in setVolume, and the far end
                // gives about 0.927.
                double x = e.GetPosition(this).X;
                
                if ((x) > (140 - 6.0) && (x) < (140 + 96.0 - 6.0))
                {
                    this.volDot.SetValue(Canvas.LeftProperty, x - 140.0 + VolumeLeft);
                    setVolume();
                }
            }
        }

        void volDot_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            // Capturing on the volume canvas keeps its MouseMove events coming while the dot is
            // dragged.
            this.canVolume.CaptureMouse();
            mouseDown = true;
        }

        void volDot_MouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            this.canVolume.ReleaseMouseCapture();
            mouseDown = false;
        }

        void LoadTimer_Tick(object sender, EventArgs e)
        {
            // Position and duration are each turned into whole seconds from their Minutes and
            // Seconds and sent as "cur^total"; for example, 75 s into a 3:20 track gives "75^200".
            int cur = 0;
            cur += this.mpMedia.Position.Minutes * 60;
            cur += this.mpMedia.Position.Seconds;

            int total = 0;
            total += this.mpMedia.NaturalDuration.TimeSpan.Minutes * 60;
            total += this.mpMedia.NaturalDuration.TimeSpan.Seconds;

            // The timer is stopped around the report and started again afterwards, so the next
            // tick comes a full second after this report's handlers return.
            LoadTimer.Stop();
            _navigateAction = "songPlaying";
            _navigateValue = cur.ToString() + "^" + total.ToString();
            if (CB_NavigateTo != null)
                this.CB_NavigateTo(this, new EventArgs());
            LoadTimer.Start();
        }

    }
}
