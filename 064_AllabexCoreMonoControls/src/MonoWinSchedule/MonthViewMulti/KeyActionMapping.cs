/*
 * A key-to-action mapping for the multi-month view that stores its action as an Enum and its state
 * masks as long in KeyActionMappingBase, and gives them back as MonthViewMultiAction and
 * MonthViewMultiState.
 */
using System;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.MonoWinSchedule.MonthViewMulti
{

	public class KeyActionMapping : KeyActionMappingBase
	{
		#region Constructor

		/// <summary>
		/// The typed action and state values go to the base as Enum and long, which the typed
		/// accessors below convert back.
		/// </summary>
		/// <summary>
		/// A mapping that requires no special key.
		/// </summary>
		public KeyActionMapping( MonoKeys keyCode, MonthViewMultiAction actionCode, MonthViewMultiState stateDisallowed, MonthViewMultiState stateRequired, MonoSpecialKeys specialKeysDisallowed ) :
			this( keyCode, actionCode, stateDisallowed, stateRequired, specialKeysDisallowed, MonoSpecialKeys.None )
		{
		}

		/// <summary>
		/// Both sets of special keys go to the base unchanged; only the action and states are
		/// converted.
		/// </summary>
		public KeyActionMapping( MonoKeys keyCode, MonthViewMultiAction actionCode, MonthViewMultiState stateDisallowed, MonthViewMultiState stateRequired, MonoSpecialKeys specialKeysDisallowed, MonoSpecialKeys specialKeysRequired ) : 
			base( keyCode, (Enum)actionCode, (long)stateDisallowed, (long)stateRequired, specialKeysDisallowed, specialKeysRequired )
		{ 
		}
		#endregion //Constructor

		#region Accessor Methods

		#region ActionCode
		/// <summary>
		/// Declared with new, these hide the base members, so code that holds the object as
		/// KeyActionMappingBase still sees the Enum and long forms. The setters write through to
		/// the base, so both forms read the same value.
		/// </summary>
		public new MonthViewMultiAction ActionCode { get { return (MonthViewMultiAction) base.ActionCode; } set { base.ActionCode = (Enum)value; } }
		#endregion //ActionCode

		#region StateDisallowed
		/// <summary>
		/// Converting the state to long and back keeps its numeric value, so a combined value read
		/// here matches the one stored.
		/// </summary>
		public new MonthViewMultiState StateDisallowed { get { return (MonthViewMultiState) base.StateDisallowed; } set { base.StateDisallowed = (long)value; } }
		#endregion //StateDisallowed

		#region StateRequired
		public new MonthViewMultiState StateRequired { get { return (MonthViewMultiState) base.StateRequired; } set { base.StateRequired = (long)value; } }
		#endregion //StateRequired

		#endregion //Accessor Methods
	}
}
