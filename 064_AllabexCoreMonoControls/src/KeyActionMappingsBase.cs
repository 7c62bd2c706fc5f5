/*
 * Holds an ordered list of key-to-action mappings that fills itself with defaults on first use and
 * answers which mappings fit a keystroke. Most members call VerifyMappingsAreLoaded first. That
 * method runs the subclass's LoadDefaultMappings once, while the list is empty and no load has
 * been recorded, and Clear and Reset control whether that load happens again. GetActionMappings
 * and IsKeyMapped walk the list in order using each mapping's DoesMappingApply. A separate, lazily
 * created table of action-to-state rules answers IsActionAllowed independently of any key.
 */
using System;
using System.Collections.Generic;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls
{
    public abstract class KeyActionMappingsBase : DisposableObjectCollectionBase
    {
        ActionStateMappingsCollection actionStateMappingsCollection;
        int initialCapacity;

        protected abstract ActionStateMappingsCollection CreateActionStateMappingsCollection();

        
        /// <summary>
        /// True once defaults have been loaded or the list was deliberately cleared; stops
        /// VerifyMappingsAreLoaded from loading again.
        /// </summary>
        bool mappingsAlreadyLoaded;


        public abstract void LoadDefaultMappings();


        /// <summary>
        /// Reading Count can trigger the default load, so an untouched collection reports its size
        /// after the defaults are added.
        /// </summary>
        public override int Count
        {
            get
            {
                VerifyMappingsAreLoaded();
                return base.Count;
            }
        }

        protected override int InitialCapacity
        {
            get
            {
                return initialCapacity;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }
        

        protected ActionStateMappingsCollection ActionStateMappings
        {
            get
            {
                // Built on first access by the subclass factory and kept afterwards.
                if (actionStateMappingsCollection == null) actionStateMappingsCollection = CreateActionStateMappingsCollection();

                return actionStateMappingsCollection;
            }
        }
        

        protected KeyActionMappingsBase(int initialCapacity)
        {
            this.initialCapacity = initialCapacity;
        }

        
        /// <summary>
        /// Determines whether an action can be applied, based on the controls current state
        /// </summary>
        public bool IsActionAllowed(Enum actionCode, long currentState)
        {
            // Returns false when the factory produced no table, so no action is allowed.
            if (ActionStateMappings != null) return ActionStateMappings.IsActionAllowed(actionCode, currentState);

            else return false;
        }

        public int Add(KeyActionMappingBase mapping)
        {
            VerifyMappingsAreLoaded();

            return base.List.Add(mapping);
        }        

        public void Clear()
        {
            List.Clear();
            // Marks the list as loaded so the empty list stays empty instead of being refilled
            // with defaults on the next access.
            mappingsAlreadyLoaded = true;
        }
        

        public KeyActionMappingBase[] GetActionMappings(MonoKeys keyCode, long state, MonoSpecialKeys specialKeyState)
        {
            VerifyMappingsAreLoaded();

            // An empty collection yields null, while a non-empty one with no matches yields an
            // empty array; callers must handle both.
            if (Count < 1) return null;

            List<KeyActionMappingBase> mappings = new List<KeyActionMappingBase>(3);
            
            foreach (KeyActionMappingBase mapping in this)
            {
                if (mapping.DoesMappingApply(keyCode, state, specialKeyState))
                {
                    mappings.Add(mapping);
                    
                    // The bypassing mapping is itself included before the loop stops; for example,
                    // matches A, B (bypass) and C return only A and B.
                    if (mapping.ByPassTrailingActions)
                    {
                        break;
                    }

                }
            }

            return mappings.ToArray();
        }        

        public static MonoSpecialKeys GetCurrentSpecialKeyState()
        {
            MonoKeys keyboardState = MonoKeys.None;
                
            MonoSpecialKeys specialKeys = (MonoSpecialKeys)0;

            if (((int)keyboardState & 0x00010000) != 0) specialKeys |= MonoSpecialKeys.Shift;
            if (((int)keyboardState & 0x00020000) != 0) specialKeys |= MonoSpecialKeys.Ctrl;
            if (((int)keyboardState & 0x00040000) != 0) specialKeys |= MonoSpecialKeys.Alt;

            return specialKeys;
        }

        


        public void Insert(int index, KeyActionMappingBase mapping)
        {
            VerifyMappingsAreLoaded();

            List.Insert(index, mapping);
        }

        


        public bool IsKeyMapped(MonoKeys keyData, long state)
        {
            VerifyMappingsAreLoaded();

            if (Count < 1) return false;

            //remove special keys from keydata, and create a special key enum value
            MonoSpecialKeys specialKeys = (MonoSpecialKeys)0;

            // Modifier flags are moved out of keyData into specialKeys so that mappings are
            // compared on the bare key; for example, Control|Shift plus a key becomes that key
            // with Ctrl|Shift.
            if ((keyData & MonoKeys.Control) != 0)
            {
                keyData &= ~MonoKeys.Control;
                specialKeys |= MonoSpecialKeys.Ctrl;
            }

            if ((keyData & MonoKeys.Shift) != 0)
            {
                keyData &= ~MonoKeys.Shift;
                specialKeys |= MonoSpecialKeys.Shift;
            }

            if ((keyData & MonoKeys.Alt) != 0)
            {
                keyData &= ~MonoKeys.Alt;
                specialKeys |= MonoSpecialKeys.Alt;
            }

            foreach (KeyActionMappingBase mapping in this)
            {
                // Any single matching mapping is enough; ByPassTrailingActions plays no part here.
                if (mapping.DoesMappingApply(keyData, state, specialKeys)) return true;;
            }

            return false;
        }


        public void Remove(KeyActionMappingBase mapping)
        {
            List.Remove(mapping);
        }

        public void Remove(int index)
        {
            VerifyMappingsAreLoaded();

            List.RemoveAt(index);
        }

        public void RemoveRange(int index, int count)
        {
            VerifyMappingsAreLoaded();
            
            List.RemoveRange(index, count);
        }

        /// <summary>
        /// Clears the colleciton of all items, and marks it as being reset, forcing thecontrol to reload its default mappings
        /// </summary>
        public void Reset()
        {
            Clear();
            // Set after Clear, which had set it true, so the next access reloads the defaults.
            mappingsAlreadyLoaded = false;
        }


        protected void VerifyMappingsAreLoaded()
        {
            // Checks base.Count rather than Count, because Count itself calls this method. A list
            // that already holds items is treated as loaded.
            if (mappingsAlreadyLoaded || base.Count >= 1) return;

            // The flag is set before LoadDefaultMappings so that Add calls made while loading
            // return early from this check instead of recursing.
            mappingsAlreadyLoaded = true;

            LoadDefaultMappings();
        }




        /// <summary>
        /// Immutable rule stating which state bits an action needs and which it forbids.
        /// </summary>
        protected class ActionStateMapping
        {
            Enum actionCode;
            long stateDisallowed;
            long stateRequired;

            public Enum ActionCode
            {
                get
                {
                    return this.actionCode;
                }
            }

            public long StateDisallowed
            {
                get
                {
                    return this.stateDisallowed;
                }
            }

            public long StateRequired
            {
                get
                {
                    return stateRequired;
                }
            }

            public ActionStateMapping(Enum actionCode, long stateDisallowed, long stateRequired)
            {
                this.actionCode = actionCode;
                this.stateDisallowed = stateDisallowed;
                this.stateRequired = stateRequired;
            }
        }

        protected class ActionStateMappingsCollection 
            : DisposableObjectCollectionBase
        {
            int initialCapacity;

            protected override int InitialCapacity
            {
                get
                {
                    return initialCapacity;
                }
            }

            public override bool IsReadOnly
            {
                get 
                {
                    return true;
                }
            }
            


            public ActionStateMappingsCollection( ActionStateMapping[] actionStateMappings)            
            {                
                // Capacity is sized to the given array, which must not be null, since its Length
                // is read.
                initialCapacity = actionStateMappings.Length;
                this.List.AddRange(actionStateMappings);
            }
                        
            public bool IsActionAllowed(Enum actionCode, long currentState)
            {
                for (int i = 0, m = Count; i < m; i++)
                {
                    ActionStateMapping mapping = (ActionStateMapping)base.List[i];
                    
                    // Any entry for the action whose required bits are all set and whose
                    // disallowed bits are all clear permits it. Enum.CompareTo throws when the two
                    // codes are of different enum types. If no entry matches, the result is false.
                    if (mapping.ActionCode.CompareTo(actionCode) == 0 && 
                        (currentState & mapping.StateRequired) == mapping.StateRequired && 
                        (currentState & mapping.StateDisallowed) == 0) return true;
                }

                return false;
            }

        }
    }


}
