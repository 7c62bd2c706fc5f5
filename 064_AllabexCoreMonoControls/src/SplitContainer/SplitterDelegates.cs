namespace Allabex.Core.MonoControls.SplitContainer
{
    using Allabex.Core.MonoControls.Shared;

    /// <summary>
    /// Represents the method that will handle the cancelled drag of a <see cref="Splitter"/>.
    /// </summary>
    public delegate void SplitterDragCancelledEventHandler(object sender, SplitterDragCancelledEventArgs e);

	/// <summary>
	/// Represents the method that will handle the <see cref="Splitter.SplitterDragCompleted"/> event of a <see cref="Splitter"/>.  
	/// </summary>
	public delegate void SplitterDragCompletedEventHandler(object sender, SplitterDragCompletedEventArgs e);


	/// <summary>
	/// Represents the method that will handle the <see cref="Splitter.SplitterDragStart"/> event of a <see cref="Splitter"/>.  
	/// </summary>
	public delegate void SplitterDragStartEventHandler(object sender, SplitterDragStartEventArgs e);


	/// <summary>
	/// Represents the method that will handle the <see cref="Splitter.SplitterDragging"/> event of a <see cref="Splitter"/>.  
	/// </summary>
	public delegate void SplitterDraggingEventHandler(object sender, SplitterDraggingEventArgs e);
}
