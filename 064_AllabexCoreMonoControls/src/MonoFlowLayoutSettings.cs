using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;


using Allabex.Core.MonoControls.Layout;
using System.Diagnostics.CodeAnalysis;

namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// Provides access FlowLayout properties that are specific to FlowLayout and its containers.
    /// </summary>
    public class MonoFlowLayoutSettings : MonoLayoutSettings
    {
        /// <summary>
        /// Internal, so only this assembly creates these settings. The owner is the element whose
        /// flow values they read and write.
        /// </summary>
        internal MonoFlowLayoutSettings(IMonoArrangedElement owner): base(owner)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating the horizontal direction of subsequent controls in the flow.
        /// </summary>
        /// <value>One of the <see cref="MonoFlowDirection"/> values. The default is MonoFlowDirection.LeftToRight.</value>
        /// <remarks>
        /// <p class="body">Use this property to specify the order and location in which controls are laid out in a Panel that inherits from FlowLayout. Typically, you use this property with controls such as a ToolBar.</p>
        /// </remarks>
        [DefaultValue(MonoFlowDirection.LeftToRight)]
        public MonoFlowDirection FlowDirection
        {
            get
            {
                // This class has no fields for its properties. Values go through MonoFlowLayout
                // keyed by Owner, so two settings objects for the same owner see the same values.
                return MonoFlowLayout.GetFlowDirection(Owner);
            }
            set
            {
                MonoFlowLayout.SetFlowDirection(Owner, value);
            }
        }

        /// <summary>
        /// Gets the layout system engine which derived flowlayout settings return an instance of.
        /// </summary>
        public override MonoLayoutEngine LayoutEngine
        {
            get
            {
                // Every flow settings object returns the same shared MonoFlowLayout.Instance.
                return MonoFlowLayout.Instance;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the contents of a FlowLayout are
        /// wrapped at the edges of its container.
        /// </summary>
        /// <value>true if controls are wrapped; otherwise, false. The default is true.</value>
        /// <remarks>Is you set this property to false, the FlowDirection property determines the edge of the container to 
        /// which controls are anchored. For example, if the value of the FlowDirection property is 
        /// Left or Right, the controls in a flow layout are no longer wrapped at the right and left 
        /// edges of the container control. Instead, they are placed in a single row that extends 
        /// beyond the container.</remarks>
        [DefaultValue(true)]
        public bool WrapContents
        {
            get
            {
                // Same pattern as FlowDirection: the value is read through MonoFlowLayout for
                // Owner.
                return MonoFlowLayout.GetWrapContents(Owner);
            }
            set
            {
                MonoFlowLayout.SetWrapContents(Owner, value);
            }
        }

        /// <summary>
        /// Returns a value indicating whether a child control represents a row/column break in the Left to Right/Right to Left, 
        /// Top to Bottom/Bottom to Top flow.
        /// </summary>
        /// <param name="child">Child control</param>
        /// <returns>True if the child control is a flow break.</returns>
        public bool GetFlowBreak(Object child)
        {
            // The child is cast to an arranged element on each call. The flag belongs to that
            // child, not to Owner.
            return MonoCommonProperties.GetFlowBreak(MonoFlowLayout.Instance.CastToArrangedElement(child));
        }
        
        /// <summary>
        /// Sets/Resets an indication of whether a child control represents a flow break row/column in the Left to Right/Right to Left, 
        /// Top to Bottom/Bottom to Top flow.
        /// </summary>
        /// <param name="child">The child control.</param>
        /// <param name="value">New setting for the flow break property.</param>
        public void SetFlowBreak(Object child, bool value)
        {
            // Cast before the comparison; GetFlowBreak below casts the same child again.
            IMonoArrangedElement arrangedElement = MonoFlowLayout.Instance.CastToArrangedElement(child);
            // Writes only when the value changes, so setting the current value does nothing.
            if (GetFlowBreak(child) != value)
            {
                MonoCommonProperties.SetFlowBreak(arrangedElement, value);
            }
        }
    }
}
