using System;
using System.Drawing;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.AppStyling;

namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// A single element role in the application that modifies a specific
    /// element feature, such as scrollbar thumbs, tab item hot state, or
    /// combo box button background.
    /// </summary>
    public sealed class MonoUIRole
    {
        /// <summary>
        /// Bit mask within flags. Each tracked flag needs its own bit.
        /// </summary>
        private const short HasRoleSpecificAppearance_Flag = 1;

        private string name;
        private object manager;

        private AppStyling.MonoStyleInfo info;
        private short flags;

        /// <summary>
        /// The public name of the ui role.
        /// </summary>
        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// The style for the element's borders.
        /// </summary>
        public MonoUIElementBorderStyle BorderStyle
        {
            get {
                VerifyCache();

                    return MonoUIElementBorderStyle.Default;
            }
        }

        private object StyleManager
        {
            get { return this.manager; }
        }

        internal bool IsEmpty
        {
            // Reference comparison works because the constructor stores String.Empty itself for
            // any null or empty name.
            get { return object.ReferenceEquals(this.name, String.Empty); }
        }
        #region Tracked flags

        internal bool HasRoleSpecificAppearance
        {
            get
            {
                VerifyCache();
                return 0 != (this.flags & HasRoleSpecificAppearance_Flag);
            }

            set { InitializeFlag(HasRoleSpecificAppearance_Flag, value); }
        }
        #endregion //Tracked flags

        /// <summary>
        /// Creates a new UI Element role.
        /// </summary>
        /// <param name="name">The role name.</param>
        /// <param name="manager">The AppearanceManager owner for this role.</param>
        internal MonoUIRole(string name, object manager)
        {
            // Null and empty names both become String.Empty, which IsEmpty depends on.
            this.name = String.IsNullOrEmpty(name) ? String.Empty : name;
            this.manager = manager;
        }

        /// <summary>
        /// Returns the button style for the given component.
        /// </summary>
        /// <param name="component">The component to probe for button style.</param>
        /// <returns>The button style for the given component, as defined by this UIRole.</returns>
        public MonoUIElementButtonStyle GetButtonStyle(AppStyling.MonoComponentRole component)
        {
            VerifyCache();
            MonoUIElementButtonStyle style = MonoUIElementButtonStyle.Default;

            // The component's style is used only when the role's own style is still Default. A
            // null component leaves Default.
            if (component != null && style == MonoUIElementButtonStyle.Default)
                style = component.ButtonStyle;

            return style;
        }

        /// <summary>
        /// Returns whether or not this UIRole has an entry for the given state.
        /// </summary>
        /// <param name="state">Desired UIRole state.</param>
        /// <returns>True if the UIRole has specified a state.</returns>
        public bool HasAppearance(AppStyling.MonoRoleState state)
        {
            VerifyCache();
            // True if any bit of the given state is present in the role's state flags.
            return (0 != ((long)this.info.StateFlagsNoVerify & (long)state));
        }

        /// <summary>
        /// Returns whether or not a specific property has been specified.
        /// </summary>
        /// <param name="state">The state to check for.</param>
        /// <param name="property">The specific appearance property(ies) to check for (e.g. Image, ImageHAlign|ImageVAlign etc). </param>
        /// <returns>True if the appearance state has set the given property(ies).</returns>
        public bool HasAppearancePropertyBeenSet(AppStyling.MonoRoleState state, MonoAppearancePropFlags property)
        {
            if (!this.HasAppearance(state))
                return false;

            // True only if every requested property bit is set, not just one of them.
            return property == (this.info.GetStateNoVerify(state).AppearanceFlags & property);
        }

        private void InitializeFlag(short flag, bool value)
        {
            // The cast is needed because ~ on a short yields an int.
            if (value)
                this.flags |= flag;
            else
                this.flags &= (short)~flag;
        }

        /// <summary>
        /// Rebuilds the style info on each call, so every VerifyCache starts from a fresh info with
        /// no base role.
        /// </summary>
        private void UpdateCache()
        {
            // Upon initialization, this role has no base UI role, so just create the style info
            this.info = new AppStyling.MonoStyleInfo( new AppStyling.MonoStyleSetInfo(null) );
        }

        /// <summary>
        /// Returns whether or not the UI role is in the same style info as for a specific component.
        /// </summary>
        /// <param name="component">The component to test.</param>
        /// <returns>True if the provided component and this UIRole use the same style definition.</returns>
        public bool UsesSameStyleInfo(AppStyling.MonoComponentRole component)
        {
            if (component == null)
                return false;

            return true;
        }

        #region Appearance Definition Access/Loading

        // Ensure the cache is in order
        private void VerifyCache()
        {
            UpdateCache();
        }

        /// <summary>
        /// Merges the element role appearance definition with the given appearance.
        /// </summary>
        /// <param name="appearance">The UIRole seed to provide the merge.</param>
        /// <param name="requestedProps">The requested properties to provide the merge for.</param>
        /// <param name="state">The element state to resolve data for.</param>
        public void ResolveAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, AppStyling.MonoRoleState state)
        {
            this.VerifyCache();

            AppStyling.MonoStateInfo stateInfo = this.info.GetStateNoVerify(state);

            // With no entry for this state, the appearance and requested flags are left unchanged.
            if (stateInfo == null)
                return;

            stateInfo.MergeData(ref appearance, ref requestedProps);
        }

        /// <summary>
        /// Resolves appearance using state and filter set of properties.
        /// </summary>
        /// <param name="appearance">The appearance to resolve, this is the appearance seed.</param>
        /// <param name="requestedProps">The appearance properties to resolve.</param>
        /// <param name="state">The state to resolve the appearance data for.</param>
        /// <param name="filterProps">The subset of appearance properties.</param>
        public void ResolveAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, AppStyling.MonoRoleState state, MonoAppearancePropFlags filterProps)
        {
            // Only properties both requested and in the filter are resolved. If none overlap,
            // requestedProps is left untouched.
            MonoAppearancePropFlags filteredProps = filterProps & requestedProps;
            if (filteredProps == (MonoAppearancePropFlags)0)
                return;
            MonoAppearancePropFlags props = filteredProps;
            this.ResolveAppearance(ref appearance, ref props, state);

            //  Clear the bits that we were trying to resolve, and resolve the ones that weren't resolved
            requestedProps &= ~filteredProps;
            requestedProps |= props;
        }
        #endregion //Appearance Definition Access/Loading
    }
}
