namespace Allabex.Core.MonoControls.ToolBar
{
    using Allabex.Core.MonoControls.Shared;
    using System;

	/// <summary>
	/// IToolsOwner interface.
	/// </summary>
	internal interface IToolsCollectionOwner
	{
		/// <summary>
		/// Returns the ToolbarsManager instance.
		/// </summary>
		ToolbarsManager ToolbarsManager { get; }

		/// <summary>
		/// Returns the owner object.
		/// </summary>
		object Object { get; }

		/// <summary>
		/// If true the collection is readonly. If false the collection is not readonly.
		/// </summary>
		/// <param name="toolsCollection">The collection to check.</param>
		/// <returns>True if the collection is readonly.</returns>
		bool CollectionIsReadOnly( ToolsCollectionBase toolsCollection );

		/// <summary>
		/// If true the collection will allow empty key values.
		///</summary>
		///<param name="toolsCollection">The collection to check.</param>
		///<returns>True if empty keys are allowed.</returns>
		bool AllowEmptyKeysInCollection( ToolsCollectionBase toolsCollection );

		/// <summary>
		/// If true tools are cloned when they are added to the collection.
		/// </summary>
		/// <param name="toolsCollection">The collection to check.</param>
		/// <returns>True if added tools are cloned.</returns>
		bool CloneToolsWhenAddedToCollection( ToolsCollectionBase toolsCollection );
		
		/// <summary>
		/// Called after a tool has been added to the tool collection.
		/// </summary>
		/// <param name="tool">Tool that was added.</param>
		/// <param name="toolsCollection">Collection to which the tool was added.</param>
		void OnToolAddedToCollection( ToolBase tool, ToolsCollectionBase toolsCollection );		


		/// <summary>
		/// Called right before the tool is removed from the tool collection.
		/// </summary>
		/// <param name="tool">Tool that will be removed.</param>
		/// <param name="toolsCollection">Collection from which the tool will be removed from.</param>
		void OnBeforeToolRemovedFromCollection( ToolBase tool, ToolsCollectionBase toolsCollection );

		/// <summary>
		/// Called after the tool is remvoed from the tool collection.
		/// </summary>
		/// <param name="tool">Tool that was removed.</param>
		/// <param name="toolsCollection">Collection from which the tool was removed from.</param>
		void OnToolRemovedFromCollection( ToolBase tool, ToolsCollectionBase toolsCollection );

		/// <summary>
		/// Called before the tools are added to the collection. Returns false
		/// if the tool shouldn't be added to the collection. This only gets
		/// called if the tool's cloning behavior indicates that this owner's
		/// tool collection gets added to.
		/// </summary>
		/// <param name="tool">Tool that is to be added to the collection</param>
		/// <param name="toolsCollection">Collection that the tool is to be added to</param>
        /// <returns>True to allow the tool to be added to the specified toolscollection; otherwise returns false.</returns>
		bool CanAddTool( ToolBase tool, ToolsCollectionBase toolsCollection );
		
	}
}
