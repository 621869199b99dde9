/*
 * Checks parts whose behaviour is driven by time, stepping time forward with wait commands. Each
 * test loads a fresh page and reads animation states and element properties just before and after
 * an expected change. This pins down the timing of icon animations, a picture slideshow, a loader
 * song with its slider, and a rotating headline.
 */
using System.Windows.Controls;
using System.Windows.Shapes;
using Xunit;

namespace Tests
{
    public class IconLineupTests
    {
        readonly Part page = new Part("007_IconLineup");

        [Fact]
        public void HoveringAnIconReplaysItsAnimation()
        {
            page.Do("enter canButton2");
            Assert.Equal("running", page.Show("tlAnimate2", "State"));
            Assert.Equal("stopped", page.Show("tlAnimate1", "State"));
            // The second hover at 600 ms restarts the animation: it is still running 600 ms after
            // that hover and stopped 1000 ms after it. Without a restart, it would already have
            // stopped by 1200 ms.
            page.Do("wait 600", "enter canButton2", "wait 600");
            Assert.Equal("running", page.Show("tlAnimate2", "State"));
            page.Do("wait 400");
            Assert.Equal("stopped", page.Show("tlAnimate2", "State"));
        }

        [Fact]
        public void ClickingAnIconRaisesNavigateWithItsName()
        {
            Assert.Contains("event IconLineupScripts.CB_NavigateTo NavigateAction=canButton4 NavigateValue=canButton4",
                page.Do("down canButton4"));
        }
    }

    public class ListTests
    {
        [Fact]
        public void EveryTenSecondsTheNextPictureSlidesInFromAlternatingSides()
        {
            Part page = new Part("009_List");
            // One millisecond before the ten-second mark img2 is still empty; at the mark, picture
            // 3 slides in from right to left.
            page.Do("wait 9999");
            Assert.Equal("", page.Show("img2", "Source"));
            page.Do("wait 1");
            Assert.StartsWith("assets/list/blendcandy3.jpg (", page.Show("img2", "Source"));
            Assert.Equal("running", page.Show("tmMoveRightToLeft", "State"));

            // Each turn takes the ten seconds plus the one-second slide.
            int[] next = { 4, 5, 6, 7, 1 };
            // The pictures run from 4 to 7 and then wrap to 1, taking turns in img1 and img2 with
            // the slide direction alternating.
            for (int i = 0; i < next.Length; i++)
            {
                string image = i % 2 == 0 ? "img1" : "img2";
                page.Do("wait 11000");
                Assert.StartsWith("assets/list/blendcandy" + next[i] + ".jpg (", page.Show(image, "Source"));
                Assert.Equal("running", page.Show(i % 2 == 0 ? "tmMoveLeftToRight" : "tmMoveRightToLeft", "State"));
            }
        }
    }

    public class LoaderTests
    {
        [Fact]
        public void TheLoaderPlaysItsSongAdvancesTheSliderAndClosesAtTheEnd()
        {
            Part page = new Part("010_Loader");
            Assert.Equal("Tension-ArtistName.wma", page.Show("Media", "Source"));
            Assert.Equal("Opening", page.Show("Media", "CurrentState"));
            // The slider's thumb is the second child of the Position canvas.
            Rectangle thumb = (Rectangle)page.Find<Canvas>("Position").Children[1];

            page.Do("wait 1000");
            Assert.Equal("Playing", page.Show("Media", "CurrentState"));
            Assert.Equal("10", page.Show("Position", "Value"));
            // At value 10 the thumb width is expected to be 10 × 300 / 200 = 15.
            Assert.Equal(10 * 300 / 200.0, thumb.Width);
            Assert.Equal("running", page.Show("anim_note1", "State"));

            // At 20,100 ms in all the song is over: the panel is hidden, the slider is at 0 and
            // the media is stopped. A further second leaves the slider at 0.
            page.Do("wait 19100");
            Assert.Equal("Collapsed", page.Show("ControlPanel", "Visibility"));
            Assert.Equal("0", page.Show("Position", "Value"));
            Assert.Equal("Stopped", page.Show("Media", "CurrentState"));
            page.Do("wait 1000");
            Assert.Equal("0", page.Show("Position", "Value"));
        }
    }

    public class RotatingMarqueeTests
    {
        [Fact]
        public void TheHeadlineRotatesEveryFiveSecondsWithFadesAndWraps()
        {
            Part page = new Part("015_RotatingMarquee");
            // The first headline appears at 5500 ms, not before.
            page.Do("wait 5499");
            Assert.Equal("", page.Show("txtHeadline", "Text"));
            page.Do("wait 1");
            Assert.Equal("message 1", page.Show("txtHeadline", "Text"));
            Assert.Equal("running", page.Show("tlFadeIn", "State"));

            // A cycle is the fade in, five seconds, then the fade out.
            for (int i = 2; i <= 11; i++)
            {
                // Each later headline comes 6000 ms after the previous one. At i = 11, 65,500 ms
                // in, the text wraps from message 10 back to message 1.
                page.Do("wait 6000");
                Assert.Equal("message " + (i > 10 ? 1 : i), page.Show("txtHeadline", "Text"));
            }
        }
    }
}
