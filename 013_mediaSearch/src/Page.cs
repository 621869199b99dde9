/*
 * A Silverlight canvas that works as a keyboard-driven search box and is exposed to page script
 * under the name "MediaSearchScripts". Letter and space keys append to the text in txtSearch,
 * while Backspace and Delete remove its last character. Enter stores the action "search" and the
 * current text, then raises CB_NavigateTo so a script handler can read NavigateAction and
 * NavigateValue. Named elements are looked up only when Loaded fires, and the key and mouse
 * handlers are attached at that same point. Hovering the inner rectangle tints it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace mediaSearch
{
	[System.Windows.Browser.Scriptable]
	public class Page : Canvas
	{
		// control declarations

		Rectangle outerSearch;
		Rectangle innerSearch;
		Canvas magnify;
		TextBlock txtSearch;

		/// <summary>
		/// Each `as` cast leaves its field null if no element has that name or the element is of
		/// another type.
		/// </summary>
		private void InitializeComponent()
		{
			outerSearch = FindName("outerSearch") as Rectangle;
			innerSearch = FindName("innerSearch") as Rectangle;
			magnify = FindName("magnify") as Canvas;
			txtSearch = FindName("txtSearch") as TextBlock;
		}

		// interface to JavaScript

		[System.Windows.Browser.Scriptable]
		public event EventHandler CB_NavigateTo;
		/// <summary>
		/// Both fields are written before CB_NavigateTo is raised, so a listener always reads the
		/// new pair.
		/// </summary>
		string _navigateAction;
		string _navigateValue;

		[System.Windows.Browser.Scriptable]
		public string NavigateAction { get { return _navigateAction; } }
		[System.Windows.Browser.Scriptable]
		public string NavigateValue { get { return _navigateValue; } }

		// JavaScript event handlers

		[System.Windows.Browser.Scriptable]
		public bool Callback (string action, string values)
		{
			// Only the empty action is handled, by clearing both values and raising the event. Any
			// other action is ignored, and true is returned in every case.
			switch (action)
			{
				case "":
					_navigateAction = "";
					_navigateValue = "";
					if (CB_NavigateTo != null) CB_NavigateTo(this, new EventArgs());
					break;
			}
			return true;
		}

		public Page()
		{
			// Registration lets page script call Callback and subscribe to CB_NavigateTo through
			// the registered name.
			System.Windows.WebApplication.Current.RegisterScriptableObject("MediaSearchScripts", this);
			Loaded += new EventHandler(Page_Loaded);
		}

		void Page_Loaded(object sender, EventArgs args)
		{
			// Element lookup runs here rather than in the constructor because the hover handlers
			// below dereference innerSearch.
			InitializeComponent();
			KeyDown += new KeyboardEventHandler(Page_KeyDown);
			innerSearch.MouseEnter += new MouseEventHandler(innerSearch_MouseEnter);
			innerSearch.MouseLeave += new EventHandler(innerSearch_MouseLeave);
		}

		void innerSearch_MouseLeave(object sender, EventArgs e)
		{
			innerSearch.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
		}

		void innerSearch_MouseEnter(object sender, MouseEventArgs e)
		{
			innerSearch.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(240, 240, 170));
		}

		/// <summary>
		/// args.Key is cast straight to this enum, so each number must match the platform's key
		/// code. Renumbering would route keys to the wrong case.
		/// </summary>
		private enum Keys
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

		void Page_KeyDown(object sender, KeyboardEventArgs e)
		{
			keyHandler(sender, e);
		}

		protected void keyHandler(object sender, KeyboardEventArgs args)
		{
			// A code with no named member here also reaches default, and there ToString yields its
			// digits.
			Keys key = (Keys)args.Key;
			switch (key)
			{
				// Arrow keys and their numpad counterparts are grouped but currently change
				// nothing.
				case Keys.NUMPAD4:
				case Keys.LEFT:
					break;
				case Keys.NUMPAD8:
				case Keys.UP:
					break;
				case Keys.NUMPAD6:
				case Keys.RIGHT:
					break;
				case Keys.NUMPAD2:
				case Keys.DOWN:
					break;
				case Keys.ADD:
					break;
				// Modifier, editing, navigation, operator, digit and function keys all fall
				// through to a no-op, so they never add text.
				case Keys.ALT:
				case Keys.CAPSLOCK:
				case Keys.CTRL:
				case Keys.SHIFT:
				case Keys.TAB:
				case Keys.ESCAPE:
				case Keys.END:
				case Keys.HOME:
				case Keys.INSERT:
				case Keys.PAGEUP:
				case Keys.PAGEDOWN:
				case Keys.KEYNONE:
				case Keys.KEYUNKNOWN:
				case Keys.MULTIPLY:
				case Keys.DIVIDE:
				case Keys.SUBTRACT:
					break;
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
					break;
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
					break;
				case Keys.DELETE:			// Back
				case Keys.BACKSPACE:
					// The guard keeps Substring from receiving a length of -1 on empty text. For
					// example, "abc" becomes "ab".
					if (txtSearch.Text.Length > 0)
						txtSearch.Text = txtSearch.Text.Substring(0, txtSearch.Text.Length - 1);
					break;
				case Keys.ENTER:
					// The search text is captured before the event is raised, so handlers see
					// exactly what was typed.
					_navigateAction = "search";
					_navigateValue = txtSearch.Text;
					if (CB_NavigateTo != null) CB_NavigateTo(this, new EventArgs());
					break;
				case Keys.SPACE:				// SPACE
					txtSearch.Text += " ";
					break;
				default: 
					// Only keys with no case above reach here, which leaves the letters A-Z. The
					// enum name is lowercased and appended, so pressing Q adds "q".
					txtSearch.Text += key.ToString().ToLower();
					break;
			}
		}
	}
}
