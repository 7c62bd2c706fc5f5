/*
 * Supplies the default keyboard bindings for the multi-month view as a collection built on
 * KeyActionMappingsBase. LoadDefaultMappings builds one KeyActionMapping for each of thirty
 * MonthViewMultiAction values. Each pairs a MonoKeys value with an action, two state values and
 * one or two MonoSpecialKeys values, and is handed to the base Add in array order.
 * CreateActionStateMappingsCollection gives the base a second table with one entry per action and
 * the same two state values, so the two tables have to be edited together. The indexer and
 * GetEnumerator call VerifyMappingsAreLoaded before touching the list and cast stored items back
 * to KeyActionMapping, while CopyTo forwards straight to the base.
 */
namespace Allabex.Core.MonoControls.MonoWinSchedule.MonthViewMulti
{
    using System;
    using Allabex.Core.MonoControls.MonoWinSchedule;
    using Allabex.Core.MonoControls.Shared;

    /// <summary>
    /// The class declares no fields; all storage lives in the base list, and this type only fixes
    /// which keys, actions and states make up the defaults and gives typed access to the stored
    /// mappings.
    /// </summary>
    public class KeyActionMappings : KeyActionMappingsBase
    {
        #region Constructor

        /// <summary>
        /// Enum.GetValues counts every declared member of MonthViewMultiAction, so adding an action
        /// to the enum changes the number passed to the base without any edit here, even before a
        /// binding for that action exists in the tables below.
        /// </summary>
        public KeyActionMappings()
            : base(Enum.GetValues(typeof(MonthViewMultiAction)).Length)
        { }

        #endregion //Constructor

        #region LoadDefaultMappings

        /// <summary>
        /// Builds the whole default table as one array literal and then adds the entries one at a
        /// time; the list is not cleared first. Several keys are bound more than once: Left and
        /// Right carry two entries each, Up and Down three (the third being ScrollPrevious or
        /// ScrollNext with Shift and Alt), Home, End, PageUp and Next four each, and Tab two.
        /// Within such a group only the trailing MonoSpecialKeys arguments differ, so changing them
        /// can make two entries for one key overlap.
        /// </summary>
        public override void LoadDefaultMappings()
        {
            // Arguments run key, action, 0, state flags, then modifiers. The state flags match the
            // action's entry in CreateActionStateMappingsCollection: ActiveDay | VisibleMonths for
            // day moves and ToggleDaySelection, VisibleMonths alone for scrolling, 0 for
            // PreviousControl and NextControl, MonthPopupDisplayed for CloseMonthPopup. Example
            // for Home: FirstVisibleDayOfWeek takes AltCtrl alone, its KeepSelection form takes
            // Alt then Ctrl, FirstDayOfMonth takes Ctrl then Alt, and FirstDayOfMonthKeepSelection
            // takes None then AltCtrl. PageUp follows the same four-way split between
            // SameDayInPreviousMonth and FirstVisibleDay, with MonoKeys.Next in the matching role
            // for the forward actions.
            KeyActionMapping[] mappings =
                new[] {
                    new KeyActionMapping( 
                        MonoKeys.Left, 
                        MonthViewMultiAction.PreviousDay, 
                        0, 
                        MonthViewMultiState.ActiveDay |
                            MonthViewMultiState.VisibleMonths,
                        MonoSpecialKeys.AltCtrl), 
                    new KeyActionMapping( 
                        MonoKeys.Right, 
                        MonthViewMultiAction.NextDay, 
                        0, 
                        MonthViewMultiState.ActiveDay |
                            MonthViewMultiState.VisibleMonths,
                        MonoSpecialKeys.AltCtrl), 
                    new KeyActionMapping( 
                        MonoKeys.Left, 
                        MonthViewMultiAction.PreviousDayKeepSelection, 
                        0, 
                        MonthViewMultiState.ActiveDay |
                            MonthViewMultiState.VisibleMonths,
                        MonoSpecialKeys.Alt,
                        MonoSpecialKeys.Ctrl), 
                    new KeyActionMapping( 
                        MonoKeys.Right, 
                        MonthViewMultiAction.NextDayKeepSelection, 
                        0, 
                        MonthViewMultiState.ActiveDay |
                            MonthViewMultiState.VisibleMonths,
                        MonoSpecialKeys.Alt,
                        MonoSpecialKeys.Ctrl), 
                    new KeyActionMapping( 
                        MonoKeys.Up, 
                        MonthViewMultiAction.SameDayInPreviousWeek, 
                        0, 
                        MonthViewMultiState.ActiveDay |
                            MonthViewMultiState.VisibleMonths,
                        MonoSpecialKeys.AltCtrl), 
                    new KeyActionMapping( 
                        MonoKeys.Down, 
                        MonthViewMultiAction.SameDayInNextWeek, 
                        0, 
                        MonthViewMultiState.ActiveDay |
                            MonthViewMultiState.VisibleMonths,
                        MonoSpecialKeys.AltCtrl), 
                    new KeyActionMapping( 
                        MonoKeys.Up, 
                        MonthViewMultiAction.SameDayInPreviousWeekKeepSelection, 
                        0, 
                        MonthViewMultiState.ActiveDay |
                            MonthViewMultiState.VisibleMonths,
                        MonoSpecialKeys.Alt,
                        MonoSpecialKeys.Ctrl), 
                    new KeyActionMapping( 
                        MonoKeys.Down, 
                        MonthViewMultiAction.SameDayInNextWeekKeepSelection, 
                        0, 
                        MonthViewMultiState.ActiveDay |
                            MonthViewMultiState.VisibleMonths,
                        MonoSpecialKeys.Alt,
                        MonoSpecialKeys.Ctrl), 
                    new KeyActionMapping( 
                        MonoKeys.Up, 
                        MonthViewMultiAction.ScrollPrevious, 
                        0, 
                        MonthViewMultiState.VisibleMonths,
                        MonoSpecialKeys.Shift,
                        MonoSpecialKeys.Alt), 
                    new KeyActionMapping( 
                        MonoKeys.Down, 
                        MonthViewMultiAction.ScrollNext, 
                        0, 
                        MonthViewMultiState.VisibleMonths,
                        MonoSpecialKeys.Shift,
                        MonoSpecialKeys.Alt), 
                    new KeyActionMapping( 
                        MonoKeys.Home, 
                        MonthViewMultiAction.FirstVisibleDayOfWeek, 
                        0, 
                        MonthViewMultiState.ActiveDay |
                            MonthViewMultiState.VisibleMonths,
                        MonoSpecialKeys.AltCtrl), 
                    new KeyActionMapping( 
                        MonoKeys.End, 
                        MonthViewMultiAction.LastVisibleDayOfWeek, 
                        0, 
                        MonthViewMultiState.ActiveDay |
                            MonthViewMultiState.VisibleMonths,
                        MonoSpecialKeys.AltCtrl), 
                    new KeyActionMapping( 
                        MonoKeys.Home, 
                        MonthViewMultiAction.FirstVisibleDayOfWeekKeepSelection, 
                        0, 
                        MonthViewMultiState.ActiveDay |
                            MonthViewMultiState.VisibleMonths,
                        MonoSpecialKeys.Alt,
                        MonoSpecialKeys.Ctrl), 
                    new KeyActionMapping( 
                        MonoKeys.End, 
                        MonthViewMultiAction.LastVisibleDayOfWeekKeepSelection, 
                        0, 
                        MonthViewMultiState.ActiveDay |
                            MonthViewMultiState.VisibleMonths,
                        MonoSpecialKeys.Alt,
                        MonoSpecialKeys.Ctrl), 
                    new KeyActionMapping( 
                        MonoKeys.Home, 
                        MonthViewMultiAction.FirstDayOfMonth, 
                        0, 
                        MonthViewMultiState.ActiveDay |
                            MonthViewMultiState.VisibleMonths,
                        MonoSpecialKeys.Ctrl,
                        MonoSpecialKeys.Alt), 
                    new KeyActionMapping( 
                        MonoKeys.End, 
                        MonthViewMultiAction.LastDayOfMonth, 
                        0, 
                        MonthViewMultiState.ActiveDay |
                            MonthViewMultiState.VisibleMonths,
                        MonoSpecialKeys.Ctrl,
                        MonoSpecialKeys.Alt), 
                    new KeyActionMapping( 
                        MonoKeys.Home, 
                        MonthViewMultiAction.FirstDayOfMonthKeepSelection, 
                        0, 
                        MonthViewMultiState.ActiveDay |
                            MonthViewMultiState.VisibleMonths,
                        MonoSpecialKeys.None,
                        MonoSpecialKeys.AltCtrl), 
                    new KeyActionMapping( 
                        MonoKeys.End, 
                        MonthViewMultiAction.LastDayOfMonthKeepSelection, 
                        0, 
                        MonthViewMultiState.ActiveDay |
                            MonthViewMultiState.VisibleMonths,
                        MonoSpecialKeys.None,
                        MonoSpecialKeys.AltCtrl), 
                    new KeyActionMapping( 
                        MonoKeys.PageUp, 
                        MonthViewMultiAction.SameDayInPreviousMonth, 
                        0, 
                        MonthViewMultiState.ActiveDay |
                            MonthViewMultiState.VisibleMonths,
                        MonoSpecialKeys.AltCtrl), 
                    new KeyActionMapping( 
                        MonoKeys.Next, 
                        MonthViewMultiAction.SameDayInNextMonth, 
                        0, 
                        MonthViewMultiState.ActiveDay |
                            MonthViewMultiState.VisibleMonths,
                        MonoSpecialKeys.AltCtrl), 
                    new KeyActionMapping( 
                        MonoKeys.PageUp, 
                        MonthViewMultiAction.SameDayInPreviousMonthKeepSelection, 
                        0, 
                        MonthViewMultiState.ActiveDay |
                            MonthViewMultiState.VisibleMonths,
                        MonoSpecialKeys.Alt,
                        MonoSpecialKeys.Ctrl), 
                    new KeyActionMapping( 
                        MonoKeys.Next, 
                        MonthViewMultiAction.SameDayInNextMonthKeepSelection, 
                        0, 
                        MonthViewMultiState.ActiveDay |
                            MonthViewMultiState.VisibleMonths,
                        MonoSpecialKeys.Alt,
                        MonoSpecialKeys.Ctrl), 
                    new KeyActionMapping( 
                        MonoKeys.PageUp, 
                        MonthViewMultiAction.FirstVisibleDay, 
                        0, 
                        MonthViewMultiState.ActiveDay |
                            MonthViewMultiState.VisibleMonths,
                        MonoSpecialKeys.None,
                        MonoSpecialKeys.Alt), 
                    new KeyActionMapping( 
                        MonoKeys.Next, 
                        MonthViewMultiAction.LastVisibleDay, 
                        0, 
                        MonthViewMultiState.ActiveDay |
                            MonthViewMultiState.VisibleMonths,
                        MonoSpecialKeys.None,
                        MonoSpecialKeys.Alt), 
                    new KeyActionMapping( 
                        MonoKeys.PageUp, 
                        MonthViewMultiAction.FirstVisibleDayKeepSelection, 
                        0, 
                        MonthViewMultiState.ActiveDay |
                            MonthViewMultiState.VisibleMonths,
                        MonoSpecialKeys.None,
                        MonoSpecialKeys.AltCtrl), 
                    new KeyActionMapping( 
                        MonoKeys.Next, 
                        MonthViewMultiAction.LastVisibleDayKeepSelection, 
                        0, 
                        MonthViewMultiState.ActiveDay |
                            MonthViewMultiState.VisibleMonths,
                        MonoSpecialKeys.None,
                        MonoSpecialKeys.AltCtrl), 
                    new KeyActionMapping( 
                        MonoKeys.Tab, 
                        MonthViewMultiAction.PreviousControl, 
                        0, 
                        0,
                        MonoSpecialKeys.AltCtrl,
                        MonoSpecialKeys.Shift), 
                    new KeyActionMapping( 
                        MonoKeys.Tab, 
                        MonthViewMultiAction.NextControl, 
                        0, 
                        0,
                        MonoSpecialKeys.All), 
                    new KeyActionMapping( 
                        MonoKeys.Space, 
                        MonthViewMultiAction.ToggleDaySelection, 
                        0, 
                        MonthViewMultiState.ActiveDay |
                            MonthViewMultiState.VisibleMonths,
                        MonoSpecialKeys.Alt,
                        MonoSpecialKeys.Ctrl),
                    new KeyActionMapping( 
                        MonoKeys.Escape, 
                        MonthViewMultiAction.CloseMonthPopup, 
                        0, 
                        MonthViewMultiState.MonthPopupDisplayed,
                        MonoSpecialKeys.All)
                };

            // The loop variable is typed as the base KeyActionMappingBase, which is what Add
            // takes; each entry is passed on individually, in the order it appears in the literal
            // above.
            foreach (KeyActionMappingBase mapping in mappings)
                Add(mapping);
        }

        #endregion //LoadDefaultMappings	
    
        #region this[int index]

        /// <summary>
        /// Typed indexer over the base list; both the getter and the setter run
        /// VerifyMappingsAreLoaded before they reach the list.
        /// </summary>
        public KeyActionMapping this[int index]
        {
            get
            {
                // The check runs before GetItem, so a read never reaches the list ahead of the
                // loading check, the same order GetEnumerator uses.
                this.VerifyMappingsAreLoaded();
                // The cast to KeyActionMapping throws InvalidCastException if the slot holds some
                // other KeyActionMappingBase type, and lets a null pass through unchanged.
                return (KeyActionMapping)this.GetItem(index);
            }
            // The setter's value is typed KeyActionMapping, so only that type or null can be
            // stored through this indexer.
            set
            {
                // Same check as the getter, made before the list is written so a write cannot land
                // ahead of it.
                this.VerifyMappingsAreLoaded();
                // Writes straight into List at the given index, replacing whatever was there;
                // unlike LoadDefaultMappings it does not go through Add.
                this.List[index] = value;
            }
        }

        #endregion //this[int index]	
    
        #region GetEnumerator

        /// <summary>
        /// Returns an enumerator that iterates through all the items in the collection.
        /// </summary>
        /// <returns>An enumerator that iterates through the collection.</returns>
        public KeyActionMappingEnumerator GetEnumerator()
        {
            // The loading check is made once, when the enumerator is created, not on each step of
            // the iteration.
            this.VerifyMappingsAreLoaded();
            // Because this public method returns a type with a typed Current, a foreach over a
            // KeyActionMappings variable binds to it by the language's pattern rules and yields
            // KeyActionMapping items without a cast at the call site.
            return new KeyActionMappingEnumerator(this);
        }

        #region KeyActionMappingEnumerator

        /// <summary>
        /// A strongly typed enumerator for iterating through the items of the collection via foreach.
        /// </summary>
        public class KeyActionMappingEnumerator : DisposableObjectEnumeratorBase
        {
            #region Constructor

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="mappings">A strongly typed collection of 'KeyActionMapping' objects.</param>
            public KeyActionMappingEnumerator(KeyActionMappings mappings) : base(mappings)
            {
            }

            #endregion //Constructor

            #region Current

            /// <summary>
            /// Returns the current coll item. item. This is a strongly typed property that is preferrable to the Current property inherited from the base class.
            /// </summary>
            public KeyActionMapping Current
            {
                // Hides the inherited Current so foreach and direct callers see KeyActionMapping
                // instead of object.
                get
                {
                    // Casts the base enumerator's current item; an item of another type throws
                    // InvalidCastException here, and a null is returned as null.
                    return (KeyActionMapping)base.Current;
                }
            }

            #endregion //Current
        }

        #endregion //KeyActionMappingEnumerator

        #endregion //GetEnumerator


        //Added CopyTo for strong typing

        #region CopyTo

        /// <summary>
        /// Copies the key action mappings to an array.
        /// </summary>
        /// <param name="array">Destination array.</param>
        /// <param name="index">Index to start at.</param>
        public void CopyTo(KeyActionMapping[] array, int index)
        {
            // A KeyActionMapping[] is passed on to the base method by array covariance, giving
            // callers a typed signature. Unlike the indexer and GetEnumerator, no
            // VerifyMappingsAreLoaded call is made before copying.
            base.CopyTo(array, index);
        }

        #endregion //CopyTo


        #region CreateActionStateMappingsCollection

        /// <summary>
        /// Builds the action-to-state table the base asks for, with one ActionStateMapping per
        /// action carrying the action, a first long that is 0 in every entry, and a second long
        /// holding the same state flags that the action's key bindings use in LoadDefaultMappings;
        /// an action added to the bindings needs a matching entry here too.
        /// </summary>
        protected override KeyActionMappingsBase.ActionStateMappingsCollection CreateActionStateMappingsCollection()
        {
            // Flag combinations are OR'ed as MonthViewMultiState and then cast to long; a plain 0
            // and (long)0 in the first position give the same value because int 0 converts
            // implicitly. For example ScrollNext stores VisibleMonths alone and so, unlike
            // NextDay, does not include ActiveDay, while PreviousControl and NextControl store 0
            // for both values. The trailing comma after the last element is allowed by C# array
            // initializers.
            return new KeyActionMappingsBase.ActionStateMappingsCollection(new KeyActionMappingsBase.ActionStateMapping[] {
                    new KeyActionMappingsBase.ActionStateMapping( MonthViewMultiAction.PreviousDay, 0, (long)(MonthViewMultiState.ActiveDay | MonthViewMultiState.VisibleMonths) ),
                    new KeyActionMappingsBase.ActionStateMapping( MonthViewMultiAction.NextDay, 0, (long)(MonthViewMultiState.ActiveDay | MonthViewMultiState.VisibleMonths) ),
                    new KeyActionMappingsBase.ActionStateMapping( MonthViewMultiAction.PreviousDayKeepSelection, 0, (long)(MonthViewMultiState.ActiveDay | MonthViewMultiState.VisibleMonths) ),
                    new KeyActionMappingsBase.ActionStateMapping( MonthViewMultiAction.NextDayKeepSelection, 0, (long)(MonthViewMultiState.ActiveDay | MonthViewMultiState.VisibleMonths) ),
                    new KeyActionMappingsBase.ActionStateMapping( MonthViewMultiAction.SameDayInPreviousWeek, 0, (long)(MonthViewMultiState.ActiveDay | MonthViewMultiState.VisibleMonths) ),
                    new KeyActionMappingsBase.ActionStateMapping( MonthViewMultiAction.SameDayInNextWeek, 0, (long)(MonthViewMultiState.ActiveDay | MonthViewMultiState.VisibleMonths) ),
                    new KeyActionMappingsBase.ActionStateMapping( MonthViewMultiAction.SameDayInPreviousWeekKeepSelection, 0, (long)(MonthViewMultiState.ActiveDay | MonthViewMultiState.VisibleMonths) ),
                    new KeyActionMappingsBase.ActionStateMapping( MonthViewMultiAction.SameDayInNextWeekKeepSelection, 0, (long)(MonthViewMultiState.ActiveDay | MonthViewMultiState.VisibleMonths) ),
                    new KeyActionMappingsBase.ActionStateMapping( MonthViewMultiAction.ScrollPrevious, 0, (long)MonthViewMultiState.VisibleMonths ),
                    new KeyActionMappingsBase.ActionStateMapping( MonthViewMultiAction.ScrollNext, 0, (long)MonthViewMultiState.VisibleMonths ),
                    new KeyActionMappingsBase.ActionStateMapping( MonthViewMultiAction.FirstVisibleDayOfWeek, 0, (long)(MonthViewMultiState.ActiveDay | MonthViewMultiState.VisibleMonths) ),
                    new KeyActionMappingsBase.ActionStateMapping( MonthViewMultiAction.LastVisibleDayOfWeek, 0, (long)(MonthViewMultiState.ActiveDay | MonthViewMultiState.VisibleMonths) ),
                    new KeyActionMappingsBase.ActionStateMapping( MonthViewMultiAction.FirstVisibleDayOfWeekKeepSelection, 0, (long)(MonthViewMultiState.ActiveDay | MonthViewMultiState.VisibleMonths) ),
                    new KeyActionMappingsBase.ActionStateMapping( MonthViewMultiAction.LastVisibleDayOfWeekKeepSelection, 0, (long)(MonthViewMultiState.ActiveDay | MonthViewMultiState.VisibleMonths) ),
                    new KeyActionMappingsBase.ActionStateMapping( MonthViewMultiAction.FirstDayOfMonth, 0, (long)(MonthViewMultiState.ActiveDay | MonthViewMultiState.VisibleMonths) ),
                    new KeyActionMappingsBase.ActionStateMapping( MonthViewMultiAction.LastDayOfMonth, 0, (long)(MonthViewMultiState.ActiveDay | MonthViewMultiState.VisibleMonths) ),
                    new KeyActionMappingsBase.ActionStateMapping( MonthViewMultiAction.FirstDayOfMonthKeepSelection, 0, (long)(MonthViewMultiState.ActiveDay | MonthViewMultiState.VisibleMonths) ),
                    new KeyActionMappingsBase.ActionStateMapping( MonthViewMultiAction.LastDayOfMonthKeepSelection, 0, (long)(MonthViewMultiState.ActiveDay | MonthViewMultiState.VisibleMonths) ),
                    new KeyActionMappingsBase.ActionStateMapping( MonthViewMultiAction.SameDayInPreviousMonth, 0, (long)(MonthViewMultiState.ActiveDay | MonthViewMultiState.VisibleMonths) ),
                    new KeyActionMappingsBase.ActionStateMapping( MonthViewMultiAction.SameDayInNextMonth, 0, (long)(MonthViewMultiState.ActiveDay | MonthViewMultiState.VisibleMonths) ),
                    new KeyActionMappingsBase.ActionStateMapping( MonthViewMultiAction.SameDayInPreviousMonthKeepSelection, 0, (long)(MonthViewMultiState.ActiveDay | MonthViewMultiState.VisibleMonths) ),
                    new KeyActionMappingsBase.ActionStateMapping( MonthViewMultiAction.SameDayInNextMonthKeepSelection, 0, (long)(MonthViewMultiState.ActiveDay | MonthViewMultiState.VisibleMonths) ),
                    new KeyActionMappingsBase.ActionStateMapping( MonthViewMultiAction.FirstVisibleDay, 0, (long)(MonthViewMultiState.ActiveDay | MonthViewMultiState.VisibleMonths) ),
                    new KeyActionMappingsBase.ActionStateMapping( MonthViewMultiAction.LastVisibleDay, 0, (long)(MonthViewMultiState.ActiveDay | MonthViewMultiState.VisibleMonths) ),
                    new KeyActionMappingsBase.ActionStateMapping( MonthViewMultiAction.FirstVisibleDayKeepSelection, 0, (long)(MonthViewMultiState.ActiveDay | MonthViewMultiState.VisibleMonths) ),
                    new KeyActionMappingsBase.ActionStateMapping( MonthViewMultiAction.LastVisibleDayKeepSelection, 0, (long)(MonthViewMultiState.ActiveDay | MonthViewMultiState.VisibleMonths) ),
                    new KeyActionMappingsBase.ActionStateMapping( MonthViewMultiAction.PreviousControl, (long)0, (long)0 ),
                    new KeyActionMappingsBase.ActionStateMapping( MonthViewMultiAction.NextControl, (long)0, (long)0 ),
                    new KeyActionMappingsBase.ActionStateMapping( MonthViewMultiAction.ToggleDaySelection, 0, (long)(MonthViewMultiState.ActiveDay | MonthViewMultiState.VisibleMonths) ),
                    new KeyActionMappingsBase.ActionStateMapping( MonthViewMultiAction.CloseMonthPopup, (long)0, (long)MonthViewMultiState.MonthPopupDisplayed ),
                } );
        }

        #endregion // CreateActionStateMappingsCollection
        
    }
}
