/*
 * Describes one binding from a key to an action code, guarded by conditions on a long state bit
 * set and on modifier keys. DoesMappingApply tests a pressed key, the current state and the
 * modifier flags against those conditions. The collection in KeyActionMappingsBase uses it to pick
 * the actions for a keystroke. ByPassTrailingActions tells that collection to stop looking at
 * later mappings once this one matches.
 */
using System;
using Allabex.Core.MonoControls.Shared;
using System.Security.Permissions;

namespace Allabex.Core.MonoControls
{    
    public abstract class KeyActionMappingBase : DisposableObject
    {
        MonoKeys keyCode;
        Enum actionCode;
        long stateDisallowed, stateRequired;
        MonoSpecialKeys specialKeysDisallowed, specialKeysRequired;
        /// <summary>
        /// When true, a match on this mapping ends the search in GetActionMappings, so mappings
        /// after it are not returned.
        /// </summary>
        bool byPassTrailingActions;

        public bool ByPassTrailingActions
        {
            get
            {
                return byPassTrailingActions;
            }
            set
            {
                byPassTrailingActions = value;
            }
        }

        public virtual MonoKeys KeyCode
        {
            get
            {
                return this.keyCode;
            }
            set
            {
                this.keyCode = value;
            }
        }

        public Enum ActionCode
        {
            get
            {
                return this.actionCode;
            }
            set
            {
                this.actionCode = value;
            }
        }


        public long StateDisallowed
        {
            get
            {
                return this.stateDisallowed;
            }
            set
            {
                this.stateDisallowed = value;
            }
        }

        public long StateRequired
        {
            get
            {
                return this.stateRequired;
            }
            set
            {
                this.stateRequired = value;
            }
        }

        public MonoSpecialKeys SpecialKeysDisallowed
        {
            get
            {
                return this.specialKeysDisallowed;
            }
            set
            {
                // Rejects any value whose int form is outside 0..7. The public setters are the
                // only place this range is enforced, since the constructors store values as given.
                if ((int)value < 0 || (int)value > 7) throw new ArgumentException();

                this.specialKeysDisallowed = value;

            }
        }


        public MonoSpecialKeys SpecialKeysRequired
        {
            get
            {
                return this.specialKeysRequired;
            }
            set
            {
                if ((int)value < 0 || (int)value > 7) throw new ArgumentException();

                this.specialKeysRequired = value;
            }
        }
        

        protected KeyActionMappingBase(MonoKeys keyCode, Enum actionCode, long stateDisallowed, long stateRequired, MonoSpecialKeys specialKeysDisallowed, MonoSpecialKeys specialKeysRequired, bool byPassTrailingActions)
        {
            Initialize(keyCode, actionCode, stateDisallowed, stateRequired, specialKeysDisallowed, specialKeysRequired, byPassTrailingActions);
        }

        /// <summary>
        /// Both constructors route through Initialize; this overload leaves ByPassTrailingActions
        /// false.
        /// </summary>
        protected KeyActionMappingBase(MonoKeys keyCode, Enum actionCode, long stateDisallowed, long stateRequired, MonoSpecialKeys specialKeysDisallowed, MonoSpecialKeys specialKeysRequired)
        {
            Initialize(keyCode, actionCode, stateDisallowed, stateRequired, specialKeysDisallowed, specialKeysRequired, false);
        }


        void Initialize(MonoKeys keyCode, Enum actionCode, long stateDisallowed, long stateRequired, MonoSpecialKeys specialKeysDisallowed, MonoSpecialKeys specialKeysRequired, bool byPassTrailingActions)
        {
            this.keyCode = keyCode;
            this.actionCode = actionCode;
            this.stateDisallowed = stateDisallowed;
            this.stateRequired = stateRequired;
            this.specialKeysDisallowed = specialKeysDisallowed;
            this.specialKeysRequired = specialKeysRequired;
            this.byPassTrailingActions = byPassTrailingActions;
        }



        protected override void OnDispose()
        {

        }
        



        /// <summary>
        /// All conditions must hold: the same key, every StateRequired bit set in state, no
        /// StateDisallowed bit set, every required modifier present and no disallowed modifier
        /// present. Example: with StateRequired 0x2 and StateDisallowed 0x4, state 0x3 passes both
        /// state checks (0x3 &amp; 0x2 = 0x2, 0x3 &amp; 0x4 = 0), while state 0x6 fails on the
        /// disallowed bit. Zero masks impose no condition.
        /// </summary>
        public bool DoesMappingApply(MonoKeys keyCode, long state, MonoSpecialKeys specialKeys)
        {
            if (keyCode != this.keyCode || (state & stateRequired) != stateRequired || (state & stateDisallowed) != 0 || (specialKeys & specialKeysRequired) != specialKeysRequired) return false;

            return 0 == ((int)specialKeys & (int)specialKeysDisallowed);
        }
    }


}
