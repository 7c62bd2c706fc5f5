namespace Allabex.Core.MonoControls.SplitContainer
{
    using System.ComponentModel;

    /// <summary>
    /// Indicates the type of user interface used to collapse the splitter pane.
    /// </summary>
    /// <remarks>
    /// <p class="body">When the  <see cref="Splitter.CollapseUIType"/> property of the <b>Splitter</b> is set to let users click a button to collapse the splitter pane, you can use this type of userinterface.</p>
    /// </remarks>
    public enum CollapseUIType
    {
        /// <summary>
        /// No user interface to collapse the pane
        /// </summary>
        [Localizable(false)]  
        None = 0,

        /// <summary>
        /// User is allowed to click a button 
        ///</summary>
        [Localizable(false)] 
        Button = 1,
    }
}
