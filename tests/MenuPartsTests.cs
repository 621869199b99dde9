/*
 * Drives five menu parts through Part and checks hover, click, typing, drag and layout. Most tests
 * send enter, leave, down, up, move, key and wait commands to a fresh page and read properties
 * back with Show or by walking the page's element tree. MediaCoverFlowTests instead uses
 * reflection on the page object to check that each of its declared fields holds the element of the
 * same name.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Xunit;

namespace Tests
{
    public class AccordionTests
    {
        readonly Part page = new Part("001_Accordion");

        [Fact]
        public void PanePicturesLoadFromTheZip()
        {
            // The wait 0 lets the pictures finish loading from the zip before their sources are
            // read.
            page.Do("wait 0");
            for (int i = 1; i <= 4; i++)
                Assert.StartsWith("Accordian" + i + ".jpg (", page.Show("image" + i, "Source"));
        }

        [Fact]
        public void HoveringAPaneOpensItAndClosesTheOpenOne()
        {
            page.Do("enter canText2");
            Assert.Equal("running", page.Show("tlAnimatePane2", "State"));
            Assert.Equal("Visible", page.Show("txtBand2", "Visibility"));

            // Hovering a second pane runs the closing timeline of the open pane and the opening
            // timeline of the new one together.
            page.Do("enter canText4");
            Assert.Equal("running", page.Show("tlDeAnimatePane2", "State"));
            Assert.Equal("Collapsed", page.Show("txtBand2", "Visibility"));
            Assert.Equal("running", page.Show("tlAnimatePane4", "State"));
            Assert.Equal("Visible", page.Show("txtBand4", "Visibility"));
        }

        [Fact]
        public void ClickingAPaneLinkRaisesNavigateWithItsName()
        {
            Assert.Equal("event AccordionScripts.CB_NavigateTo NavigateAction=canNavigate3 NavigateValue=canNavigate3\n",
                page.Do("down canNavigate3").Replace("\r", ""));
        }
    }

    public class BannerTests
    {
        readonly Part page = new Part("002_Banner");

        string Label(string section)
        {
            // The label is the third child of the section's canvas, and its Foreground brush is
            // read as colour text.
            return ((TextBlock)page.Find<Canvas>(section).Children[2]).Foreground.ToString();
        }

        Visibility Rectangle(string section, int index)
        {
            // The tests use index 0 as the selected rectangle and index 1 as the hover rectangle.
            return page.Find<Canvas>(section).Children[index].Visibility;
        }

        [Fact]
        public void HoverShowsAndLeaveHidesTheHoverStateButNotOnTheSelectedSection()
        {
            page.Do("enter canBlog");
            Assert.Equal("#FFFFFF", Label("canBlog"));
            Assert.Equal(Visibility.Visible, Rectangle("canBlog", 1));
            page.Do("leave canBlog");
            Assert.Equal("#3A3A3A", Label("canBlog"));
            Assert.Equal(Visibility.Collapsed, Rectangle("canBlog", 1));

            // Once a press has selected a section, leaving it must keep the selected look.
            page.Do("down canBlog", "leave canBlog");
            Assert.Equal("#FFFFFF", Label("canBlog"));
            Assert.Equal(Visibility.Visible, Rectangle("canBlog", 0));
        }

        [Fact]
        public void ClickingASectionSelectsItClearsTheOldOneAndRaisesItsEvent()
        {
            // Events print in click order, and selecting Blog must clear Videorama's selected
            // rectangle and label colour.
            string printed = page.Do("down canVideorama", "down canBlog").Replace("\r", "");
            Assert.Equal("event BannerScripts.CB_Videorama\nevent BannerScripts.CB_Blog\n", printed);
            Assert.Equal(Visibility.Collapsed, Rectangle("canVideorama", 0));
            Assert.Equal("#3A3A3A", Label("canVideorama"));
            Assert.Equal(Visibility.Visible, Rectangle("canBlog", 0));
        }

        [Fact]
        public void TypingBuildsTheSearchAndEnterRaisesSearch()
        {
            page.Do("key 30", "key 9", "key 31", "key 32", "key 1");
            Assert.Equal("a b", page.Show("txtSearch", "Text"));
            Assert.Contains("event BannerScripts.CB_Search", page.Do("key 3"));

            page.Do("enter canSearch");
            Assert.Equal("#F0F0AA", page.Show("searchBackground", "Fill"));
            page.Do("leave canSearch");
            Assert.Equal("#FFFFFF", page.Show("searchBackground", "Fill"));
        }

        [Fact]
        public void NumpadAndDecimalKeysAddNothing()
        {
            // None of these keys may add text to the box.
            page.Do("key 68", "key 69", "key 71", "key 73", "key 75", "key 77", "key 81", "key 1");
            Assert.Equal("", page.Show("txtSearch", "Text"));
        }
    }

    public class CoverFlowTests
    {
        readonly Part page = new Part("003_CoverFlow");

        [Fact]
        public void SevenCoversLoadAndAreLaidOutInARow()
        {
            Assert.Equal(7, page.Find<Canvas>("mainContainer").Children.Count);
            for (int i = 1; i <= 7; i++)
                Assert.Equal((24 + (i - 1) * 80).ToString(), page.Show("can" + i, "Canvas.Left"));
        }

        [Fact]
        public void HoveringACoverMakesItTheBigCentreOne()
        {
            page.Do("enter can4");
            // The hovered cover is scaled to 1.8 and fully opaque. Covers to its left skew by
            // -20.063 and those to its right by 20.063.
            Assert.Equal("1.8", page.Show("tscale4", "ScaleX"));
            Assert.Equal("1", page.Show("can4", "Opacity"));
            Assert.Equal("-20.063", page.Show("tskew3", "AngleY"));
            for (int i = 5; i <= 7; i++)
                Assert.Equal("20.063", page.Show("tskew" + i, "AngleY"));
            AssertOnTop(4);
        }

        [Fact]
        public void TheHoveredCoverStaysOnTopAfterManyHovers()
        {
            // After 100 alternating hovers, the cover hovered next must still rise above all the
            // others.
            for (int i = 0; i < 100; i++)
                page.Do(i % 2 == 0 ? "enter can2" : "enter can6");
            page.Do("enter can3");
            AssertOnTop(3);
        }

        void AssertOnTop(int cover)
        {
            // The cover's ZIndex must be strictly greater than that of each of the other six.
            int top = int.Parse(page.Show("can" + cover, "Canvas.ZIndex"));
            for (int i = 1; i <= 7; i++)
                if (i != cover)
                    Assert.True(int.Parse(page.Show("can" + i, "Canvas.ZIndex")) < top);
        }

        [Fact]
        public void AClickRestartsTheFlowAndAtItsEndCanvas3GoesBehind()
        {
            // The second press, 600 ms after the first, restarts the flow. 600 ms after that press
            // canvas3 is still at 0, and 1000 ms after it canvas3 is at -1, while a flow timed
            // from the first press would already have ended at the first check.
            page.Do("down mainContainer", "wait 600", "down mainContainer", "wait 600");
            Assert.Equal("0", page.Show("canvas3", "Canvas.ZIndex"));
            page.Do("wait 400");
            Assert.Equal("-1", page.Show("canvas3", "Canvas.ZIndex"));
        }
    }

    public class CategoriesTests
    {
        readonly Part page = new Part("004_Categories");

        [Fact]
        public void ThumbnailsLoadAndTheElevenItemsAppear()
        {
            // canStars starts collapsed and appears, with every other item in canAssets, once
            // loading finishes on wait 0.
            Assert.Equal("Collapsed", page.Show("canStars", "Visibility"));
            page.Do("wait 0");
            foreach (UIElement item in page.Find<Canvas>("canAssets").Children)
                Assert.Equal(Visibility.Visible, item.Visibility);
            Assert.StartsWith("Stars.png (", page.Show("image10", "Source"));
            Assert.StartsWith("FlashingLight.png (", page.Show("reflection11", "Source"));
        }

        [Fact]
        public void DraggingTheScrollbarPansTheItems()
        {
            // Pressing the thumb and moving over the track to x=500 puts the thumb at 435 and pans
            // the items to -355.
            page.Do("down canScrollBarPointer", "move scrollbar_hollow 500 0");
            Assert.Equal("435", page.Show("canScrollBarPointer", "Canvas.Left"));
            Assert.Equal("-355", page.Show("canAssets", "Canvas.Left"));

            // After release, moves no longer drag the thumb.
            page.Do("up canScrollBarPointer", "move scrollbar_hollow 600 0");
            Assert.Equal("435", page.Show("canScrollBarPointer", "Canvas.Left"));
        }

        [Fact]
        public void TheDragGoesOnPastTheThumbAndEndsOffTheTrack()
        {
            // Leaving the thumb during the drag does not end it: the move from 500 to 600 shifts
            // the thumb by the same 100, from 435 to 535.
            page.Do("down canScrollBarPointer", "move scrollbar_hollow 500 0", "leave canScrollBarPointer", "move scrollbar_hollow 600 0");
            Assert.Equal("535", page.Show("canScrollBarPointer", "Canvas.Left"));

            // Leaving the track ends the drag, so the move to 700 changes nothing.
            page.Do("leave scrollbar_hollow", "move scrollbar_hollow 700 0");
            Assert.Equal("535", page.Show("canScrollBarPointer", "Canvas.Left"));
        }

        [Fact]
        public void ClickingAnItemRaisesAsset()
        {
            Assert.Contains("event CategoryScripts.CB_Asset", page.Do("up canStars"));
        }
    }

    public class MediaCoverFlowTests
    {
        [Fact]
        public void ThePageLoadsAndBindsItsCoversAndTexts()
        {
            Part page = new Part("006_MediaCoverFlow");
            // DeclaredOnly with NonPublic and Instance picks only the page class's own non-public
            // instance fields, which are expected to number 16.
            FieldInfo[] fields = page.Host.Page.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            Assert.Equal(16, fields.Length);
            foreach (FieldInfo field in fields)
            {
                Assert.NotNull(field.GetValue(page.Host.Page));
                // Each field must hold the very object FindName returns for its name, so the
                // fields are bound to the loaded XAML.
                Assert.Same(page.Find<object>(field.Name), field.GetValue(page.Host.Page));
            }
            Assert.Equal("", page.Show("txtAlbumName", "Text"));
        }
    }
}
