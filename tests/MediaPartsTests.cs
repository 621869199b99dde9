/*
 * Drives four media parts' pages through Part's host commands and checks printed events and shown
 * properties. Callbacks are called with their arguments joined by "^", and the printed "returned"
 * line holds the result. MediaPlayerTests writes WAV files to the temp folder, loads them with
 * beginDownload, and advances time with wait commands to check downloading, playback, skipping and
 * volume. The other classes check panel switching, text centring, search typing and view
 * selection.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Controls;
using Xunit;

namespace Tests
{
    public class MediaDisplayTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test starts on a newly loaded
        /// page.
        /// </summary>
        readonly Part page = new Part("011_MediaDisplay");

        void AssertOnlyShown(string panel)
        {
            // The named panel must be Visible and each other of the four Collapsed.
            foreach (string p in new string[] { "canMainDisplay", "canLoadingDisplay", "canEmptyDisplay", "canMainDisplay2" })
                Assert.Equal(p == panel ? "Visible" : "Collapsed", page.Show(p, "Visibility"));
        }

        void AssertCentred(string text)
        {
            // The expected left edge leaves equal space on both sides of the text within a
            // 312.385-wide span starting at 82. For example, a 100-wide text must sit at 82 +
            // 212.385 / 2 = 188.1925, compared to six decimal places.
            double left = 82 + (312.385 - page.Find<TextBlock>(text).ActualWidth) / 2;
            Assert.Equal(left, double.Parse(page.Show(text, "Canvas.Left")), 6);
        }

        [Fact]
        public void DownloadingTrackShowsTheLoadingPanelWithTitleAndArtistCentred()
        {
            // The \r characters are removed so the comparison holds for either line ending.
            Assert.Equal("returned True\n", page.Do("call MediaDisplayScripts Callback downloadingTrack Song^Artist").Replace("\r", ""));
            AssertOnlyShown("canLoadingDisplay");
            Assert.Equal("running", page.Show("sbLoading", "State"));
            Assert.Equal("Song", page.Show("txtSong1", "Text"));
            Assert.Equal("Artist", page.Show("txtArtist1", "Text"));
            AssertCentred("txtSong1");
            AssertCentred("txtArtist1");
            // After a minute of simulated time, the loading storyboard is expected still to be
            // running.
            page.Do("wait 60000");
            Assert.Equal("running", page.Show("sbLoading", "State"));
        }

        [Fact]
        public void DownloadingTrackCompletedShowsBothTrackViewsAndStopsLoading()
        {
            page.Do("call MediaDisplayScripts Callback downloadingTrack Song^Artist");
            // Calling downloadingTrack first and then downloadingTrackCompleted checks the switch
            // from the loading panel back to the main one.
            Assert.Contains("returned True", page.Do("call MediaDisplayScripts Callback downloadingTrackCompleted Song^Artist^03:20"));
            AssertOnlyShown("canMainDisplay");
            Assert.Equal("stopped", page.Show("sbLoading", "State"));
            Assert.Equal("Song", page.Show("txtSong", "Text"));
            Assert.Equal("Artist", page.Show("txtArtist", "Text"));
            // The completed track's song and artist are also expected in the second track view's
            // text blocks.
            Assert.Equal("Song", page.Show("txtLoading2", "Text"));
            Assert.Equal("Artist", page.Show("txtSong3", "Text"));
            // The third argument, 03:20, becomes the right-hand time, while the left-hand time
            // starts at 00:00.
            Assert.Equal("00:00", page.Show("progressLeftValue", "Text"));
            Assert.Equal("03:20", page.Show("progressRightValue", "Text"));
            AssertCentred("txtSong");
            AssertCentred("txtSong3");
        }

        [Fact]
        public void SongPlayingMovesTheProgressDot()
        {
            // The arguments are the position and the length, 30 of 120, and the dot must land at
            // 160.70125.
            Assert.Contains("returned True", page.Do("call MediaDisplayScripts Callback songPlaying 30^120"));
            Assert.Equal(160.70125, double.Parse(page.Show("progressDot", "Canvas.Left")), 6);
            // A length that is not a number must still return True and must leave the dot where
            // the previous call put it.
            Assert.Contains("returned True", page.Do("call MediaDisplayScripts Callback songPlaying 30^abc"));
            Assert.Equal(160.70125, double.Parse(page.Show("progressDot", "Canvas.Left")), 6);
        }

        [Fact]
        public void TheRightButtonsSwitchBetweenTheTrackViews()
        {
            // Releasing the mouse over rightButton shows the second view, and releasing over
            // rightButton3 returns to the first.
            page.Do("up rightButton");
            AssertOnlyShown("canMainDisplay2");
            page.Do("up rightButton3");
            AssertOnlyShown("canMainDisplay");
        }
    }

    public class MediaPlayerTests
    {
        readonly Part page = new Part("012_MediaPlayer");

        /// <summary>
        /// A silent RIFF/WAVE file of that many seconds, as a file: URI.
        /// </summary>
        static string Track(int seconds)
        {
            // The file name includes the length, so calls with the same length rewrite the same
            // file.
            string path = Path.Combine(Path.GetTempPath(), "MediaPlayerTests" + seconds + ".wav");
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                w.Write(Encoding.ASCII.GetBytes("RIFF"));
                // The header describes mono 8-bit PCM at 1000 samples per second, so each second
                // is 1000 bytes. For 3 seconds the data chunk is 3000 bytes and the RIFF size is
                // 36 + 3000 = 3036, the size of everything after the first eight bytes.
                // BinaryWriter writes the integers little-endian, as the format requires.
                w.Write(36 + 1000 * seconds);
                w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                w.Write(16);
                w.Write((short)1);
                w.Write((short)1);
                w.Write(1000);
                w.Write(1000);
                w.Write((short)1);
                w.Write((short)8);
                w.Write(Encoding.ASCII.GetBytes("data"));
                w.Write(1000 * seconds);
                // The samples are all zero bytes.
                w.Write(new byte[1000 * seconds]);
            }
            return new Uri(path).AbsoluteUri;
        }

        static string Navigate(string action, string value)
        {
            // Builds the exact line the host prints for one CB_NavigateTo event, ending in a
            // newline, for comparison with Do's output.
            return "event MediaPlayerScripts.CB_NavigateTo NavigateAction=" + action + " NavigateValue=" + value + "\n";
        }

        string Do(params string[] commands)
        {
            // Drops \r so that expected strings can use \n alone.
            return page.Do(commands).Replace("\r", "");
        }

        void Load(int seconds)
        {
            // The wait 0 lets the pending load finish, which the first test shows prints
            // downloadingTrackCompleted.
            Do("call MediaPlayerScripts Callback beginDownload " + Track(seconds), "wait 0");
        }

        [Fact]
        public void BeginDownloadLoadsATrackRefusingCallsMeanwhile()
        {
            string track = Track(3);
            Assert.Equal(Navigate("downloadingTrack", "downloadingTrack") + "returned True\n",
                Do("call MediaPlayerScripts Callback beginDownload " + track));
            // A second beginDownload while the first is still loading is refused with False and a
            // waitDownloadingTrack event.
            Assert.Equal(Navigate("waitDownloadingTrack", "waitDownloadingTrack") + "returned False\n",
                Do("call MediaPlayerScripts Callback beginDownload " + track));
            Assert.Equal("0.3", page.Show("canMiddle", "Opacity"));
            // While loading, the middle button is dimmed to 0.3 and releasing it prints nothing.
            Assert.Equal("", Do("up canMiddle"));

            // The load completes on the wait; after that every button is back at full opacity and
            // the player is stopped.
            Assert.Equal(Navigate("downloadingTrackCompleted", "downloadingTrackCompleted"), Do("wait 0"));
            foreach (string button in new string[] { "canLeft", "canMiddle", "canRight", "canVolume" })
                Assert.Equal("1", page.Show(button, "Opacity"));
            Assert.Equal("Stopped", page.Show("mpMedia", "CurrentState"));
        }

        [Fact]
        public void AnAddressRelativeToThePageLoads()
        {
            // The address is given relative to the part's src folder, and the test expects it to
            // load like an absolute one.
            string track = Path.GetRelativePath(Path.Combine(Part.Root, "012_MediaPlayer", "src"), new Uri(Track(3)).LocalPath);
            Assert.EndsWith("returned True\n", Do("call MediaPlayerScripts Callback beginDownload " + track));
            Assert.Equal(Navigate("downloadingTrackCompleted", "downloadingTrackCompleted"), Do("wait 0"));
        }

        [Fact]
        public void ATrackThatFailsToOpenLetsTheNextOneLoad()
        {
            // Track never writes this file, so the first load fails, and the next beginDownload
            // must still be accepted.
            Do("call MediaPlayerScripts Callback beginDownload " + new Uri(Path.Combine(Path.GetTempPath(), "MediaPlayerTestsNone.wav")).AbsoluteUri, "wait 0");
            Assert.EndsWith("returned True\n", Do("call MediaPlayerScripts Callback beginDownload " + Track(3)));
            Assert.Equal(Navigate("downloadingTrackCompleted", "downloadingTrackCompleted"), Do("wait 0"));
        }

        [Fact]
        public void TheMiddleButtonTogglesPlayAndPause()
        {
            Load(3);
            // Each release on the middle button swaps between playing and pausing, and the
            // matching icon is shown.
            Assert.Equal(Navigate("play", "play"), Do("up canMiddle"));
            Assert.Equal("Playing", page.Show("mpMedia", "CurrentState"));
            Assert.Equal("Visible", page.Show("pthPause", "Visibility"));
            Assert.Equal(Navigate("pause", "pause"), Do("up canMiddle"));
            Assert.Equal("Paused", page.Show("mpMedia", "CurrentState"));
            Assert.Equal("Visible", page.Show("pthPlay", "Visibility"));
        }

        [Fact]
        public void WhilePlayingItReportsEachSecondAndTheEnd()
        {
            Load(3);
            Do("up canMiddle");
            // Each second of play on the 3-second track prints a songPlaying event with
            // position^length. At three seconds songFinished comes instead, the next five seconds
            // print nothing, and the play icon is back.
            Assert.Equal(Navigate("songPlaying", "1^3"), Do("wait 1000"));
            Assert.Equal(Navigate("songPlaying", "2^3"), Do("wait 1000"));
            Assert.StartsWith("event MediaPlayerScripts.CB_NavigateTo NavigateAction=songFinished ", Do("wait 1000"));
            Assert.Equal("", Do("wait 5000"));
            Assert.Equal("Visible", page.Show("pthPlay", "Visibility"));
        }

        [Fact]
        public void RightAndLeftButtonsSkipTenSeconds()
        {
            Load(30);
            // Plays the 30-second track for 12.5 seconds and pauses it. One right skip is expected
            // to show 00:00:22 and two left skips 00:00:02, so the half second is not part of the
            // shown text.
            Do("up canMiddle", "wait 12500", "up canMiddle");
            Do("up canRight");
            Assert.Equal("00:00:22", page.Show("mpMedia", "Position"));
            Do("up canLeft", "up canLeft");
            Assert.Equal("00:00:02", page.Show("mpMedia", "Position"));
        }

        [Fact]
        public void DraggingTheVolumeDotSetsTheVolume()
        {
            // Pressing the dot and moving over the volume track to x=190 is expected to put the
            // dot at 58.587 and the volume at 50 / 97.076, about 0.51506.
            Do("down volDot", "move canVolume 190 0");
            Assert.Equal("58.587", page.Show("volDot", "Canvas.Left"));
            Assert.Equal(50 / 97.076, double.Parse(page.Show("mpMedia", "Volume")), 6);

            // A further move to 240 during the drag and a move after release must both leave the
            // dot at 58.587.
            Do("move canVolume 240 0", "up volDot", "move canVolume 150 0");
            Assert.Equal("58.587", page.Show("volDot", "Canvas.Left"));
        }
    }

    public class MediaSearchTests
    {
        [Fact]
        public void TypingBuildsTheQueryEnterSearchesAndCallbackClears()
        {
            Part page = new Part("013_mediaSearch");
            // Of these keys, those also pressed in NumpadAndDecimalKeysAddNothing add no text, so
            // the box ends up holding only "a b".
            page.Do("key 30", "key 9", "key 31", "key 68", "key 69", "key 71", "key 73", "key 75", "key 77", "key 81", "key 32", "key 1");
            Assert.Equal("a b", page.Show("txtSearch", "Text"));
            Assert.Contains("event MediaSearchScripts.CB_NavigateTo NavigateAction=search NavigateValue=a b", page.Do("key 3"));
            // A callback with an empty action and value prints an event with both empty and
            // returns True.
            Assert.Equal("event MediaSearchScripts.CB_NavigateTo NavigateAction= NavigateValue=\nreturned True\n",
                page.Do("call MediaSearchScripts Callback \"\" \"\"").Replace("\r", ""));

            page.Do("enter innerSearch");
            // Hovering the search box changes its fill, and leaving restores white.
            Assert.Equal("#F0F0AA", page.Show("innerSearch", "Fill"));
            page.Do("leave innerSearch");
            Assert.Equal("#FFFFFF", page.Show("innerSearch", "Fill"));
        }
    }

    public class MediaViewTests
    {
        [Fact]
        public void HoverHighlightsClickSelectsAViewAndCallbackClears()
        {
            Part page = new Part("014_mediaView");
            page.Do("enter can1");
            // Hovering a view shows its marker at 0.3 opacity.
            Assert.Equal("0.3", page.Show("butSel1", "Opacity"));
            Assert.Equal("Visible", page.Show("butSel1", "Visibility"));
            // After hovering can2 and leaving it, butSel2 is expected to stay visible, while
            // butSel1, left earlier, is collapsed.
            page.Do("leave can1", "enter can2", "leave can2");
            Assert.Equal("Collapsed", page.Show("butSel1", "Visibility"));
            Assert.Equal("Visible", page.Show("butSel2", "Visibility"));

            // A click selects the view: its marker goes to full opacity, the previous marker
            // collapses, and viewSelected carries the marker's name.
            Assert.Contains("event MediaViewScripts.CB_NavigateTo NavigateAction=viewSelected NavigateValue=butSel3", page.Do("up can3"));
            Assert.Equal("Visible", page.Show("butSel3", "Visibility"));
            Assert.Equal("1", page.Show("butSel3", "Opacity"));
            Assert.Equal("Collapsed", page.Show("butSel2", "Visibility"));
            Assert.Contains("event MediaViewScripts.CB_NavigateTo NavigateAction= NavigateValue=", page.Do("call MediaViewScripts Callback \"\" \"\""));
        }
    }

    public class VideoPlayerTests
    {
        readonly Part page = new Part("016_VideoPlayer");

        TextBlock Prompt()
        {
            // The prompt is the third child of canPlay, cast to TextBlock.
            return (TextBlock)page.Find<Canvas>("canPlay").Children[2];
        }

        [Fact]
        public void VideoThumbnailsLoad()
        {
            // The wait 0 lets the thumbnails finish loading. Each Source is shown as the file name
            // followed by " (".
            page.Do("wait 0");
            for (int i = 1; i <= 3; i++)
                Assert.StartsWith("video" + i + ".jpg (", page.Show("image" + i, "Source"));
        }

        [Fact]
        public void ClickingPlayLoadsAndPlaysTheClipThenReturnsToThePrompt()
        {
            // After the thumbnails load, pressing canPlay shows "loading", and the next wait 0
            // starts the clip and hides the prompt.
            page.Do("wait 0", "down canPlay");
            Assert.Equal("loading", Prompt().Text);
            page.Do("wait 0");
            Assert.Equal("Visible", page.Show("meMovie", "Visibility"));
            Assert.Equal("Playing", page.Show("meMovie", "CurrentState"));
            Assert.StartsWith("sampleVideo.wmv (", page.Show("meMovie", "Source"));
            Assert.Equal("Collapsed", page.Show("canPlay", "Visibility"));

            // Within 3000 ms the clip is expected to end, hiding the movie and restoring the
            // prompt.
            page.Do("wait 3000");
            Assert.Equal("Visible", page.Show("canPlay", "Visibility"));
            Assert.Equal("Collapsed", page.Show("meMovie", "Visibility"));
            Assert.Equal("Click to Play", Prompt().Text);
        }

        [Fact]
        public void AClickBeforeTheThumbnailsArriveKeepsThem()
        {
            // Pressing play before the thumbnails load must not stop them loading, and the clip
            // must still play.
            page.Do("down canPlay", "wait 0");
            Assert.StartsWith("video1.jpg (", page.Show("image1", "Source"));
            Assert.Equal("Playing", page.Show("meMovie", "CurrentState"));
        }

        [Fact]
        public void ClickingALinkRaisesNavigateWithItsName()
        {
            Assert.Contains("event VideoPlayerScripts.CB_NavigateTo NavigateAction=canNavigate2 NavigateValue=canNavigate2", page.Do("down canNavigate2"));
        }
    }
}
