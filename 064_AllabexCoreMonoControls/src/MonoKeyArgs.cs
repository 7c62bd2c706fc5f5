/*
 * Event argument types that carry keyboard data for the MonoControls layer. MonoKeyEventArgs holds
 * a MonoKeys value plus a Gdk modifier state. Its Alt, Control and Shift read only the Gdk state,
 * while KeyCode and Modifiers mask only the MonoKeys value, so the two sources are never
 * cross-checked. MonoKeyPressEventArgs carries one character, and ToolKeyPressEventArgs pairs it
 * with a ToolBase. KeyStateChangedEventArgs adds an up/down flag and passes an empty modifier
 * state.
 */
using System;
using Gtk;

namespace Allabex.Core.MonoControls
{
	public class MonoKeyEventArgs : EventArgs
	{
        /// <summary>
        /// Starts false; the SuppressKeyPress setter also writes it.
        /// </summary>
        private bool m_eventHandled;
        private readonly MonoKeys m_keyData;
        private bool m_supressKeyPress;
        private readonly Gdk.ModifierType m_modifierType;

        public MonoKeyEventArgs(MonoKeys keyData, Gdk.ModifierType state)
        {
            m_modifierType = state;
            m_keyData = keyData;
            m_eventHandled = false;
        }

        /// <summary>
        /// Tests the Gdk state, using Mod1Mask as the Alt bit, not the modifier bits inside
        /// m_keyData.
        /// </summary>
        public virtual bool Alt
        {
            get
            {
                return (this.m_modifierType & Gdk.ModifierType.Mod1Mask) != 0;
            }
        }

        public bool Control
        {
            get
            {
                return (this.m_modifierType & Gdk.ModifierType.ControlMask) != 0;
            }
        }

        public bool Handled
        {
            get
            {
                return this.m_eventHandled;
            }
            set
            {
                this.m_eventHandled = value;
            }
        }

        public MonoKeys KeyCode
        {
            get
            {
                // Keeps only the bits covered by MonoKeys.KeyCode, dropping any modifier bits
                // stored alongside the key.
                return (MonoKeys)(this.m_keyData & MonoKeys.KeyCode);
            }
        }

        public MonoKeys KeyData
        {
            get
            {
                return this.m_keyData;
            }
        }

        public int KeyValue
        {
            get
            {
                // Converts the whole m_keyData, modifier bits included, unlike KeyCode.
                return Convert.ToInt32(this.m_keyData);
            }
        }

        public MonoKeys Modifiers
        {
            get
            {
                return (MonoKeys)(this.m_keyData & MonoKeys.Modifiers);
            }
        }

        public virtual bool Shift
        {
            get
            {
                return (this.m_modifierType & Gdk.ModifierType.ShiftMask) != 0;
            }
        }

        public bool SuppressKeyPress
        {
            get
            {
                return this.m_supressKeyPress;
            }
            set
            {
                // Handled is set to the same value, so setting this to false also clears an
                // earlier Handled = true.
                this.m_supressKeyPress = value;
                this.m_eventHandled = value;
            }
        }
    }

    public class MonoKeyPressEventArgs : EventArgs 
    {
        private bool m_eventHandled;
        private char m_keyChar;

		public MonoKeyPressEventArgs(char keyChar)
        {
            this.m_keyChar = keyChar;
            this.m_eventHandled = false;
        }

        public bool Handled
        {
            get
            {
                return this.m_eventHandled;
            }
            set
            {
                this.m_eventHandled = value;
            }
        }

        public char KeyChar
        {
            get
            {
                return this.m_keyChar;
            }
            // Writable, so a handler's replacement character is what later readers of the same
            // args see.
            set
            {
                this.m_keyChar = value;
            }
        }
    }
    
    public class ToolKeyPressEventArgs : MonoKeyPressEventArgs 
    {
    	private readonly ToolBar.ToolBase tool;
    	
    	public ToolKeyPressEventArgs(Allabex.Core.MonoControls.ToolBar.ToolBase tool, char keyChar) : base (keyChar)
    	{
    		this.tool = tool;
    	}
    	
    	public Allabex.Core.MonoControls.ToolBar.ToolBase Tool 
    	{
    		get 
    		{
    			return tool;
    		}
    	}
    }
    
    class KeyStateChangedEventArgs : MonoKeyEventArgs 
    {
    	public bool IsKeyDown 
    	{
    		get;
    		private set;
    	}
    	/// <summary>
    	/// A zero state makes Alt, Control and Shift read false here, whatever modifier bits key
    	/// holds.
    	/// </summary>
    	public KeyStateChangedEventArgs (MonoKeys key, bool down) : base (key, (Gdk.ModifierType)0)
    	{
    		this.IsKeyDown = down;
    	}
    }
}
