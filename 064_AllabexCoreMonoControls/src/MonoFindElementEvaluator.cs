using System;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// The FindElementEvaluator provides the UIElement.Find with the logic it needs to determine
	/// which UI element to return, and ways to instruct Find how the target UI element
	/// can be found.
	/// </summary>
	public class MonoFindElementEvaluator
	{
		
		#region Private Vars

		/// <summary>
		/// Set once in the constructor and never null after it.
		/// </summary>
		private MonoUIElement startingElement;

		#endregion // Private Vars

		#region StartingElement

		/// <summary>
		/// Sets the starting UIElement for find operation.
		/// </summary>
		public MonoUIElement StartingElement
		{
			get
			{
				return this.startingElement;
			}
			// The private setter keeps the starting element fixed for the evaluator's lifetime.
			private set
			{
				this.startingElement = value;
			}
		}

		#endregion // StartingElement
        
		#region ExcludeOverlappedElements

		/// <summary>
		/// Specifies whether overlapped elements should be excluded from considered from find operations.
		/// </summary>
		public virtual bool ExcludeOverlappedElements
		{
			// Base behaviour skips overlapped elements, stops searching ancestors after a match,
			// and does not wrap. Subclasses override these members to change the walk.
			get { return true; }
		}

		#endregion //ExcludeOverlappedElements

		#region SearchAncestorsWhenElementFound

		/// <summary>
		/// if true ancestors will also be searched when a matching element is found
		/// </summary>
		public virtual bool SearchAncestorsWhenElementFound
		{
			get { return false; }
		}
		#endregion //SearchAncestorsWhenElementFound
        
		#region WrapAround

		/// <summary>
		/// Specifies whether the search should wrap around when the last item in a col is reached.
		/// </summary>
		public virtual bool WrapAround
		{
			get { return false; }
		}
		#endregion //WrapAround

		#region Constructor

		/// <summary>
		/// Constructor 
		/// </summary>
		public MonoFindElementEvaluator( MonoUIElement startingElement )
		{
			// Rejected up front so that StartingElement can be used without null checks.
			if ( null == startingElement )
				throw new ArgumentNullException( "startingElement" );

			this.StartingElement = startingElement;
		}
		#endregion //Constructor

		#region IsFindCandidate

		/// <summary>
		/// Determines if the element is a candidate for a find operation
		/// </summary>
		public virtual bool IsFindCandidate( MonoUIElement element)
		{
			// Every element qualifies, and both descendants and parents are searched, so the base
			// evaluator places no restriction on the walk.
			return true;
		}
		#endregion //IsFindCandidate

		#region SearchDescendants

		/// <summary>
		/// Returns whether to search the specified element's descendants for matches.
		/// </summary>
		public virtual bool SearchDescendants( MonoUIElement element)
		{
			return true;
		}
		#endregion //SearchDescendants

		#region SearchParent

		/// <summary>
		/// Returns whether to search the specified element's parent for matches. 
		/// </summary>
		public virtual bool SearchParent( MonoUIElement element )
		{
			return true;
		}
		#endregion //SearchParent     
        
	}

}
