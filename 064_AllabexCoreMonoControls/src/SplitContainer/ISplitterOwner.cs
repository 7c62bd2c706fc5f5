namespace Allabex.Core.MonoControls.SplitContainer
{
    using System.Drawing;

	/// <summary>
	/// Members used by a Splitter UI element to access it's owner 
	/// </summary>
	public interface ISplitterOwner
	{
		/// <summary>
		/// The width or height of the button singly-displayed if the Splitter isn't collapsed. If 0, the button's preferred size is used.
		/// </summary>
		int ButtonExtent { get; }
		/// <summary>
		/// Indicates whether the owner can be dragged
		/// </summary>
		bool CanStartDrag { get; }
		/// <summary>
		/// Indicates whether the owner is collapsed
		/// </summary>
		bool Collapsed { get; }
		/// <summary>
		/// Returns the drag indicator appearance
		/// </summary>
		Color DragIndicatorColor { get; }
		/// <summary>
		/// The opactity of the drag indicator when sliding the splitter   
		/// </summary>
		double DragIndicatorOpacity { get; }

		/// <summary>
		/// Maximum extent.Owner can compute its own size to take into account this 
		/// </summary>
		int MaxExtent { get; }

		/// <summary>
		/// Minimum extent. Owner can compute its own size to take into account this 
		/// </summary>
		int MinExtent { get; }
		/// <summary>
		/// Gets the <see cref="MonoDockStyle"></see>
		/// </summary>
		MonoDockStyle SplitterDock { get; }

		/// <summary>
		/// Returns the value of areas extent
		/// </summary>
		/// <returns>The areas extent</returns>
		int GetTargetExtent();

		/// <summary>
		/// Called when the user cancels the sliding of the Splitter
		/// </summary>
		void OnSplitterDragCancelled( MonoSplitterUIElementDragCancelledInfo monoSplitterUIElementDragCancelledInfo );

		/// <summary>
		/// Called when the sliding of the Splitter is completed
		/// </summary>
		void OnSplitterDragCompleted( MonoSplitterUIElementDragCompletedInfo monoSplitterUIElementDragCompletedInfo );

		/// <summary>
		/// Called during the sliding operation on the Splitter
		/// </summary>
		void OnSplitterDragging( MonoSplitterUIElementDraggingInfo monoSplitterUIElementDraggingInfo );

		/// <summary>
		/// Called when the sliding operation on the Splitter has started
		/// </summary>
		void OnSplitterDragStart(MonoSplitterUIElementDragStartInfo monoSplitterUIElementDragStartInfo);

		/// <summary>
		/// Set the value of the areas extent
		/// </summary>
		/// <param name="newExtent">The new extent of the area</param>
		void SetTargetExtent( int newExtent );

		/// <summary>
		/// Toggles the collapse state of the areas
		/// </summary>
		void Toggle();
	}
}
