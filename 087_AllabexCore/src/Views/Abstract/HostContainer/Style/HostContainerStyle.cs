using System;
using System.Collections.Generic;
using System.Drawing;

namespace Allabex.Core.Views.Abstract.HostContainer.Style
{
    /// <summary>
    /// Look of a host container's waiting panel; an unset (null) value leaves the container's own.
    /// </summary>
    public class HostContainerStyle
    {
        /// <summary>
        /// The button that cancels the running operation.
        /// </summary>
        public static HostContainerButton DefaultCancelButton
        {
            get { return new HostContainerButton { Key = "CANCEL", Text = "Отмена", Visible = true, Default = true }; }
        }

        /// <summary>
        /// The button that runs a failed operation again.
        /// </summary>
        public static HostContainerButton DefaultRetryButton
        {
            get { return new HostContainerButton { Key = "RETRY", Text = "Повторить", Visible = false }; }
        }

        /// <summary>
        /// The font of the platform's user interface (the one the windows of this platform use).
        /// </summary>
        public static Font PlatformSpecificFont
        {
            get { return Environment.OSVersion.Platform == PlatformID.Unix ? new Font("Sans", 9F) : SystemFonts.MessageBoxFont; }
        }

        /// <summary>
        /// Text shown while no operation tells its own.
        /// </summary>
        public string DefaultText { get; set; }

        public bool? ButtonsVisible { get; set; }

        /// <summary>
        /// Buttons of the panel; null keeps the container's, an empty list removes them.
        /// </summary>
        public List<HostContainerButton> Buttons { get; set; }

        /// <summary>
        /// How much of the view shows through the panel.
        /// </summary>
        public AlphaChannelTransparency? SnapshotTransparency { get; set; }

        /// <summary>
        /// Takes the values set in <paramref name="mergingHostContainerStyle"/>; returns this style.
        /// </summary>
        public virtual HostContainerStyle MergeWith(HostContainerStyle mergingHostContainerStyle)
        {
            if (mergingHostContainerStyle == null)
                return this;
            if (mergingHostContainerStyle.DefaultText != null)
                DefaultText = mergingHostContainerStyle.DefaultText;
            if (mergingHostContainerStyle.ButtonsVisible != null)
                ButtonsVisible = mergingHostContainerStyle.ButtonsVisible;
            if (mergingHostContainerStyle.Buttons != null)
                Buttons = new List<HostContainerButton>(mergingHostContainerStyle.Buttons);
            if (mergingHostContainerStyle.SnapshotTransparency != null)
                SnapshotTransparency = mergingHostContainerStyle.SnapshotTransparency;
            return this;
        }
    }
}
