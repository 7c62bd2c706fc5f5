using System;
using System.ComponentModel;

namespace Allabex.Core.MonoControls.ToolBar
{
	/// <summary>
	/// Object containing the basic settings of a toolbar.
	/// </summary>
    public abstract class ToolbarSettingsBase : SettingsBase
    {
        #region Private Vars

        /// <summary>
        /// A value of -1 marks a padding or spacing that was never set; the Reset methods restore
        /// exactly this value.
        /// </summary>
        private int m_paddingTop = -1;
        private int m_paddingBottom = -1;
        private int m_paddingLeft = -1;
        private int m_paddingRight = -1;
        private int m_toolSpacing = -1;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="owner">Owner instance</param>
        internal ToolbarSettingsBase(object owner) : base(owner)
        {
        }

        #region Public Properties

		/// <summary>
		/// Returns or sets the padding above the tools.
		/// </summary>
        /// <seealso cref="PaddingRight"/>
        /// <seealso cref="PaddingBottom"/>
        /// <seealso cref="PaddingLeft"/>
        /// <seealso cref="PaddingTop"/>
		public int PaddingTop
        {
            get
            {
                return this.m_paddingTop;
            }

            set
            {
                // Only a different value is stored and reported, so repeated assignments of the
                // same number raise no notification.
                if (value != this.m_paddingTop)
                {
                    this.VerifyCanBeModified();

                    // No range check is made here; any int, including other negatives, is stored
                    // as given.
                    this.m_paddingTop = value;

                    this.NotifyPropChange(PropertyIds.PaddingTop);
                }
            }
        }

        /// <summary>
        /// Returns or sets the padding below the tools.
        /// </summary>
        /// <seealso cref="PaddingRight"/>
        /// <seealso cref="PaddingLeft"/>
        /// <seealso cref="PaddingTop"/>
        /// <seealso cref="PaddingBottom"/>
        public int PaddingBottom
        {
            get { return m_paddingBottom; }
            set
            {
                if (value != m_paddingBottom)
                {
                    this.VerifyCanBeModified();

                    m_paddingBottom = value;

                    this.NotifyPropChange(PropertyIds.PaddingBottom);
                }
            }
        }

        /// <summary>
        /// Returns or sets the padding to the left of the tools.
        /// </summary>
        /// <seealso cref="PaddingRight"/>
        /// <seealso cref="PaddingBottom"/>
        /// <seealso cref="PaddingTop"/>
        /// <seealso cref="PaddingLeft"/>
        public int PaddingLeft
        {
            get { return m_paddingLeft; }
            set
            {
                if (value != m_paddingLeft)
                {
                    this.VerifyCanBeModified();

                    m_paddingLeft = value;

                    this.NotifyPropChange(PropertyIds.PaddingLeft);
                }
            }
        }

        /// <summary>
        /// Returns or sets the padding to the right of the tools.
        /// </summary>
        /// <seealso cref="PaddingLeft"/>
        /// <seealso cref="PaddingBottom"/>
        /// <seealso cref="PaddingTop"/>
        /// <seealso cref="PaddingRight"/>
        public int PaddingRight
        {
            get { return m_paddingRight; }
            set
            {
                if (value != m_paddingRight)
                {
                    this.VerifyCanBeModified();

                    m_paddingRight = value;

                    this.NotifyPropChange(PropertyIds.PaddingRight);
                }
            }
        }

        /// <summary>
        /// Returns or sets the amount of space between the individual tools.
        /// </summary>
        public int ToolSpacing
        {
            get { return m_toolSpacing; }
            set
            {
                if (value != m_toolSpacing)
                {
                    this.VerifyCanBeModified();

                    m_toolSpacing = value;

                    this.NotifyPropChange(PropertyIds.ToolSpacing);
                }
            }
        }

		#endregion // Public Properties

        #region Public Methods

		#region ResetXXX Methods

		/// <summary>
		/// Resets the specified property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetPaddingTop()
        {
            this.PaddingTop = -1;
        }

		/// <summary>
		/// Resets the specified property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetPaddingBottom()
        {
            this.PaddingBottom = -1;
        }

		/// <summary>
		/// Resets the specified property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetPaddingLeft()
        {
            this.PaddingLeft = -1;
        }

		/// <summary>
		/// Resets the specified property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetPaddingRight()
        {
            this.PaddingRight = -1;
        }

		/// <summary>
		/// Resets the specified property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetToolSpacing()
        {
            this.ToolSpacing = -1;
        }

		#endregion //ResetXXX Methods

		/// <summary>
        /// Resets the settings to their default values.
        /// </summary>
        public override void Reset()
        {
            // Shared settings are reset by the base class before the padding and spacing values
            // return to -1.
            base.Reset();

            this.ResetPaddingBottom();
            this.ResetPaddingLeft();
            this.ResetPaddingRight();
            this.ResetPaddingTop();
            this.ResetToolSpacing();
        }

        #endregion
    }
}
