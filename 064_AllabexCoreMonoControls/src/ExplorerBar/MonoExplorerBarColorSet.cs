/*
 * Holds one Gdk color per explorer bar part as public mutable fields with no logic; any field left
 * unset keeps the default Gdk.Color value.
 */
using Gdk;

namespace Allabex.Core.MonoControls.ExplorerBar
{
    /// <summary>
    /// Internal, so only this assembly creates or reads these color sets.
    /// </summary>
    internal class MonoExplorerBarColorSet
    {
        public Color NavigationPanel;
        
        public Color ButtonsPanel;
        
        public Color SizingPanel;

        public Color SizingPanelDecorator;

        public Color HeaderBox;
        
        public Color HeaderLabel;
        
        public Color CaptionButton;

        public Color InformationBoxEnter;

        public Color InformationBoxLeave;
        
        public Color InformationBoxPress;

        public Color InformationLabel;

        public Color InformationBox;

        public Color Container;

        public Color Button;
    }
}
