/*
 * A text element that stores no text settings of its own: its text, line flags, padding, border
 * and hotkey prefix are all read from an IUIElementTextProvider, which gets this element so one
 * provider can answer for several elements. The provider comes in through the constructor's call
 * to InitProvider, and setting the overridden properties throws NotSupportedException, so the
 * displayed values change only when the provider's answers change.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Diagnostics.CodeAnalysis;

namespace Allabex.Core.MonoControls {

	[SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
	public class DependentTextUIElement : TextUIElementBase {
		private MonoUIRole role;
		private IUIElementTextProvider ed;

		public IUIElementTextProvider Provider { get { return ed; }
			private set { ed = value; } }
		public override string Text {
			get { return Provider == null ? string.Empty : Provider.GetText(this); }
			set { throw new NotSupportedException(); } }
		public override bool MultiLine {
			get { return Provider != null && Provider.IsMultiLine(this); }
			set { throw new NotSupportedException(); } }
		public override bool WrapText {
			get { return Provider != null && Provider.WrapText(this); }
			set { throw new NotSupportedException(); } }
		public override bool Vertical {
			get { return Provider != null && Provider.IsVertical(this); }
			set { throw new NotSupportedException(); } }
		public override Size Padding {
			get {
				Size result = new Size(0, 0);
				// The provider receives a zero size by ref and may leave it untouched, which keeps
				// zero padding.
				if(Provider != null) Provider.GetTextPadding(this, ref result);
				return result;
			}
			set { throw new NotSupportedException(); }
		}
		public override MonoUIElementBorderStyle BorderStyle {
			get { return Provider == null ? MonoUIElementBorderStyle.None : Provider.GetBorderStyle(this); }
		}
		public override MonoBorder3DSide BorderSides {
			// Zero is the empty MonoBorder3DSide value, so with no provider no side gets a border.
			get { return Provider == null ? 0 : Provider.GetBorderSides(this); }
		}
		public override HotkeyPrefix HotkeyPrefix {
			get { return Provider == null ? HotkeyPrefix.None : Provider.HotkeyPrefix(this); }
			set { throw new NotSupportedException(); } }
		public MonoUIRole UIRole { get { return role; } }
		public DependentTextUIElement(MonoUIElement parent, IUIElementTextProvider provider) : base(parent) { InitProvider(provider); }
		/// <summary>
		/// Can also be called later to swap providers; a null argument throws before the current
		/// provider is replaced.
		/// </summary>
		public void InitProvider(IUIElementTextProvider provider) {
			if(provider == null) throw new ArgumentNullException();
			Provider = provider;
		}
		/// <summary>
		/// The appearance data and the requested-property flags are passed by ref, so the provider
		/// fills them in place.
		/// </summary>
		protected override void InitAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps) {
			if(Provider == null) return;
			Provider.InitElementAppearance(this, ref appearance, ref requestedProps);
		}
		protected override void AdjustTextDisplayRect(ref Rectangle displayRect) {
			if(Provider == null) return;
			Provider.AdjustTextDisplayRect(this, ref displayRect);
		}
		/// <summary>
		/// The role is only stored here and read back through UIRole.
		/// </summary>
		public void SetUIRole(MonoUIRole role) {
			this.role = role;
		}
	}
}
