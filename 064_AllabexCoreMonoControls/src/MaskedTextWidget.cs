/*
 * Builds a GTK text entry inside a frame with a drawn border, optional up/down spin buttons and
 * extra buttons on the right, and filters typed input against a numeric mask. Typed text goes
 * through Buffer_InsertText, which drops a character that is not a digit, comma or period. It then
 * trims the text to the length the mask allows and reinserts dots through get_value_by_maxlength
 * and get_value_with_points. Text set through the Text property skips that filter by way of the
 * settingText flag. Hover and focus handlers on the entry, frame and buttons switch their Gtk
 * states between Active and Normal, so the background colours set in the constructor follow the
 * pointer and focus.
 */
using Gdk;
using Gtk;
using System;
using System.Linq;
using System.ComponentModel;
using System.Text;

namespace Allabex.Core.MonoControls
{
	public class MaskedTextWidget:EventBox
	{
		private VBox vBox;
		private readonly HBox m_container = new HBox {Name = "m_container"};
		private readonly EventBox m_mainContainer;
		private readonly HBox m_leftButtons = new HBox {Name = "m_LeftButtons"};
		private readonly BorderlessEntry m_controleditor;
		private readonly HBox m_rightButtons = new HBox {Name = "m_RightButtons"};
		private EventBoxButton buttonRight;
		private EventBoxButton upbutton;
		private EventBoxButton downbutton;
		/// <summary>
		/// Kept alongside the entry's own MaxLength by the MaxLength setter; get_maskedValue
		/// compares against it through the property.
		/// </summary>
		private int maxLength;
		private string maskInput;
		private bool enabled = true;
		/// <summary>
		/// Guard read by Buffer_InsertText; the Text setter raises and clears it, and the finally
		/// block clears it even if the assignment throws, so filtering cannot stay switched off.
		/// </summary>
		private bool settingText;

		public event EventHandler UpButtonClicked;

		public event EventHandler DownButtonClicked;

		/// <summary>
		/// Raised when the entry's text changes (typed or set).
		/// </summary>
		public event EventHandler TextChanged {
			add { m_controleditor.Changed += value; }
			remove { m_controleditor.Changed -= value; }
		}

		/// <summary>
		/// Raised when a key is pressed in the entry (which consumes keys such as Enter).
		/// </summary>
		public event KeyPressEventHandler EntryKeyPress {
			add { m_controleditor.KeyPressEvent += value; }
			remove { m_controleditor.KeyPressEvent -= value; }
		}

		public int MaxLength {
			get{ return maxLength; } 
			set{ maxLength = value; m_controleditor.MaxLength = value; } 
		}

		public string Text {
			get { 
				return m_controleditor.Text;
			}
			set { 
				// Text set from code is shown as given; only typed input goes through the filter.
				settingText = true;
				try {
					m_controleditor.Text = value;
				} finally {
					settingText = false;
				}
			}
		}

		/// <summary>
		/// Hides the inherited State: the getter reads the base widget's state, but the setter only
		/// pushes states onto the entry, frame and right button and leaves this widget's own state
		/// unchanged. Only Active and Normal are handled, and any other value does nothing. Normal
		/// keeps the entry and frame Active while the entry has focus.
		/// </summary>
		public Gtk.StateType State {
			get { 
				return base.State; 
			}
			set { 
				if (value == Gtk.StateType.Active) {
					m_controleditor.State = Gtk.StateType.Active;
					m_mainContainer.State = Gtk.StateType.Active;
					if (buttonRight != null)
						buttonRight.State = Gtk.StateType.Normal;
				}

				if (value == Gtk.StateType.Normal) {
					if (m_controleditor.HasFocus) {
						m_controleditor.State = Gtk.StateType.Active;
						m_mainContainer.State = Gtk.StateType.Active;
					} else {
						m_controleditor.State = Gtk.StateType.Normal;
						m_mainContainer.State = Gtk.StateType.Normal;
						if (buttonRight != null)
							buttonRight.State = Gtk.StateType.Normal;
					}
				}
			}
		}

		public string MaskInput {
			get{ return maskInput; }
			set{ maskInput = value; }
		}

		[DefaultValue(MonoButtonDisplayStyle.Never)]
		public MonoButtonDisplayStyle SpinButtonDisplayStyle {
			set {
				SetVisibleSpinButton(value);
			}
		}

		public MaskedTextWidget ()
		{
			Name = "MonoGtkEditorMaskedControlBase";

			m_mainContainer = new EventBox ();
			m_mainContainer.Add (m_container);
			// Each expose of the frame draws its border outline in m_mainContainer_ExposeEvent.
			m_mainContainer.ExposeEvent += new ExposeEventHandler (m_mainContainer_ExposeEvent);
			// The packing order sets the left-to-right layout: left buttons, then the entry (the
			// only child that expands), then the spin buttons, then the right buttons.
			m_container.PackStart (m_leftButtons, false, false, 0);

			m_controleditor = new BorderlessEntry {CanFocus = true, Name = "m_controleditor"};
			m_controleditor.SetSizeRequest (100, 20);
			// Keeps the entry's requested height equal to the row's allocated height;
			// AddButtonsRight reads this HeightRequest to size its button.
			this.m_container.SizeAllocated += (object sender, SizeAllocatedArgs args) => {
				m_controleditor.HeightRequest = args.Allocation.Height;
			};
			m_container.PackStart (m_controleditor, true, true, 0);
			vBox = new VBox ();
			upbutton = new EventBoxButton {
				BorderWidth = 1, 
				Name = "upbutton", 
				WidthRequest = 20, 
				HeightRequest = 10,
				BorderEdges = BorderEdges.Bottom | BorderEdges.Left, 
				Pixbuf = Pixbuf.LoadFromResource ("Allabex.Core.MonoControls.Images.up.png"),
			};
			upbutton.EnterNotifyEvent += this.m_upbutton_HandleEnterNotifyEvent;
			upbutton.LeaveNotifyEvent += this.m_upbutton_HandleLeaveNotifyEvent;
			// When either spin button raises QueueDrawed, the entry queues a redraw too.
			upbutton.QueueDrawed += QueueDrawed;
			upbutton.Clicked += new EventHandler(this.m_upbutton_Clicked);
			downbutton = new EventBoxButton {
				BorderWidth = 1, 
				Name = "downbutton", 
				WidthRequest = 20, 
				HeightRequest = 10,
				BorderEdges = BorderEdges.Top | BorderEdges.Left, 
				Pixbuf = Pixbuf.LoadFromResource ("Allabex.Core.MonoControls.Images.down.png"),
			};

			downbutton.EnterNotifyEvent += this.m_downbutton_HandleEnterNotifyEvent;
			downbutton.LeaveNotifyEvent += this.m_downbutton_HandleLeaveNotifyEvent;
			downbutton.Clicked += new EventHandler(this.m_downbutton_Clicked);
			downbutton.QueueDrawed += QueueDrawed;

			vBox.PackStart (upbutton, true, true, 0);
			vBox.PackStart (downbutton, true, true, 0);
			vBox.SetSizeRequest (20,20);
			m_container.PackStart (vBox, false, false, 0);

			m_container.PackStart (m_rightButtons, false, false, 0);
			// Frame and entry are white when hovered or active and pale blue when normal; setting
			// Enabled to true reapplies the frame colours and the entry's Normal and Active base
			// colours.
			m_mainContainer.ModifyBg (Gtk.StateType.Prelight, new Gdk.Color (255, 255, 255));
			m_mainContainer.ModifyBg (Gtk.StateType.Normal, new Gdk.Color (234, 242, 251));
			m_mainContainer.ModifyBg (Gtk.StateType.Active, new Gdk.Color (255, 255, 255));
			this.m_controleditor.ModifyBase (Gtk.StateType.Normal, new Gdk.Color (234, 242, 251));
			this.m_controleditor.ModifyBase (Gtk.StateType.Active, new Gdk.Color (255, 255, 255));
			this.m_controleditor.ModifyBg (Gtk.StateType.Prelight, new Gdk.Color (255, 255, 255));
			this.m_controleditor.ModifyBase (Gtk.StateType.Insensitive, new Gdk.Color (255, 255, 255));
			this.m_controleditor.EnterNotifyEvent += this.StateTypeActive;
			this.m_controleditor.LeaveNotifyEvent += this.StateTypeNormal;
			this.m_mainContainer.EnterNotifyEvent += this.StateTypeActive;
			this.m_mainContainer.LeaveNotifyEvent += this.StateTypeNormal;
			Add (m_mainContainer);
			// The spin buttons start hidden with NoShowAll set, so a later ShowAll on a parent
			// does not reveal them.
			SetVisibleSpinButton (MonoButtonDisplayStyle.Never);
			// Set through the property, so the entry's own limit is also 255.
			MaxLength = 255;
			// An empty mask sets no digit limit: get_value_by_maxlength then builds an empty
			// pattern and returns the text unchanged.
			MaskInput = string.Empty;
			// The filter is attached after MaxLength and MaskInput are set, and it sees only typed
			// text.
			m_controleditor.TextInserted += (Buffer_InsertText);
			m_controleditor.FocusInEvent += new FocusInEventHandler (this.StateTypeActive);
			m_controleditor.FocusOutEvent += new FocusOutEventHandler (this.StateTypeNormal);
			buttonRight = null;
		}

		public bool Enabled{ 
			get {
				return enabled;
			}
			// Disabling greys the entry and frame in every state listed. Enabling reapplies the
			// constructor colours except the Insensitive colours of the entry and frame, which
			// stay grey after the first disable.
			set {
				enabled = value;
				m_controleditor.Sensitive = value;
				// Only the spin buttons follow Enabled; buttons added with AddButtonsRight keep
				// their own sensitivity.
				vBox.Sensitive = value;
				if (!value) {
					m_controleditor.ModifyBase (StateType.Normal, new Gdk.Color (239, 239, 239));
					m_controleditor.ModifyBase (StateType.Active, new Gdk.Color (239, 239, 239));
					m_controleditor.ModifyBase (StateType.Insensitive, new Gdk.Color (239, 239, 239));
					m_mainContainer.ModifyBg (StateType.Prelight, new Gdk.Color (239, 239, 239));
					m_mainContainer.ModifyBg (StateType.Normal, new Gdk.Color (239, 239, 239));
					m_mainContainer.ModifyBg (StateType.Active, new Gdk.Color (239, 239, 239));
					m_mainContainer.ModifyBg (StateType.Insensitive, new Gdk.Color (239, 239, 239));
				}
				else
				{
					m_mainContainer.ModifyBg (Gtk.StateType.Prelight, new Gdk.Color (255, 255, 255));
					m_mainContainer.ModifyBg (Gtk.StateType.Normal, new Gdk.Color (234, 242, 251));
					m_mainContainer.ModifyBg (Gtk.StateType.Active, new Gdk.Color (255, 255, 255));
					this.m_controleditor.ModifyBase (Gtk.StateType.Normal, new Gdk.Color (234, 242, 251));
					this.m_controleditor.ModifyBase (Gtk.StateType.Active, new Gdk.Color (255, 255, 255));
				}
			}
		}

		/// <summary>
		/// Always clears NoShowAll and shows the spin column, and Never sets NoShowAll and hides
		/// it. OnMouseEnter only hides the column and leaves NoShowAll as it was.
		/// </summary>
		private void SetVisibleSpinButton (MonoButtonDisplayStyle spinbuttonstyle)
		{
			switch (spinbuttonstyle) {
			case MonoButtonDisplayStyle.Always:
				vBox.NoShowAll = false;
				vBox.Visible = true;
				break;

			case MonoButtonDisplayStyle.Never:
				vBox.NoShowAll = true;
				vBox.Visible = false;
				break;

			case MonoButtonDisplayStyle.OnMouseEnter:
				vBox.Visible = false;
				break;
			default:
				break;
			}
		}

		private void QueueDrawed (object sender, EventArgs e)
		{
			m_controleditor.QueueDraw ();
		}

		/// <summary>
		/// Re-raises the click as UpButtonClicked with the button as sender; nothing happens when
		/// no handler is attached.
		/// </summary>
		private void m_upbutton_Clicked (object sender, EventArgs e)
		{
			if (UpButtonClicked != null)
				UpButtonClicked (sender, e);
		}

		private void m_downbutton_Clicked (object sender, EventArgs e)
		{
			if (DownButtonClicked != null)
				DownButtonClicked (sender, e);
		}

		/// <summary>
		/// Hovering one spin button marks it Active and its partner Selected, and calls the State
		/// setter so the entry and frame go Active.
		/// </summary>
		private void m_upbutton_HandleEnterNotifyEvent (object o, Gtk.EnterNotifyEventArgs args)
		{      
			upbutton.State = StateType.Active;
			State = Gtk.StateType.Active;
			m_controleditor.State = Gtk.StateType.Active;
			downbutton.State = Gtk.StateType.Selected;
		}

		/// <summary>
		/// While the entry has focus the leave is ignored, so every part keeps the Active look set
		/// on enter.
		/// </summary>
		private void m_upbutton_HandleLeaveNotifyEvent (object o, Gtk.LeaveNotifyEventArgs args)
		{          
			if (m_controleditor.HasFocus)
				return;
			upbutton.State = Gtk.StateType.Normal;
			State = Gtk.StateType.Normal;
			m_controleditor.State = Gtk.StateType.Normal;
			downbutton.State = Gtk.StateType.Normal;
		}

		private void m_downbutton_HandleEnterNotifyEvent (object o, Gtk.EnterNotifyEventArgs args)
		{
			downbutton.State = StateType.Active;
			State = Gtk.StateType.Active;
			m_controleditor.State = Gtk.StateType.Active;
			upbutton.State = Gtk.StateType.Selected;
		}

		private void m_downbutton_HandleLeaveNotifyEvent (object o, Gtk.LeaveNotifyEventArgs args)
		{
			if (m_controleditor.HasFocus)
				return;
			downbutton.State = Gtk.StateType.Normal;
			State = Gtk.StateType.Normal;
			m_controleditor.State = Gtk.StateType.Normal;
			upbutton.State = Gtk.StateType.Normal;
		}

		/// <summary>
		/// Shared by hover enter on the entry, frame and right button, and by focus-in on the
		/// entry.
		/// </summary>
		private void StateTypeActive (System.Object o, EventArgs args)
		{
			m_controleditor.State = Gtk.StateType.Active;
			m_mainContainer.State = Gtk.StateType.Active;
		}

		/// <summary>
		/// Shared by hover leave and focus-out; while the entry still has focus, moving the pointer
		/// away keeps the Active look.
		/// </summary>
		private void StateTypeNormal (System.Object o, EventArgs args)
		{
			if (m_controleditor.HasFocus) {
				m_controleditor.State = Gtk.StateType.Active;
				m_mainContainer.State = Gtk.StateType.Active;
			} else {
				m_controleditor.State = Gtk.StateType.Normal;
				m_mainContainer.State = Gtk.StateType.Normal;
			}
		}

		/// <summary>
		/// Each call creates and packs a new square button after any earlier ones. Only the newest
		/// is kept in buttonRight, so the State setter reaches only that one. Its side is the
		/// entry's requested height plus 2, so 20 gives 22.
		/// </summary>
		public EventBoxButton AddButtonsRight (string imageresource)
		{
			buttonRight = new EventBoxButton {
				BorderEdges = BorderEdges.Left, 
				Name = "button", 
			};
			foreach (Gtk.Widget child in buttonRight.AllChildren) {
				buttonRight.Remove (child);
			}
			buttonRight.WidthRequest = m_controleditor.HeightRequest + 2;
			buttonRight.HeightRequest = m_controleditor.HeightRequest + 2;
			this.m_rightButtons.PackStart (buttonRight, false, false, 0);
			buttonRight.EnterNotifyEvent += this.StateTypeActive;
			buttonRight.LeaveNotifyEvent += this.StateTypeNormal;
			return buttonRight;
		}

		/// <summary>
		/// Draws an unfilled one-pixel rectangle sized from this widget's allocation; the -1 keeps
		/// the right and bottom edges inside the window, so a width of 120 draws x from 0 to 119.
		/// </summary>
		private void m_mainContainer_ExposeEvent (object o, Gtk.ExposeEventArgs args)
		{
			using (var gc = new Gdk.GC (args.Event.Window) {
				RgbFgColor = new Color (171, 193, 222) 
			}) {
				gc.SetLineAttributes (1, LineStyle.Solid, CapStyle.Butt, JoinStyle.Round);
				args.Event.Window.DrawRectangle (gc, false, 0, 0, Allocation.Width - 1, Allocation.Height - 1);
			}
		}

		void Buffer_InsertText (object o, TextInsertedArgs textInsertedArgs)
		{
			if (settingText)
				return;
			// The handler detaches itself before assigning Text, so those assignments do not
			// re-enter it, and it reattaches at the end; each assignment still raises TextChanged.
			m_controleditor.TextInserted -= Buffer_InsertText;
			// The character just typed sits one before the position the insert ends at, so pos 0 or
			// more means something was typed; at pos -1 nothing is checked or trimmed.
			int pos = textInsertedArgs.Position - 1;
			if (pos >= 0) {
				var addedchar = m_controleditor.Text.Substring (pos, 1);
				// Only the last character inserted is tested; any other characters that
				// came in with the same insert stay as they are.
				if (!isNumber (addedchar))
					m_controleditor.Text = m_controleditor.Text.Remove (pos, 1);
				// The mask step runs whether or not a character was removed; pos marks the typed
				// character, which the mask step removes when the text is over the limit.
				m_controleditor.Text = get_value_by_maxlength (MaskInput, m_controleditor.Text, pos);
			}
			m_controleditor.TextInserted += Buffer_InsertText;
		}

		/// <summary>
		/// Splits the mask into groups at '.' or ','; each group adds to the digit limit and to a
		/// '#' pattern that keeps the separator. A group counts as its parsed number, or as its
		/// length when it contains '0' or does not parse. For example, mask "3.2" gives limit 5 and
		/// pattern "###.##", and "000.00" counts 3 and 2 the same way.
		/// </summary>
		private string get_value_by_maxlength (string mask, string text, int index)
		{
			string symbMask = string.Empty;
			int maxlength = 0;
			string lenghtNum = string.Empty;
			int masklen = 0;
			// Runs one step past the end of the mask so the else branch closes the last group; an
			// empty mask yields limit 0 and an empty pattern.
			do {
				if (masklen < mask.Length && mask [masklen] != '.' && mask [masklen] != ',') {
					lenghtNum += mask [masklen];
				} else {
					int num;
					if (!int.TryParse (lenghtNum, out num) || lenghtNum.Contains ("0"))
						num = lenghtNum.Length;
					maxlength += num;
					// The pattern gets one '#' for every digit the group counts.
					symbMask += insert_symbols (num, "#");
					if (masklen < mask.Length)
						symbMask += mask [masklen];
					lenghtNum = string.Empty;
				}
				++masklen;
			} while (masklen <= mask.Length);

			// Dots do not count toward the limit; over the limit, the character at index (the one
			// just typed) is removed, and with no MaskInput nothing is trimmed.
			if (text.Replace (".", "").Length > maxlength && !string.IsNullOrEmpty (MaskInput))
				text = text.Remove (index, 1);
			text = get_value_with_points (symbMask, text);
			return text;
		}

		/// <summary>
		/// Walks the '#' pattern and the text together, copying digits and adding '.' wherever the
		/// pattern has one. A '.' in the text is copied as '.' and uses up its pattern slot. For
		/// example, "###.##" and "12345" give "123.45". It stops when the text runs out and drops
		/// text beyond the pattern's length. With no '.' in the pattern the text is returned as is.
		/// </summary>
		private string get_value_with_points(string symb_mask, string text)
		{
			string val = string.Empty;
			if (symb_mask.Contains(".")) 
			{
				int j = 0;
				// TakeWhile is lazy, so j < text.Length is checked before each pattern character,
				// using j as the loop body last left it.
				foreach (char symb in symb_mask.TakeWhile(t => j < text.Length)) {
					if (symb != '.' && text[j] != '.') {
						val += text[j];
						j++;
					} 
					else {
						if (text[j] == '.')
							j++;
						val += '.';
					}
				}
			} else {
				val = text;
			}
			return val;
		}

		/// <summary>
		/// Masks made only of '0' pad Text on the left with zeros to the mask length, so mask
		/// "0000" and Text "12" give "0012". Masks made only of '#' copy up to the last mask-length
		/// characters of Text without padding. Overlong text loses one character, at index or at
		/// index - 1. Other non-empty masks give an empty string.
		/// </summary>
		private string get_maskedValue (string mask, string text, int index)
		{
			string textval = string.Empty;
			if (string.IsNullOrEmpty (mask))
				textval = this.MaxLength < text.Length ? text.Remove (index, 1) : text;

			if (!mask.Contains (".") && !mask.Contains (",") && !mask.Contains ("#") && mask.Contains ("0")) {
				if (text.Length > mask.Length) {
					textval = text.Remove (index, 1);
				} else {
					int cntr = (Text.Length - 1);
					for (int i = (mask.Length - 1); i >= 0; i--) {
						if (cntr >= 0)
							textval = Text [cntr] + textval;
						else
							textval = "0" + textval;
						cntr--;
					}
				}
			}

			if (!mask.Contains (".") && !mask.Contains (",") && !mask.Contains ("0") && mask.Contains ("#")) {
				if (text.Length >= mask.Length) {
					textval = text.Remove (index - 1, 1);
				} else {
					int cntr = (Text.Length - 1);
					for (int i = (mask.Length - 1); i >= 0; i--) {
						if (cntr >= 0)
							textval = Text [cntr] + textval;
						cntr--;
					}
				}
			}

			return textval;
		}

		/// <summary>
		/// True when any byte of the value's Encoding.Default form is an ASCII digit, comma or
		/// period; the code page 1251 string built along the way matters only for being non-empty.
		/// </summary>
		private bool isNumber (string value)
		{
			string num = string.Empty;
			byte[] bytes = Encoding.Default.GetBytes (value);
			byte[] n = new byte[1];
			for (int i = 0; i < bytes.Length; i++) {
				if ((bytes [i] > 47 && bytes [i] < 58) || bytes [i] == 44 || bytes [i] == 46) {
					n [0] = bytes [i];
					num += Encoding.GetEncoding (1251).GetString (n, 0, n.Length);
				}
			}
			return num.Length > 0;
		}

		/// <summary>
		/// Returns symbol repeated num times; a count of zero or less gives an empty string.
		/// </summary>
		private string insert_symbols (int num, string symbol)
		{
			string result = string.Empty;
			for (int i = 0; i < num; i++) {
				result += symbol;
			}
			return result;
		}
	}
}
