/*
 * Drives a three-button highlight bar that browser script can reach. The constructor registers the
 * page under "MediaViewScripts" and leaves control lookup and handler wiring to Loaded. Hovering
 * shows a faint rectangle, and a click marks one rectangle as selected, stores the navigation pair
 * and raises CB_NavigateTo. Script can also call Callback, whose only handled action clears the
 * pair and raises the same event. selectedButtonName is the shared state that keeps the selected
 * rectangle visible through hover and leave.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace mediaView
{
    [System.Windows.Browser.Scriptable]
    public partial class Page : Canvas {
        private string _navigateAction;
        private string _navigateValue;
        /// <summary>
        /// Starts as "butSel2", so that rectangle counts as selected before any click, and hover
        /// and leave leave it alone.
        /// </summary>
        string selectedButtonName = "butSel2";

        public Page()
        {
            WebApplication.Current.RegisterScriptableObject("MediaViewScripts", this);
            Loaded += new EventHandler(Page_Loaded);            
        }

        void Page_Loaded(object sender, EventArgs args) {
            // Must run before the wiring below, since can1 to can3 are only assigned here.
            InitializeComponent();

            can1.MouseEnter += new MouseEventHandler(button_MouseEnter);
            can2.MouseEnter += new MouseEventHandler(button_MouseEnter);
            can3.MouseEnter += new MouseEventHandler(button_MouseEnter);

            can1.MouseLeave += new EventHandler(button_MouseLeave);
            can2.MouseLeave += new EventHandler(button_MouseLeave);
            can3.MouseLeave += new EventHandler(button_MouseLeave);

            can1.MouseLeftButtonUp += new MouseEventHandler(can_MouseLeftButtonUp);
            can2.MouseLeftButtonUp += new MouseEventHandler(can_MouseLeftButtonUp);
            can3.MouseLeftButtonUp += new MouseEventHandler(can_MouseLeftButtonUp);
        }

        private void can_MouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            if (selectedButtonName != "") // Un-select the previous button
                unselectAllButtons();

            Canvas c1 = (Canvas)sender;
            // Each canvas needs a Rectangle at child index 1; any other element there makes the
            // cast throw.
            Rectangle r1 = (Rectangle)c1.Children[1]; // index for rectangle (button) is 1
            r1.Opacity = 1.0;
            r1.Visibility = Visibility.Visible;
            // Hover and leave compare against this name, which is how the clicked rectangle stays
            // at full opacity and visible.
            selectedButtonName = r1.Name;

            _navigateAction = "viewSelected";
            _navigateValue = selectedButtonName;

            // The action and value are set before the event is raised, so handlers reading
            // NavigateAction and NavigateValue see the new pair.
            if (CB_NavigateTo != null)
                CB_NavigateTo(this, new EventArgs());
        }

        private void unselectAllButtons()
        {
            // Each collapse has its own try, so one missing rectangle (a null field) does not stop
            // the others from being collapsed.
            try { butSel1.Visibility = Visibility.Collapsed; } catch { }
            try { butSel2.Visibility = Visibility.Collapsed; } catch { }
            try { butSel3.Visibility = Visibility.Collapsed; } catch { }
        }

        private void button_MouseEnter(object sender, MouseEventArgs e)
        {
            Canvas c1 = (Canvas)sender;
            Rectangle r1 = (Rectangle)c1.Children[1]; // index for rectangle (button) is 1
            // don't change opacity on currently selected!
            if (selectedButtonName == r1.Name)
                return;
            // proceed
            r1.Opacity = 0.3;
            r1.Visibility = Visibility.Visible;
        }

        private void button_MouseLeave(object sender, EventArgs e)
        {
            Canvas c1 = (Canvas)sender;
            Rectangle r1 = (Rectangle)c1.Children[1]; // index for rectangle (button) is 1
            
            // This keeps the selected rectangle visible after the pointer leaves it.
            if (selectedButtonName != r1.Name) // and only if this button is not the selected one
                r1.Visibility = Visibility.Collapsed;
            else { // nothing, thereby not changing the "selected-flag" of the button
            }
        }

        [System.Windows.Browser.Scriptable]
        public event EventHandler CB_NavigateTo;

        [System.Windows.Browser.Scriptable]
        public string NavigateAction
        {
            get { return _navigateAction; }
        }

        [System.Windows.Browser.Scriptable]
        public string NavigateValue
        {
            get { return _navigateValue; }
        }

        [System.Windows.Browser.Scriptable]
        public bool Callback(string action, string values)
        {
            // sets the local navigate variables
            switch (action)
            {
                // Only the empty action is handled; any other action changes nothing and still
                // returns true.
                case "":
                    _navigateAction = "";
                    _navigateValue = "";
                  if (CB_NavigateTo != null)
                    CB_NavigateTo(this, new EventArgs());
                  break;
            }

            return true;
        }

   }
}
