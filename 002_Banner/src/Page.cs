/*
 * Drives a banner of five clickable canvas buttons plus a search box, and passes clicks and
 * searches to page script through events. The constructor registers the instance for scripting and
 * waits for Loaded. Page_Loaded then looks up the named elements and attaches the mouse and
 * keyboard handlers. Each button canvas holds a selected-state rectangle, a hover rectangle and a
 * label as children 0, 1 and 2. The hover and click handlers restyle these children and record the
 * clicked canvas's Name in SelectedID, the one piece of state they share. Key presses anywhere on
 * the page edit the search text, and Enter raises CB_Search.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Browser;


namespace Banner
{
    /// <summary>
    /// Marked scriptable so the instance registered in the constructor, and its scriptable events,
    /// can be reached from page script.
    /// </summary>
    [Scriptable]
    public class Page : Canvas
    {
        private int TimerCounter = 0;
        private const double c_TimerSizeInPoints = 100.0;
        private HtmlTimer LoadTimer;

        private Canvas CanBlendCandy;
        private Canvas CanExtravaganza;
        private Canvas CanPicturesque;
        private Canvas CanVideorama;
        private Canvas CanBlog;
        private Canvas CanSearch;

        /// <summary>
        /// Name of the currently selected button canvas; null until the first click and empty after
        /// clearAllSelected resets a selection. The hover handlers compare against it to leave the
        /// selected button's styling alone.
        /// </summary>
        string SelectedID;

        Rectangle cursor;
        Rectangle searchBackground;
        TextBlock txtSearch;
        Storyboard cursorAnim;

        /// <summary>
        /// Like the other button events, raised from Button_MouseLeftButtonDown for the matching
        /// canvas and null-checked first, so a click with no subscriber only changes styling.
        /// </summary>
        [Scriptable]
        public event EventHandler CB_BlendCandy;
        [Scriptable]
        public event EventHandler CB_Extravaganza;
        [Scriptable]
        public event EventHandler CB_Picturesque;
        [Scriptable]
        public event EventHandler CB_Videorama;
        [Scriptable]
        public event EventHandler CB_Blog;
        /// <summary>
        /// Raised only by the Enter key in keyHandler; the search canvas gets hover handlers but no
        /// click handler.
        /// </summary>
        [Scriptable]
        public event EventHandler CB_Search;

        public Page()
        {
            // Exposes this object to the hosting page's script under the name BannerScripts, which
            // is how script subscribes to the scriptable events.
            WebApplication.Current.RegisterScriptableObject("BannerScripts", this);
            // FindName lookups and handler wiring happen in Page_Loaded, after the page content
            // has loaded.
            this.Loaded += new EventHandler(Page_Loaded);
        }

        void Page_Loaded(object sender, EventArgs args)
        {
            // Each cast assumes the named element exists with that type: a missing name yields
            // null and the handler subscription below throws, while a wrong type throws at the
            // cast.
            CanBlendCandy = (Canvas)FindName("canBlendCandy");
            CanExtravaganza = (Canvas)FindName("canExtravaganza"); 
            CanPicturesque = (Canvas)FindName("canPicturesque"); 
            CanVideorama = (Canvas)FindName("canVideorama");
            CanBlog = (Canvas)FindName("canBlog"); 
            CanSearch = (Canvas)FindName("canSearch");
            txtSearch = (TextBlock)FindName("txtSearch");
            searchBackground = (Rectangle)FindName("searchBackground");
            cursor = (Rectangle)FindName("cursor");
            cursorAnim = (Storyboard)FindName("cursorBlink");


            // All five buttons share one set of handlers that tell them apart by the sender's
            // Name. A new button therefore needs these four subscriptions, a case in the click
            // switch and the same three-child layout.
            CanBlendCandy.MouseEnter += new MouseEventHandler(Button_MouseEnter);
            CanBlendCandy.MouseLeave += new EventHandler(Button_MouseLeave);
            CanBlendCandy.MouseLeftButtonDown += new MouseEventHandler(Button_MouseLeftButtonDown);
            CanBlendCandy.MouseLeftButtonUp += new MouseEventHandler(Button_MouseLeftButtonUp);

            CanExtravaganza.MouseEnter += new MouseEventHandler(Button_MouseEnter);
            CanExtravaganza.MouseLeave += new EventHandler(Button_MouseLeave);
            CanExtravaganza.MouseLeftButtonDown += new MouseEventHandler(Button_MouseLeftButtonDown);
            CanExtravaganza.MouseLeftButtonUp += new MouseEventHandler(Button_MouseLeftButtonUp);

            CanPicturesque.MouseEnter += new MouseEventHandler(Button_MouseEnter);
            CanPicturesque.MouseLeave += new EventHandler(Button_MouseLeave);
            CanPicturesque.MouseLeftButtonDown += new MouseEventHandler(Button_MouseLeftButtonDown);
            CanPicturesque.MouseLeftButtonUp += new MouseEventHandler(Button_MouseLeftButtonUp);

            CanVideorama.MouseEnter += new MouseEventHandler(Button_MouseEnter);
            CanVideorama.MouseLeave += new EventHandler(Button_MouseLeave);
            CanVideorama.MouseLeftButtonDown += new MouseEventHandler(Button_MouseLeftButtonDown);
            CanVideorama.MouseLeftButtonUp += new MouseEventHandler(Button_MouseLeftButtonUp);

            CanBlog.MouseEnter += new MouseEventHandler(Button_MouseEnter);
            CanBlog.MouseLeave += new EventHandler(Button_MouseLeave);
            CanBlog.MouseLeftButtonDown += new MouseEventHandler(Button_MouseLeftButtonDown);
            CanBlog.MouseLeftButtonUp += new MouseEventHandler(Button_MouseLeftButtonUp);

            // Keys are handled for the whole page rather than the search canvas, so typing edits
            // the search text wherever the pointer is.
            this.KeyDown += new KeyboardEventHandler(Page_KeyDown);
            CanSearch.MouseEnter += new MouseEventHandler(CanSearch_MouseEnter);
            CanSearch.MouseLeave += new EventHandler(CanSearch_MouseLeave);
         }

        void Page_KeyDown(object sender, KeyboardEventArgs e)
        {
            keyHandler(sender, e);
        }

        /// <summary>
        /// Names the integer key codes; keyHandler casts args.Key straight to this type, so these
        /// values must match the codes the runtime delivers.
        /// </summary>
        enum Keys : int
        {
            KEYNONE = 0,
            BACKSPACE = 1,
            TAB = 2,
            ENTER = 3,
            SHIFT = 4,
            CTRL = 5,
            ALT = 6,
            CAPSLOCK = 7,
            ESCAPE = 8,
            SPACE = 9,
            PAGEUP = 10,
            PAGEDOWN = 11,
            END = 12,
            HOME = 13,
            LEFT = 14,
            UP = 15,
            RIGHT = 16,
            DOWN = 17,
            INSERT = 18,
            DELETE = 19,
            DIGIT0 = 20,
            DIGIT1 = 21,
            DIGIT2 = 22,
            DIGIT3 = 23,
            DIGIT4 = 24,
            DIGIT5 = 25,
            DIGIT6 = 26,
            DIGIT7 = 27,
            DIGIT8 = 28,
            DIGIT9 = 29,
            A = 30,
            B = 31,
            C = 32,
            D = 33,
            E = 34,
            F = 35,
            G = 36,
            H = 37,
            I = 38,
            J = 39,
            K = 40,
            L = 41,
            M = 42,
            N = 43,
            O = 44,
            P = 45,
            Q = 46,
            R = 47,
            S = 48,
            T = 49,
            U = 50,
            V = 51,
            W = 52,
            X = 53,
            Y = 54,
            Z = 55,
            F1 = 56,
            F2 = 57,
            F3 = 58,
            F4 = 59,
            F5 = 60,
            F6 = 61,
            F7 = 62,
            F8 = 63,
            F9 = 64,
            F10 = 65,
            F11 = 66,
            F12 = 67,
            NUMPAD0 = 68,
            NUMPAD1 = 69,
            NUMPAD2 = 70,
            NUMPAD3 = 71,
            NUMPAD4 = 72,
            NUMPAD5 = 73,
            NUMPAD6 = 74,
            NUMPAD7 = 75,
            NUMPAD8 = 76,
            NUMPAD9 = 77,
            MULTIPLY = 78,
            ADD = 79,
            SUBTRACT = 80,
            DECIMAL = 81,
            DIVIDE = 82,
            KEYUNKNOWN = 255
        }
        protected void keyHandler(object sender, KeyboardEventArgs args)
        {
            Keys code = (Keys)args.Key;
            switch (code)
            {
                // These cases, and the other break-only groups below, swallow the key without
                // touching the search text.
                case Keys.NUMPAD4:
                case Keys.LEFT:
                case Keys.NUMPAD8:
                case Keys.UP:
                case Keys.NUMPAD6:
                case Keys.RIGHT:
                case Keys.NUMPAD2:
                case Keys.DOWN:
                case Keys.ADD:
                case Keys.ALT:
                    break;
                // The length guard keeps Substring from being asked for a length of -1 when the
                // text is already empty.
                case Keys.BACKSPACE:
                    if (txtSearch.Text.Length > 0)
                        txtSearch.Text = txtSearch.Text.Substring(0, txtSearch.Text.Length - 1);
                    break;
                case Keys.CAPSLOCK:
                case Keys.CTRL:
                    break;
                // Behaves exactly like Backspace, dropping the last character, since there is no
                // caret position to delete at.
                case Keys.DELETE:
                    if (txtSearch.Text.Length > 0)
                        txtSearch.Text = txtSearch.Text.Substring(0, txtSearch.Text.Length - 1);
                    break;
                // Digits, including every numpad digit not already listed above, are ignored, so a
                // search cannot contain numbers.
                case Keys.DIGIT0:
                case Keys.DIGIT1:
                case Keys.DIGIT2:
                case Keys.DIGIT3:
                case Keys.DIGIT4:
                case Keys.DIGIT5:
                case Keys.DIGIT6:
                case Keys.DIGIT7:
                case Keys.DIGIT8:
                case Keys.DIGIT9:
                case Keys.NUMPAD0:
                case Keys.NUMPAD1:
                case Keys.NUMPAD3:
                case Keys.NUMPAD5:
                case Keys.NUMPAD7:
                case Keys.NUMPAD9:
                case Keys.DECIMAL:
                case Keys.DIVIDE:
                case Keys.END:
                    break;
                // Raises CB_Search with empty EventArgs and leaves the text in txtSearch
                // unchanged.
                case Keys.ENTER:
                    if (CB_Search != null)
                        CB_Search(this, new EventArgs()); break;
                case Keys.ESCAPE:
                case Keys.F1:
                case Keys.F2:
                case Keys.F3:
                case Keys.F4:
                case Keys.F5:
                case Keys.F6:
                case Keys.F7:
                case Keys.F8:
                case Keys.F9:
                case Keys.F10:
                case Keys.F11:
                case Keys.F12:
                case Keys.HOME:
                case Keys.INSERT:
                case Keys.KEYNONE:
                case Keys.KEYUNKNOWN:
                case Keys.MULTIPLY:
                case Keys.PAGEDOWN:
                case Keys.PAGEUP:
                case Keys.SHIFT:
                case Keys.SUBTRACT:
                case Keys.TAB:
                    break;
                case Keys.SPACE:
                    txtSearch.Text += " ";
                    break;

                default:
                    // Among the defined members only A to Z fall through to here, and ToString
                    // gives the member name, so the code 30 appends "a". A code with no member,
                    // such as 90, appends its digits "90".
                    txtSearch.Text = txtSearch.Text + code.ToString().ToLower();
                    break;
            }
        }
        void CanSearch_MouseEnter(object sender, MouseEventArgs e)
        {
            // Light yellow while the pointer is over the search box; CanSearch_MouseLeave restores
            // white.
            searchBackground.Fill = new SolidColorBrush(Color.FromRgb(240, 240, 170));
        }
        void CanSearch_MouseLeave(object sender, EventArgs e)
        {
            searchBackground.Fill = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        }
        void ShowCursor()
        {
            cursor.Visibility = Visibility.Visible;
        }

        void HideCursor()
        {
            cursor.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Undoes the selected look of the canvas named in SelectedID: collapses its selected
        /// rectangle, sets its label back to dark grey and empties SelectedID. Before the first
        /// click SelectedID is null, so the Length check throws and the empty catch swallows it,
        /// leaving nothing to reset. The same catch also absorbs a name that FindName cannot
        /// resolve or children of unexpected types.
        /// </summary>
        void clearAllSelected()
        {
            try
            {
                if (SelectedID.Length != 0)
                {
                    Canvas oldSel = (Canvas)FindName(SelectedID);
                    TextBlock txb = (TextBlock)oldSel.Children[2];
                    Rectangle btn = (Rectangle)oldSel.Children[0];
                    Rectangle hover = (Rectangle)oldSel.Children[1];
                    btn.Visibility = Visibility.Collapsed;
                    txb.Foreground = new SolidColorBrush(Color.FromRgb(58, 58, 58));
                    SelectedID = "";
                }
            }
            catch
            {
            }
           
        }

        /// <summary>
        /// Shows the hover rectangle and turns the label white, except on the selected button,
        /// whose selected rectangle and white label stay as they are.
        /// </summary>
        void Button_MouseEnter(object sender, MouseEventArgs e)
        {
            Canvas Source = (Canvas)sender;
            TextBlock txb = (TextBlock)Source.Children[2];
            Rectangle btn = (Rectangle)Source.Children[0];
            Rectangle hover = (Rectangle)Source.Children[1];

            if (Source.Name != SelectedID)
            {
                txb.Foreground = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                hover.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Reverses Button_MouseEnter, restoring the dark grey label (58, 58, 58) that
        /// clearAllSelected also uses. The selected button is skipped so leaving it does not grey
        /// out its label.
        /// </summary>
        void Button_MouseLeave(object sender, EventArgs e)
        {
            Canvas Source = (Canvas)sender;
            TextBlock txb = (TextBlock)Source.Children[2];
            Rectangle btn = (Rectangle)Source.Children[0];
            Rectangle hover = (Rectangle)Source.Children[1];
            if (Source.Name != SelectedID)
            {
                txb.Foreground = new SolidColorBrush(Color.FromRgb(58, 58, 58));
                hover.Visibility = Visibility.Collapsed;
            }

        }
        /// <summary>
        /// Calls clearAllSelected before restyling so only one button shows as selected; clicking
        /// the already selected button resets and then reselects it. The hover rectangle is
        /// collapsed because the selected rectangle takes its place.
        /// </summary>
        void Button_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            Canvas Source = (Canvas)sender;
            TextBlock txb = (TextBlock)Source.Children[2];
            Rectangle btn = (Rectangle)Source.Children[0];
            Rectangle hover = (Rectangle)Source.Children[1];
            clearAllSelected();
            txb.Foreground = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            hover.Visibility = Visibility.Collapsed;
            btn.Visibility = Visibility.Visible;
            // Set before the event is raised, so a subscriber already sees the new selection.
            SelectedID = Source.Name;
            // Matches the lowercased canvas Name, so "canBlendCandy" becomes "canblendcandy". A
            // canvas whose name has no case here is still selected but raises no event.
            switch (Source.Name.ToLower())
            {
                case "canextravaganza":
                    if (CB_Extravaganza != null)
                        CB_Extravaganza(this, new EventArgs());
                    break;
                case "canblendcandy":
                    if (CB_BlendCandy != null)
                        CB_BlendCandy(this, new EventArgs());
                    break;
                case "canpicturesque":
                    if ( CB_Picturesque != null)
                        CB_Picturesque(this, new EventArgs());
                    break;
                case "canvideorama":
                    if (CB_Videorama != null)
                        CB_Videorama(this, new EventArgs());
                    break;
                case "canblog":
                    if  (CB_Blog != null)
                        CB_Blog(this, new EventArgs());
                    break;
            }



        }

        /// <summary>
        /// Reads the same three children as the other button handlers and changes nothing, so the
        /// whole effect of a click comes from the button-down handler.
        /// </summary>
        void Button_MouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            Canvas Source = (Canvas)sender;
            TextBlock txb = (TextBlock)Source.Children[2];
            Rectangle btn = (Rectangle)Source.Children[0];
            Rectangle hover = (Rectangle)Source.Children[1];

        }
        void timer_Completed (object sender, EventArgs e){}


        
    }
}
