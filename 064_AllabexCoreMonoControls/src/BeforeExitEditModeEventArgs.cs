/*
 * Carries a cancellable request to leave edit mode, saying whether edits should be applied and
 * whether the exit is forced.
 */
using System.ComponentModel;

namespace Allabex.Core.MonoControls {
	public class BeforeExitEditModeEventArgs : CancelEventArgs {
		public bool ApplyChanges { get; private set; }
		public bool IsForcingExit { get; private set; }

		/// <summary>
		/// IsForcingExit stays false with this constructor.
		/// </summary>
		public BeforeExitEditModeEventArgs(bool applyChanges) { ApplyChanges = applyChanges; }

		public BeforeExitEditModeEventArgs(bool applyChanges, bool isForcingExit) : this(applyChanges) {
			IsForcingExit = isForcingExit;
		}
	}
}
