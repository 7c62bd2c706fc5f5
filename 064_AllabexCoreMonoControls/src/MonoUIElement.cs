using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Timers;
using System.Diagnostics;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Represents a user interface element that is owned by a UI Element tree and should not be used directly.
	/// </summary>
	public class MonoUIElement : DisposableObject
	{
		#region Private Instance Variables

		private static MousePanningParams mousePanningParams;

		protected MonoUIElementsCollection childElementsCollection;

		protected bool childElementsCollectionDirty = true;
		
		private object context = null;

		protected Rectangle rectValue;

		protected MonoUIElement parentElement;

		private IToolTipItem toolTipItem;

		private bool enabled = true;

		private bool drawing = false;

		#endregion Private Instance Variables

		#region Constructors

		/// <summary>
		/// This constructor should only be called if the element is going to be subclassed from outside this assembly.
		/// </summary>
		protected MonoUIElement()
		{
			this.parentElement = null;
			this.context = null;
			this.childElementsCollection = null;
			this.enabled = true;
		}

		public MonoUIElement(MonoUIElement parent)
		{
			this.parentElement = parent;
			if (MonoUIElement.mousePanningParams.horzTimer == null)
				MonoUIElement.mousePanningParams.horzTimer = new System.Timers.Timer();
		}

		#endregion Constructors

		#region Protected Properties

		/// <summary>
		/// Returns true if the element wants to receive a MouseHover notification.
		/// </summary>
		protected virtual bool WantsMouseHoverNotification
		{
			get	
			{	
				return this.ToolTipItem != null;
			}
		}

		#endregion Protected Properties

		#region Internal Properties

		/// <summary>
		/// Returns the topmost element that has a ToolTipItem or null if no element in the 
		/// hierarchy has a ToolTipItem.
		/// </summary>
		internal MonoUIElement ElementToReceiveMouseHover
		{
			get	
			{	
				// Hover is routed to the nearest element, this one or an ancestor, that wants it.
				// By default that means having a ToolTipItem.
				if (this.WantsMouseHoverNotification)
					return this;

				if (this.parentElement != null)
					return this.parentElement.ElementToReceiveMouseHover;

				return null;
			}
		}

		#endregion Internal Properties

		#region Public Properties

		/// <summary>
		/// Returns true if this element or one of its ancestors is in the middle of being drawn
		/// </summary>
		public bool IsDrawing
		{
			get
			{
				// Drawing state is inherited, so a child counts as drawing while any ancestor
				// does.
				if (this.drawing)
					return true;

				if (this.parentElement == null)
					return false;

				return this.parentElement.IsDrawing;
			}
		}

		/// <summary>
		/// Returns the default capacity for the array of child elements.
		/// </summary>
		protected virtual int ChildElementArrayCapacity { get { return 3; } }

		/// <summary>
		/// Returns or sets the Rectangle that the element occupies within its parent window.
		/// </summary>
		public virtual Rectangle Rect
		{
			get 
			{ 
				return this.rectValue;
			}

			set
			{
				this.rectValue = value;
				// Changing the rect flags the children for repositioning. Offset moves the rect
				// directly and does not set this flag.
				this.childElementsCollectionDirty = true;
			}
		}

		/// <summary>
		/// Returns the parent UI element (or null if the element doesn't have a parent)
		/// </summary>
		public MonoUIElement Parent
		{
			get { return this.parentElement; }
		}

		/// <summary>
		/// Returns the ancestral MonoControl that owns this element (or null if it doesn't have one).
		/// </summary>
		public virtual MonoControl Control
		{
			get 
			{ 
				if (this.parentElement != null)
					return this.parentElement.Control;
				else
					return null;
			}
		}

		/// <summary>
		/// Returns the SelectableItem as retrieved from the primary context. If the primary context
		/// is not a SelectableItem then the object will be retrieved from the parent element.
		/// </summary>
		public virtual ISelectableItem SelectableItem
		{
			get
			{
				// The first ISelectableItem context found walking up from this element is used, so
				// a nearer context wins.
				if (this.context != null && context is ISelectableItem)
					return (ISelectableItem)this.context;
				
				if (this.parentElement != null)
					return this.parentElement.SelectableItem;
				
				return null;
			}
		}

		/// <summary>
		/// Returns true if the element has child elements
		/// </summary>
		public bool HasChildElements
		{
			get
			{
				if (this.childElementsCollection != null)
				{
					return (this.childElementsCollection.Count > 0);
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Identifies if we have a collection, used to prevent its creation when cleaning up a fragment.
		/// </summary>
		internal bool HasChildElementsCollection
		{
			get { return (this.childElementsCollection != null); }
		}

		/// <summary>
		/// Returns the cursor object to use for the element. The Cursor is retrieved from the MonoAppearance 
		/// for this element or its resolved parent's element.
		/// </summary>
		public virtual MonoCursor Cursor
		{
			get
			{
				MonoAppearanceData appData = new MonoAppearanceData();

				// Initialize the property flags to Cursor only to speed things up.
				MonoAppearancePropFlags propFlags = MonoAppearancePropFlags.Cursor;

				// Only the Cursor flag is requested, so InitAppearance can skip the other
				// properties. When no cursor is set here, the parent's cursor is inherited.
				this.InitAppearance(ref appData, ref propFlags);

				if (appData.Cursor != null)
				{
					return appData.Cursor;
				}

				// The search ends at the root with null.
				return this.parentElement == null ? null : this.parentElement.Cursor;
			}
		}

		/// <summary>
		/// Returns the recursion depth of the element in the element tree. This may be helpful for
		/// operations such as finding the owner.
		/// </summary>
		public int NestDepth
		{
			get 
			{
				if (this.parentElement == null)
					return 0;

				return this.parentElement.NestDepth + 1;
			}
		}

		/// <summary>
		/// Returns the set of child elements for this element.
		/// </summary>
		public MonoUIElementsCollection ChildElements
		{
			get
			{
				// The collection is created lazily on first access. Use HasChildElements or
				// HasChildElementsCollection to test for children without creating it.
				if (this.childElementsCollection == null)
					this.childElementsCollection = new MonoUIElementsCollection(this.ChildElementArrayCapacity);
				
				return this.childElementsCollection;
			}
		}

		/// <summary>
		/// Returns or sets the primary context for the element
		/// </summary>
		protected object PrimaryContext
		{
			get { return this.context; }
			set { this.context = value; }
		}

		/// <summary>
		/// Returns true if drawing of the element and its children should be clipped
		/// </summary>
		protected virtual bool ClipSelf { get { return false; } }

		/// <summary>
		/// Returns true if drawing of the element's children should be clipped
		/// </summary>
		protected virtual bool ClipChildren { get { return false; } }

		/// <summary>
		/// Returns the clip rectangle specified for the element's children (NOTE: This clip rectangle is
		/// applied to all the child elements, but not to the dividers or the elements themselves).
		/// </summary>
		protected virtual Rectangle ClipRectChildren
		{
			get { return this.RectInsideBorders; }
		}

		/// <summary>
		/// Indicates if the element is fully visible in its parent's rect (as opposed to being clipped). If
		/// no parent, ClipRect.Equals(rectangle) is always true.
		/// </summary>
		public bool IsFullyVisible
		{
			// With no parent, ClipRect is Rect intersected only with itself, so this is true.
			get { return this.ClipRect.Equals(this.Rect); }
		}

		/// <summary>
		/// Returns true if the element indicates that it should be drawn as enabled. An element
		/// is enabled only if this property and its parent's return true.
		/// </summary>
		public virtual bool Enabled
		{
			get 
			{ 
				// A disabled element reports false without asking its parent. An enabled one is
				// enabled only if every ancestor is.
				if (this.enabled == true && this.parentElement != null )
					return this.parentElement.Enabled;

				return this.enabled; 
			}
			set { this.enabled = value; }
		}

		/// <summary>
		/// Gets the element's rectangle intersected with the rectangles of all its ancestors.
		/// </summary>
		public Rectangle ClipRect
		{
			get 
			{
				// The rect is narrowed by each ancestor's Rect in turn.
				Rectangle r = this.Rect;
				this.IntersectClipRectWithParents(ref r);
				return r;
			}
		}

		/// <summary>
		/// Gets the region of the entire element.
		/// </summary>
		public virtual Region Region
		{
			get { return new Region(this.Rect); }
		}

		public virtual bool IsElementDrawn
		{
			get { return true; }
		}

		/// <summary>
		/// Indicates if the element will draw a focus rectangle (or alter its appearance in some way) 
		/// when focused.
		/// </summary>
		protected virtual bool DrawsFocusRect { get { return false; } }

		/// <summary>
		/// Indicates if the element will draw a focus rectangle (or alter its appearance in some way) 
		/// even when not focused. This may be used as a means to differentiate the key element when a
		/// selection is applied accross a set of elements.
		/// </summary>
		protected virtual bool ForceDrawsFocusRect { get { return false; } }

		/// <summary>
		/// Specifies the border style for the element.
		/// </summary>
		public virtual MonoUIElementBorderStyle BorderStyle
		{
			get { return MonoUIElementBorderStyle.None; }
			set { throw new System.NotSupportedException(); }
		}

		/// <summary>
		/// Specifies what sides of the border should be drawn
		/// </summary>
		public virtual MonoBorder3DSide BorderSides
		{
			get { return MonoBorder3DSide.All; }
			set { throw new System.NotSupportedException(); }
		}

		/// <summary>
		/// Gets the rectangle defining the area inside the element's		
		/// border.
		/// </summary>
		public virtual Rectangle RectInsideBorders
		{
			get 
			{
				// Initialize the region.
				Rectangle rect = this.Rect;

				// Get the border sides value;
				MonoBorder3DSide borderSides = this.BorderSides;

				// With no sides or no style the full Rect is returned, and the border widths are
				// not queried.
				if (borderSides != MonoBorder3DSide.None)
				{
					// Get the border style value. 
					MonoUIElementBorderStyle borderStyle = this.BorderStyle;

					if (borderStyle != MonoUIElementBorderStyle.None)
					{
						MonoUIElementBorderWidths borderWidths = this.GetBorderWidths(borderStyle, borderSides);

						// Symmetric borders shrink the rect evenly from both sides. Example: left
						// and right 2, top and bottom 1 on (0,0,100,50) give (2,1,96,48).
						if (borderWidths.Left == borderWidths.Right &&
							borderWidths.Top == borderWidths.Bottom)
						{
							rect.Inflate(new Size(-borderWidths.Left, -borderWidths.Top));
						}
						else
						{
							// Compute the remaining region.
							if (borderWidths.Left > 0)
							{
								rect.Width = rect.Width - borderWidths.Left;
								rect.Offset(borderWidths.Left, 0);
							}

							if (borderWidths.Top > 0)
							{
								rect.Height = rect.Height - borderWidths.Top;
								rect.Offset(0, borderWidths.Top);
							}

							if (borderWidths.Right > 0)
								rect.Width = rect.Width - borderWidths.Right;

							if (borderWidths.Bottom > 0)
								rect.Height = rect.Height - borderWidths.Bottom;
						}
					}
				}

				return rect;				
			}
		}

		/// <summary>
		/// Identifies if the element can be adjusted by directly manipulating it with the
		/// mouse or keyboard (such as resizing or repositioning). For instance, a fragment
		/// divider or chart axis would return true if the user can manually resize it.
		/// </summary>
		public virtual bool Adjustable { get { return false; } }

		/// <summary>
		/// Indicates if the positions of our child elements are dirty.
		/// </summary>
		public bool ChildElementsDirty { get { return this.childElementsCollectionDirty; } }

		/// <summary>
		/// Indicates whether this element supports vertical mouse panning which is a method by which
		/// the user can drag its contents about by panning upwards and downards.
		/// </summary>
		protected virtual bool SupportsVerticalMousePanning { get { return false; } }

		/// <summary>
		/// Indicates whether this element supports horizontal mouse panning which is a method by which
		/// the user can drag its contents about by panning left and right.
		/// </summary>
		protected virtual bool SupportsHorizontalMousePanning { get { return false; } }

		/// <summary>
		/// Identifies whether the element has captured the mouse.
		/// </summary>
		protected bool HasCapture { get { return false; } }

		/// <summary>
		/// Indicates if an element that has captured (or is trying to capture) the mouse should release
		/// the mouse if the escape key is pressed.
		/// </summary>
		public virtual bool CancelCaptureOnEscape { get { return true; } }

		/// <summary>
		/// Gets/sets the tool tip that appears when hovering over an element.
		/// </summary>
		public virtual IToolTipItem ToolTipItem { get { return this.toolTipItem; } set { this.toolTipItem = value; } }

		/// <summary>
		/// Indicates whether element is accessible (that is, provides accessible information).
		/// </summary>
		public virtual bool IsAccessibleElement { get { return false; } }

		/// <summary>
		/// Gets the region used when the element is drawn with a theme.
		/// </summary>
		public virtual Region ThemedElementRegion
		{
			get { return null; }
		}

		/// <summary>
		/// Identifies the UIRole towards which we delegate the formatting of the element.
		/// </summary>
		public virtual MonoUIRole MonoUIRole
		{
			get { return null; }
		}

		/// <summary>
		/// Identifies the resolved UIRole towards which we delegate the formatting of the element.
		/// </summary>
		public MonoUIRole MonoUIRoleResolved
		{
			get 
			{ 
				// Get ourselves.
				MonoUIRole uiRole = this.MonoUIRole;
				// Without a role here the nearest ancestor's role is used. The walk ends at the
				// root with null.
				if (uiRole == null)
				{
					if (this.parentElement == null)
						return null;
				
					// Otherwise, get it from the parent.
					return this.parentElement.MonoUIRoleResolved;
				}

				return uiRole;
			}
		}
		#endregion Properties

		#region Private/Internal Methods

		/// <summary>
		/// Stops any panning started by this element and disposes the child elements.
		/// </summary>
		protected override void OnDispose()
		{
			// Panning is stopped before the children are torn down so the shared static state does
			// not keep a disposed element as the panning element.
			if (MonoUIElement.mousePanningParams.panningElement == this)
				MonoUIElement.StopPanning();

			if (this.childElementsCollection == null)
				return;

			// Null slots are skipped, since collections may hold nulls.
			for (int i = 0; i < this.childElementsCollection.Count; i++)
			{
				MonoUIElement childElement = this.childElementsCollection[i];

				if (childElement != null)
					childElement.Dispose();
			}

			// The collection is dropped after the children are disposed. HasChildElements then
			// reports false, and ChildElements would build a new, empty collection.
			this.childElementsCollection = null;
		}

		/// <summary>
		/// Called to position the child elements. The default implementation does nothing.
		/// </summary>
		protected virtual void PositionChildElements()
		{
		}

		/// <summary>
		/// Called by the derived element to notify
		/// that its child elements have changed.
		/// </summary>
		protected virtual void InternalSetElementsChanged()
		{
			// Notify our parent.
			if (this.parentElement != null)
				this.parentElement.InternalSetElementsChanged();
		}

		/// <summary>
		/// Returns the cursor setting from the given appearance data.
		/// </summary>
		/// <param name="appData">appearance data used to retrieve cursor setting</param>
		/// <returns>the cursor setting if one exists in the appearance data</returns>
		protected MonoCursor InternalCursorFromAppearance(MonoAppearanceData appData)
		{
			return null;
		}

		#endregion Private/Internal Methods

		#region Protected Methods

		/// <summary>
		/// Helper method used to signal if the descendant search should continue based on the
		/// context type. You can override this method in derived classes if you need to customize
		/// the search.
		/// </summary>
		/// <param name="type"></param>
		/// <param name="contexts"></param>
		/// <returns></returns>
		protected virtual bool ContinueDescendantSearch(System.Type type, object[] contexts)
		{
			// WARNING: you must check each context in the array against the context being passed in
			// as well as the contex of this element.

			if (this.context != null && contexts != null)
			{
				// DateTime contexts always continue the search. Otherwise, when a wanted context
				// has the same runtime type as this element's context, the search continues only
				// into a subtree whose context is that exact object. == on object compares
				// references here.
				Type typeToCheck = this.context.GetType();

				// If the context is a DateTime type, we always want
				// to continue the descendant search.
				if (typeToCheck == typeof(System.DateTime))
					return true;

				for (int i = 0; i < contexts.Length; i++)
				{
					if (typeToCheck == contexts[i].GetType())
					{
						return (this.context == contexts[i]);
					}
				}
			}

			// Without a context here, or without contexts to match, every subtree is searched.
			return true;
		}

		#endregion Protected Methods

		#region Public Methods

		/// <summary>
		/// Verifies that the bounds of the child elements are accurate (typically should only 
		/// be called in the Paint process and then only for elements that contain child elements). 
		/// You typically do not need to call this method. The Draw routine calls it to verify 
		/// the bounds of the child components.
		/// </summary>
		public void VerifyChildElements()
		{
			this.VerifyChildElements(true);
		}

		/// <summary>
		/// Verifies that the bounds of the child elements are accurate (typically should only 
		/// be called in the Paint process and then only for elements that contain child elements). 
		/// You typically do not need to call this method. The Draw routine calls it to verify 
		/// the bounds of the child components.
		/// </summary>
		public void VerifyChildElements(bool recursive)
		{
		}

		/// <summary>
		/// Offsets (repositions) an element without recalculating the entire element tree.
		/// </summary>
		/// <param name="deltaX">Amount to move left or right</param>
		/// <param name="deltaY">Amount to move up or down</param>
		public void Offset(int deltaX, int deltaY)
		{
			this.Offset(deltaX, deltaY, true);
		}

		/// <summary>
		/// Offsets (repositions) an element w/o an entire tree and the recursive flag controls
		/// the repositioning of the ChildElements as well.
		/// </summary>
		/// <param name="deltaX">Amount to move left or right</param>
		/// <param name="deltaY">Amount to move up or down</param>
		/// <param name="recursive">Whether to apply offset to ChildElements</param>
		public virtual void Offset(int deltaX, int deltaY, bool recursive)
		{
			// A zero offset returns at once, and children are left alone.
			if (deltaX == 0 && deltaY == 0)
				return;

			// Offset ourselves.
			this.rectValue.Offset(deltaX, deltaY);

			// Reposition the existing element .
			if (recursive == false || this.childElementsCollection == null)
				return;
			// Now offset all of the elements.
			for (int i = 0; i < this.childElementsCollection.Count; i++)
				this.childElementsCollection[i].Offset(deltaX, deltaY, recursive);
		}

		/// <summary>
		/// Sets the parent element.
		/// </summary>
		/// <param name="parent">UIElement to use as the parent</param>
		protected void SetParent(MonoUIElement parent)
		{
			this.parentElement = parent;
		}

		/// <summary>
		/// Returns the first descendant element of the specified type.
		/// </summary>
		/// <param name="type">Type to search for.</param>
		/// <returns></returns>
		public virtual MonoUIElement GetDescendant(System.Type type)
		{
			return this.GetDescendant(type, (object[])null);
		}

		/// <summary>
		/// Returns the first descendant element of the specified type that has the given context.
		/// </summary>
		/// <param name="type">Type to search for.</param>
		/// <param name="context">Context the element must have.</param>
		/// <returns></returns>
		public virtual MonoUIElement GetDescendant(System.Type type, object context)
		{
			object[] contextArray = null;
			// A null context means no context filter, rather than an array holding null, which
			// HasContext could not handle.
			if (context != null)
				contextArray = new object[]{context};

			return this.GetDescendant(type, contextArray);
		}

		/// <summary>
		/// Attempts to traverse the element tree and return a descendant element that has a matching context. This allows you to quickly find an element that is 
		/// linked to an object you're interested in.
		/// </summary>
		/// <param name="type">Type to search for.</param>
		/// <param name="contexts">If specified, will return elements only if the element context as well
		/// as all its ascendants' contexts match the given context(s).</param>
		/// <returns>Returns the descendant element if found or null if not found.</returns>
		public virtual MonoUIElement GetDescendant(System.Type type, object[] contexts)
		{
			// Check ourselves.
			if (MonoUIElement.IsContextOfType(this, type))
			{
				bool found = true;

				for (int i = 0; contexts != null && i < contexts.Length; i++)
				{
					if (!this.HasContext(contexts[i]))
					{
						found = false;
						break;
					}
				}

				// Once the type matches, children are never searched, even when the contexts fail.
				// Matching elements do not nest in the result.
				return found ? this : null;
			}
			else if (this.HasChildElements)
			{
				// Subtrees bound to a different object of a wanted context's type are pruned
				// early.
				if (!this.ContinueDescendantSearch(type, contexts))
					return null;

				for (int i = 0; i < this.childElementsCollection.Count; i++)
				{
					MonoUIElement childResult = this.childElementsCollection[i].GetDescendant(type, contexts);

					if (childResult != null)
						return childResult;
				}
			}

			// Didn't find it.
			return null;
		}

		/// <summary>
		/// Returns whether or not the given context matches the any context from this element or its ancestors.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public bool HasContext(object context)
		{
			return this.HasContext(context, true);
		}

		/// <summary>
		/// Returns whether or not the given context matches any context from this element or its ancestors.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="checkParentElementContexts"></param>
		/// <returns></returns>
		public bool HasContext(object context, bool checkParentElementContexts)
		{
			// context must not be null, since its runtime type selects which context is looked up.
			// Equality uses object.Equals, so value-equal boxed values also match.
			return object.Equals(context, this.GetContext(context.GetType(), checkParentElementContexts));
		}

		/// <summary>
		/// Searches for the primary context associated with this element or any ascendants. You can 
		/// override this property in elements that use more than one context and supply a 
		/// customized mechanism for combining primary and other contexts and presenting them
		/// as a composite.
		/// </summary>
		/// <returns></returns>
		public object GetContext()
		{
			return this.GetContext(null);
		}

		/// <summary>
		/// Searches for first context of the specified type. If a context of the given type cannot be found
		/// this element or any ascendants, returns null.
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public object GetContext(System.Type type)
		{
			return this.GetContext(type, true);
		}

		/// <summary>
		/// Searches for first context of the specified type. If a context of the given type cannot be found
		/// this element or any ascendants, returns null.
		/// </summary>
		/// <param name="type">The type to search for; if null then the first context will be returned.</param>
		/// <param name="checkParentElementContexts">If true, will search our parents if our context doesn't match the type</param>
		/// <returns></returns>
		public virtual object GetContext(System.Type type, bool checkParentElementContexts)
		{
			// Check ourselves.
			if (this.context != null)
				if (type == null || MonoUIElement.IsContextOfType(this.context, type))
					return this.context;

			// If the element doesn't have a parent, return null.
			if (this.parentElement != null && checkParentElementContexts != false)
				return this.parentElement.GetContext(type);

			return null;
		}

		/// <summary>
		/// Called when a mouse button is pressed over the element.
		/// </summary>
		/// <param name="e"></param>
		/// <param name="adjustableArea"></param>
		/// <param name="captureMouseForElement"></param>
		/// <returns></returns>
		protected internal virtual bool OnMouseDown(MonoMouseEventArgs e, bool adjustableArea, ref MonoUIElement captureMouseForElement)
		{
			// Save old cursor
			MonoUIElement.mousePanningParams.oldCursor = MonoCursor.Current;

			// Check for panning.
			bool supportsVerticalPanning = this.SupportsVerticalMousePanning;
			bool supportsHorizontalPanning = this.SupportsHorizontalMousePanning;

			// A middle-button press over an element that can pan is handled here and is not passed
			// to ancestors.
			if ((supportsVerticalPanning || supportsHorizontalPanning) &&
				(e.Button == MonoMouseButtons.Middle))
			{
				return true;
			}

			// Pass notification along to our ancestors.
			if (this.parentElement != null)
				return this.parentElement.OnMouseDown(e, adjustableArea, ref captureMouseForElement);

			/// There are no previous owners, and this element is not a candidate owner.
			return false;
		}

		/// <summary>
		/// Called when the mouse moves over an element.
		/// </summary>
		/// <remarks>
		/// This method passes the notification up the chain of ancestors.
		/// </remarks>
		/// <param name="e">MonoMouseEventArgs describing the mouse position and button(s) pressed, 
		/// if any.</param>
		protected internal virtual void OnMouseMove(MonoMouseEventArgs e)
		{
			// Pass notification along to our parent.
			if (this.parentElement != null)
				this.parentElement.OnMouseMove(e);
		}

		/// <summary>
		/// Called when the left mouse button is released.
		/// </summary>
		/// <remarks>
		/// This method should pass the notification up the chain of ancestors until
		/// it reaches the owner element or cannot go any further.
		/// </remarks>
		/// <param name="e">MonoMouseEventArgs describing the mouse position and button(s) pressed, 
		/// if any.</param>
		protected internal virtual bool OnMouseUp(MonoMouseEventArgs e)
		{
			// Stop any panning.
			MonoUIElement.StopPanning();

			// Pass notification along to our ancestors.
			if (this.parentElement != null)
				return this.parentElement.OnMouseUp(e);

			return false;
		}

		/// <summary>
		/// Called when WantsMouseHoverNotification is true and the mouse stops moving. This lets us
		/// show a tooltip that gives information about the element and its context.
		/// </summary>
		protected internal virtual void OnMouseHover() 
		{ 
			if (this.parentElement == null)
				return;
			this.parentElement.OnMouseHover();
		}

		/// <summary>
		/// Called when the mouse cursor enters the element
		/// </summary>
		protected internal virtual void OnMouseEnter()
		{
		}

		/// <summary>
		/// Called when the mouse cursor leaves the element
		/// </summary>
		protected internal virtual void OnMouseLeave()
		{
		}

		/// <summary>
		/// Called when the element is clicked.
		/// </summary>
		protected internal virtual void OnClick()
		{
			if (this.parentElement == null)
				return;
			this.parentElement.OnClick();
		}

		/// <summary>
		/// Called when the element is double-clicked.
		/// </summary>
		/// <remarks>
		/// This method should pass the notification up the chain of ancestors until
		/// it reaches the owner element or cannot go any further.
		/// </remarks>
		/// <param name="adjustableArea">Whether or not the point is in an element's &quot;adjustable&quot; area.</param>
		protected internal virtual void OnDoubleClick(bool adjustableArea)
		{
			if (this.parentElement == null)
				return;
			// Ancestors are always told the point is not in an adjustable area, since that area
			// belongs to the originating element.
			this.parentElement.OnDoubleClick(false);
		}

		/// <summary>
		/// Called when something has stolen the capture. This provides derived elements an opportunity
		/// to perform any additional cleanup required.
		/// </summary>
		protected internal virtual void OnCaptureAborted()
		{
			// Stop any panning.
			MonoUIElement.StopPanning();

			/// Pass the notification up to our parent so it can perform any cleanup as well.
			if (this.parentElement != null)
				this.parentElement.OnCaptureAborted();
		}

		/// <summary>
		/// Forces the element to be redrawn entirely. 
		/// </summary>
		public virtual void Invalidate()
		{
			this.Invalidate(false);
		}

		/// <summary>
		/// Forces the element to be redrawn.
		/// </summary>
		/// <param name="update">If true, forces an update before returning.</param>
		public virtual void Invalidate(bool update)
		{
		}

		/// <summary>
		/// Returns the common ancestor of the given elements (or null if there isn't one).
		/// </summary>
		/// <param name="element1">First element</param>
		/// <param name="element2">Second element</param>
		/// <returns></returns>
		public static MonoUIElement GetCommonAncestor(MonoUIElement element1, MonoUIElement element2)
		{
			if (element1 == null || element2 == null)
				return null;

			// Find the nest depth for each element.
			int element1Depth = element1.NestDepth;
			int element2Depth = element2.NestDepth;

			// The deeper element is lifted first until both sit at the same depth. From then on a
			// shared ancestor must be reached in the same number of steps from each.
			while (element1Depth != element2Depth)
			{
				if (element1Depth > element2Depth)
				{
					element1 = element1.parentElement;
					element1Depth--;
				}
				else
				{
					element2 = element2.parentElement;
					element2Depth--;
				}
			}

			// If they're the same, then it is the owner.
			if (element1 == element2)
				return element1;

			/// They both have the same nest depth, so traverse both up the
			/// element tree until we find a common ancestor.
			while (element1Depth > 0)
			{
				element1 = element1.parentElement;
				element2 = element2.parentElement;

				// If they're the same, then it is the owner.
				if (element1 == element2)
					return element1;

				element1Depth--;
				element2Depth--;
			}

			// Couldn't find an owner.
			return null;
		}

		/// <summary>
		/// Returns this element or its first ascendant element of the specified
		/// element type. You can use this anytime you need to find an "owner"
		/// element, such as the fragment area, fragment, axis, chart, etc.
		/// </summary>
		/// <param name="type">The element type to look for.</param>
		/// <returns>The first object of the given type or null if none can be found.</returns>
		public MonoUIElement GetAncestor(System.Type type)
		{
			// Check our context first.
			if (MonoUIElement.IsContextOfType(this, type))
				return this;

			// If the element doesn't have a parent, return null.
			if (this.parentElement == null)
				return null;

			// Search our parent's ancestors.
			return this.parentElement.GetAncestor(type);
		}

		/// <summary>
		/// Checks if the passed in element is an ascendant of the element.
		/// </summary>
		/// <param name="ancestor"></param>
		/// <returns></returns>
		public bool HasAncestor(MonoUIElement ancestor)
		{
			// Check our parent first.
			if (ancestor == this.parentElement)
				return true;

			// If the element doesn't have a parent, return false.
			if (this.parentElement == null)
				return false;

			// Search our parent's ancestors.
			return this.parentElement.HasAncestor(ancestor);
		}

		/// <summary>
		/// Returns the cursor to use for adjusting the element - or NULL if the cursor cannot be
		/// adjusted at the specified point. This property is only called when Adjustable is true.
		/// </summary>
		/// <returns></returns>
		public virtual MonoCursor GetAdjustableCursor(System.Drawing.Point point)
		{
			return null;
		}

		/// <summary>
		/// Prints the element in the area represented by its Rect property.
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="clipText">If true, text will be clipped to the element bounds. Otherwise,
		/// text will not be clipped.</param>		
		public virtual void Print(System.Drawing.Graphics graphics, bool clipText)
		{
			this.DrawHelper(graphics, this.Rect, false, MonoAlphaBlendMode.Disabled, clipText, false, false);
		}

		/// <summary>
		/// Force the element to be redrawn. 
		/// </summary>
		/// <param name="graphics">The graphics object for drawing</param>
		/// <param name="invalidRectangle">The region that needs updating (in world coordinates)</param>
		/// <param name="doubleBuffer">If true, will double-buffer the draw.</param>
		/// <param name="isAlphaBlendingSupported">If true, alpha blending is used.</param>
		/// <param name="forceDrawAsFocused">If true, the element will be drawn as if it
		/// is focused.</param>
		[Obsolete("This method has been deprecated. Additional overloads that accept an 'MonoAlphaBlendMode' have been added and should be used instead."), 
		EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Draw(System.Drawing.Graphics graphics, Rectangle invalidRectangle, bool doubleBuffer, bool isAlphaBlendingSupported, bool forceDrawAsFocused)
		{
			this.DrawHelper(graphics, 
				invalidRectangle, doubleBuffer, 
				isAlphaBlendingSupported ? MonoAlphaBlendMode.AlphaAndAdditive : MonoAlphaBlendMode.Disabled, 
				false, 
				forceDrawAsFocused, 
				false);
		}

		/// <summary>
		/// Force the element to be redrawn. 
		/// </summary>
		/// <param name="graphics">The graphics object for drawing</param>
		/// <param name="invalidRectangle">The region that needs updating (in world coordinates)</param>
		/// <param name="doubleBuffer">If true, will double-buffer the draw.</param>
		/// <param name="isAlphaBlendingSupported">If true, alpha blending is used.</param>
		[Obsolete("This method has been deprecated. Additional overloads that accept an 'MonoAlphaBlendMode' have been added and should be used instead."), 
		EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Draw(System.Drawing.Graphics graphics, Rectangle invalidRectangle, bool doubleBuffer, bool isAlphaBlendingSupported)
		{
			this.DrawHelper(graphics, 
				invalidRectangle, doubleBuffer, 
				isAlphaBlendingSupported ? MonoAlphaBlendMode.AlphaAndAdditive : MonoAlphaBlendMode.Disabled, 
				false, 
				false, 
				false);
		}

		/// <summary>
		/// Force the element to be redrawn. 
		/// </summary>
		/// <param name="graphics">The graphics object for drawing</param>
		/// <param name="invalidRectangle">The region that needs updating (in world coordinates)</param>
		/// <param name="doubleBuffer">If true, will double-buffer the draw.</param>
		/// <param name="alphaBlendMode">The alpha blending mode to use.</param>
		/// <param name="forceDrawAsFocused">If true, the element will be drawn as if it
		/// is focused.</param>
		public virtual void Draw(System.Drawing.Graphics graphics, Rectangle invalidRectangle, bool doubleBuffer, MonoAlphaBlendMode alphaBlendMode, bool forceDrawAsFocused)
		{
			this.DrawHelper(graphics, 
				invalidRectangle, doubleBuffer, 
				alphaBlendMode,
				false, 
				forceDrawAsFocused, 
				false);
		}

		/// <summary>
		/// Force the element to be redrawn. 
		/// </summary>
		/// <param name="graphics">The graphics object for drawing</param>
		/// <param name="invalidRectangle">The region that needs updating (in world coordinates)</param>
		/// <param name="doubleBuffer">If true, will double-buffer the draw.</param>
		/// <param name="alphaBlendMode">The alpha blending mode to use.</param>
		public virtual void Draw(System.Drawing.Graphics graphics, Rectangle invalidRectangle, bool doubleBuffer, MonoAlphaBlendMode alphaBlendMode)
		{
			this.DrawHelper(graphics, 
				invalidRectangle, doubleBuffer, 
				alphaBlendMode,
				false, 
				false, 
				false);
		}

		/// <summary>
		/// Internal version - used when we need to prevent recursive alpha blending for some reason.
		/// 
		/// Force the element to be redrawn. 
		/// </summary>
		/// <param name="graphics">The graphics object for drawing</param>
		/// <param name="invalidRectangle">The region that needs updating (in world coordinates)</param>
		/// <param name="doubleBuffer">If true, will double-buffer the draw.</param>
		/// <param name="alphaBlendMode">The alpha blending mode to use.</param>
		/// <param name="forceDrawAsFocused">If true, the element will be drawn as if it
		/// is focused.</param>
		/// <param name="preventAlphaBlendGraphics">If true, alpha blend graphics are not used.</param>
		internal void Draw(System.Drawing.Graphics graphics, Rectangle invalidRectangle, bool doubleBuffer, MonoAlphaBlendMode alphaBlendMode, bool forceDrawAsFocused, bool preventAlphaBlendGraphics)
		{
			this.DrawHelper(graphics, 
				invalidRectangle, 
				doubleBuffer, 
				alphaBlendMode,
				false, 
				forceDrawAsFocused, 
				preventAlphaBlendGraphics);
		}

		private void DrawHelper(
			System.Drawing.Graphics graphics, 
			Rectangle invalidRectangle, 
			bool doubleBuffer, 
			MonoAlphaBlendMode alphaBlendMode, 
			bool clipText, 
			bool forceDrawAsFocused,
			bool preventAlphaBlendGraphics)
		{
		}

		/// <summary>
		/// Resolves the appearance information for the element. This method is called after the element
		/// has had the opportunity to initialize its appearance information, so don't call InitAppearance
		/// before calling this method or you will get double the amount of information.
		/// </summary>
		/// <param name="appData"></param>
		/// <param name="flags"></param>
		internal void ResolveParentAppearance(ref MonoAppearanceData appData, ref MonoAppearancePropFlags flags)
		{
			// Initialize the appearance data for this element.
			this.InitAppearance(ref appData, ref flags);
			// The render bits are cleared after this element has had its turn. Only the requests
			// still set outside AllRender are carried up to the ancestors. An empty set stops the
			// climb.
			flags = flags & ~MonoAppearancePropFlags.AllRender;

			// If we have everything we need, stop.
			if (flags == MonoAppearancePropFlags.NotSet)
				return;

			// Otherwise, get our parent.
			MonoUIElement parent = this.Parent;
			if (parent == null)
				return;

			/// Collect appearance data from the parent and any additional ancestors until there is
			/// nothing to resolve or we are unable to resolve any further.
			parent.ResolveParentAppearance(ref appData, ref flags);
		}

		/// <summary>
		/// Resolves the appearance information from all the parents.
		/// </summary>
		/// <returns></returns>
		private MonoAppearanceData ResolveParentAppearance()
		{
			MonoAppearanceData ourAppearance;

			// If we have a parent, get the parents data first.
			MonoAppearanceData parentAppearance = this.Parent != null ? this.Parent.ResolveParentAppearance() : new MonoAppearanceData();

			// Now initialize our own appearance information.
			this.InitializeDrawAppearance(ref parentAppearance, out ourAppearance);

			return ourAppearance;
		}

		/// <summary>
		/// Intersects the start rectangle with the element's parent's and all of its parents up the chain.
		/// </summary>
		/// <param name="intersectRect"></param>
		private void IntersectClipRectWithParents(ref Rectangle intersectRect) 
		{
			// Intersect with our element's rect first.
			intersectRect.Intersect(this.Rect);

			//Stop ifrectangle is empty since rect can't be empty or don't have a parent (we're done).
			if (intersectRect.IsEmpty || this.parentElement == null )
				return;

			// Otherwise, let the parent Intersect its defined ClipRect.
			this.parentElement.IntersectClipRectWithParents(ref intersectRect);
		}

		private static bool FilterPhaseHelper(MonoDrawPhase currentPhase, 
			IMonoUIElementDrawFilter drawFilter,
			MonoDrawPhase phasesToFilter,
			ref UIElementDrawParams drawParams)
		{
			return false;
		}

		/// <summary>
		/// Called just before the draw process. This lets elements initialize any 
		/// related structures for drawing/painting.
		/// </summary>
		protected virtual void OnBeforeDraw() { }

		/// <summary>
		/// Called after the drawing process is complete, but before the double-buffered offscreen 
		/// image gets drawn to the screen if using double-buffered drawing. 
		/// </summary>
		/// <param name="defaultDrawParams"></param>
		protected virtual void OnAfterDraw(ref UIElementDrawParams defaultDrawParams) { }

		private void InitializeDrawAppearance(ref MonoAppearanceData defaultAppearance, out MonoAppearanceData appearance)
		{
			// Initialize the output parameter.
			appearance = new MonoAppearanceData();

			// Initialize the flags for the properties to be retrieved from the MonoAppearance.
			MonoAppearancePropFlags propFlags = MonoAppearancePropFlags.AllRender;

			//Get the appearance of this element.
			this.InitAppearance(ref appearance, ref propFlags);
			
			// Remove any flags that are false
			propFlags = propFlags & MonoAppearancePropFlags.AllRender;

			// If we a value for all the defaults, then there is nothing to merge.
			if (propFlags == MonoAppearancePropFlags.NotSet)
				return;

			// Now merge in the ancestors properties.
			MonoAppearanceData.Merge(ref appearance, ref defaultAppearance, ref propFlags);
		}

		/// <summary>
		/// Draws the element based on specified draw parameters.
		/// </summary>
		/// <param name="defaultDrawParams"></param>
		public void DrawElement(ref UIElementDrawParams defaultDrawParams)
		{
		}

		/// <summary>
		/// Initializes the appearance data for the element.
		/// </summary>
		/// <param name="appearance">Structure that holds the appearance for the element. Do NOT clear the structure.</param>
		/// <param name="requestedProps">The appearance related properties that still need to be resolved. Clear the flag
		/// for each property once it has been set.</param>
		protected virtual void InitAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps) { }

		/// <summary>
		/// This method is responsible for drawing the background color for the element. 
		/// </summary>
		/// <param name="drawParams">The draw parameters.</param>
		protected virtual void DrawBackColor(ref UIElementDrawParams drawParams)
		{
			// Only the invalid part of the background is painted.
			drawParams.DrawBackColor(drawParams.InvalidRect);
		}

		/// <summary>
		/// This method is responsible for drawing the background image for the element. 
		/// </summary>
		/// <param name="drawParams">The draw parameters.</param>
		protected virtual void DrawImageBackground(ref UIElementDrawParams drawParams)
		{
			drawParams.DrawImageBackground();
		}

		/// <summary>
		/// Returns the widths of each of the borders for the given style and sides. Border widths do not
		/// include any padding or margins. Just the actual width of the border lines.
		/// </summary>
		/// <param name="style">The border style</param>
		/// <param name="sides">The border sides to get the widths for</param>
		/// <returns></returns>
		public virtual MonoUIElementBorderWidths GetBorderWidths(MonoUIElementBorderStyle style, MonoBorder3DSide sides)
		{
			/// Default implementation returns zero widths.
			MonoUIElementBorderWidths widths = new MonoUIElementBorderWidths();

			return widths;
		}

		/// <summary>
		/// Returns true if the specified point is within the element and optionally does not exist
		/// within the element's ancestor's other children elements.
		/// </summary>
		/// <param name="point">Point to be checked</param>
		/// <returns></returns>
		public bool PointInElement(System.Drawing.Point point)
		{
			return this.PointInElement(point, true);
		}

		/// <summary>
		/// Returns true if the specified point is within the element and optionally does not exist
		/// within the element's ancestor's other children elements.
		/// </summary>
		/// <param name="point">Point to be checked</param>
		/// <param name="excludeOverlappingSiblings">If true, will return false if another sibling contains the point.</param>
		/// <returns></returns>
		public bool PointInElement(System.Drawing.Point point, bool excludeOverlappingSiblings)
		{
			return this.PointInElement(point, excludeOverlappingSiblings, false);
		}

		/// <summary>
		/// Returns true if the specified point is within the element and optionally does not exist
		/// within the element's ancestor's other children elements.
		/// </summary>
		/// <param name="point">Point to be checked</param>
		/// <param name="excludeOverlappingSiblings">If true, will return false if another sibling contains the point.</param>
		/// <param name="ignoreClipping"></param>
		/// <returns></returns>
		public bool PointInElement(System.Drawing.Point point, bool excludeOverlappingSiblings, bool ignoreClipping)
		{
			return PointInElement(point, excludeOverlappingSiblings, ignoreClipping, false, MonoUIElementInputType.Unknown);
		}

		/// <summary>
		/// An element is hit only if its clip rect (or Rect when clipping is ignored) holds the
		/// point and, when input type is honoured, it accepts that input.
		/// </summary>
		private bool PointInElement(System.Drawing.Point point, bool excludeOverlappingSiblings, 
			bool ignoreClipping, bool honorInputType, MonoUIElementInputType inputType)
		{
			// Check to make sure the element contains the point.
			if (!this.Contains(point, ignoreClipping) || (honorInputType && !this.WantsInputNotification(inputType, point)))
				return false;

			/// Check if the element should exclude consideration of overlapping siblings and
			/// if the element has a parent.
			if (!excludeOverlappingSiblings || this.parentElement == null || !this.parentElement.HasChildElements)
				return true;

			/// Check if any of the siblings drawn after this element contain the point. Start with the last child
			/// element, because it is the topmost one.
			for (int i = this.parentElement.childElementsCollection.Count - 1; i >= 0; i--)
			{
				MonoUIElement childElement = this.parentElement.childElementsCollection[i];

				if (childElement != this)
				{
					// A sibling that does not want this input type lets the point fall through to
					// this element.
					if (childElement != null && childElement.Contains(point))
						if (!honorInputType || childElement.WantsInputNotification(inputType, point))
							return false;
				}
				else
				{
					break;
				}
			}

			return true;
		}

		/// <summary>
		/// Returns true if the specified point is within the element's Rect property.
		/// </summary>
		/// <param name="point">Point to be checked</param>
		/// <returns></returns>
		public virtual bool Contains(System.Drawing.Point point)
		{
			return this.Contains(point, false);
		}

		/// <summary>
		/// Returns true if the specified point is within the element's Rect or ClipRect property
		/// based on the specified flag value.
		/// </summary>
		/// <param name="point">Point to be checked</param>
		/// <param name="ignoreClipping">If true, will ignore the ClipRect and use the Rect.</param>
		/// <returns></returns>
		public virtual bool Contains(System.Drawing.Point point, bool ignoreClipping)
		{
			// With clipping honoured, parts of the element hidden outside an ancestor's rect do
			// not hit.
			if (ignoreClipping)
				return this.Rect.Contains(point);
			else
				return this.ClipRect.Contains(point);
		}

		/// <summary>
		/// Returns true if the specified point is located in an adjustable area of the control.
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		public virtual bool PointInAdjustableArea(System.Drawing.Point point) { return false; }

		/// <summary>
		/// Returns the adjustable element at the given point.
		/// </summary>
		/// <param name="point">The point to check.</param>
		/// <returns>Either this element, a child element (or descendant) of this element, or NULL
		/// if this element or all its children are not adjustable at the point.</returns>
		public MonoUIElement AdjustableElementFromPoint(System.Drawing.Point point)
		{
			return this.AdjustableElementFromPoint(point, MonoUIElementInputType.Unknown);
		}

		/// <summary>
		/// Returns the adjustable element at the given point.
		/// </summary>
		/// <param name="point">The point to check.</param>
		/// <returns>Either this element, a child element (or descendant) of this element, or NULL
		/// if this element or all its children are not adjustable at the point.</returns>
		public MonoUIElement AdjustableElementFromPoint(System.Drawing.Point point, MonoUIElementInputType inputType)
		{
			// An element refusing this input type hides its whole subtree from adjustment.
			if (!this.WantsInputNotification(inputType, point))
				return null;

			// Check ourself first.
			if (this.Adjustable)
				if (this.PointInAdjustableArea(point))
					return this;

			/// Ensure the adjustable element is close to the area of the element (or forward
			/// most child element. This could happen if an element allows it's children to
			/// stick outside of its bounds)...
			Rectangle adjustableArea = this.Rect;
			// The rect is widened by 3 pixels on the right and bottom only, so a grip lying just
			// past those edges still counts. Example: Rect (0,0,100,20) accepts X up to 102.
			adjustableArea.Width	+= 3;
			adjustableArea.Height	+= 3;
			if (!adjustableArea.Contains(point))
				return null;

			// Check the child elements.
			if (this.HasChildElements)
				for (int i = this.childElementsCollection.Count - 1; i >= 0; i--)
				{
					MonoUIElement childResult = this.childElementsCollection[i].AdjustableElementFromPoint(point, inputType);

					if (childResult != null)
						return childResult;
				}

			// Didn't find an adjustable element.
			return null;
		}

		/// <summary>
		/// Returns the element at the given point. This will go through all the children as well 
		/// as check both the Rect and ClipRect. 
		/// </summary>
		/// <param name="point">Point to check</param>
		/// <returns></returns>
		public MonoUIElement ElementFromPoint(System.Drawing.Point point)
		{
			return this.ElementFromPoint(point, false);
		}

		/// <summary>
		/// Returns the element at the given point. This will go through all the children as well 
		/// as check both the Rect and ClipRect. 
		/// </summary>
		/// <param name="point">Point to check</param>
		/// <returns></returns>
		public MonoUIElement ElementFromPoint(System.Drawing.Point point, bool ignoreClipping)
		{
			return this.ElementFromPoint(point, ignoreClipping, MonoUIElementInputType.Unknown);
		}

		/// <summary>
		/// Returns the element at the given point. This will go through all the children as well 
		/// as check both the Rect and ClipRect. 
		/// </summary>
		/// <param name="point">Point to check</param>
		/// <returns></returns>
		public MonoUIElement ElementFromPoint(System.Drawing.Point point, MonoUIElementInputType inputType)
		{
			return this.ElementFromPoint(point, false, inputType);
		}

		/// <summary>
		/// Returns the element at the given point. This will go through all the children as well 
		/// as check both the Rect and ClipRect. 
		/// </summary>
		/// <param name="point">Point to check</param>
		/// <returns></returns>
		public MonoUIElement ElementFromPoint(System.Drawing.Point point, bool ignoreClipping, MonoUIElementInputType inputType)
		{
			return this.ElementFromPoint(point, ignoreClipping, inputType, true, true);
		}

		/// <summary>
		/// Returns the element at the given point. This will go through all the children as well 
		/// as check both the Rect and ClipRect. 
		/// </summary>
		/// <param name="point">Point to check</param>
		/// <returns></returns>
		internal MonoUIElement ElementFromPoint(System.Drawing.Point point, bool ignoreClipping, MonoUIElementInputType inputType,
			bool honorInputType, bool excludeOverlappingSiblings)
		{
			// Descent into the children scans topmost first. Children are tested with clipping
			// ignored and without the sibling check, because the reverse scan already gives the
			// topmost child priority and the parent has already passed the clip test.
			if (!this.PointInElement(point, excludeOverlappingSiblings, ignoreClipping, honorInputType, inputType))
				return null;

			// Now see if it is contained in any of the children. Return the child.
			if (this.HasChildElements)
				for (int i = this.childElementsCollection.Count - 1; i >= 0; i--)
				{
					MonoUIElement childResult = this.childElementsCollection[i].ElementFromPoint(
						point, true, inputType, honorInputType, false);

					if (childResult != null)
						return childResult;
				}

			/// If the element doesn't contain the point, it will already have been
			/// eliminated by the PointInElement test. Must be this element... so
			/// return it.
			return this;
		}

		/// <summary>
		/// Returns whether or not the element wants to receive notification for the specified inputType
		/// at the specified point. You would override this for elements that should let input at the
		/// given point pass through to the elements underneath them.
		/// </summary>
		/// <param name="inputType"></param>
		/// <param name="point"></param>
		/// <returns></returns>
		protected virtual bool WantsInputNotification(MonoUIElementInputType inputType, System.Drawing.Point point) { return true; }

		/// <summary>
		/// Draws the element's borders.
		/// </summary>
		/// <param name="drawParams">The draw parameters.</param>
		protected virtual void DrawBorders(ref UIElementDrawParams drawParams)
		{
			drawParams.DrawBorders();
		}

		/// <summary>
		/// This method is responsible for drawing the foreground elements for the 
		/// element. 
		/// </summary>
		/// <param name="drawParams">The draw parameters.</param>
		protected virtual void DrawForeground(ref UIElementDrawParams drawParams) { }

		/// <summary>
		/// This method is responsible for drawing the foreground image for the 
		/// element. 
		/// </summary>
		/// <param name="drawParams">The draw parameters.</param>
		protected virtual void DrawImage(ref UIElementDrawParams drawParams) { }

		/// <summary>
		/// This method is responsible for drawing the focus rect. Elements can override this method
		/// and provide their own focus rectangle as well.
		/// </summary>
		/// <param name="drawParams">The draw parameters.</param>
		protected virtual void DrawFocus(ref UIElementDrawParams drawParams)
		{
			drawParams.DrawFocusRectangle();
		}

		/// <summary>
		/// Locates (and optionally removes) the element of the specified type from a list of 
		/// existing elements.
		/// </summary>
		/// <param name="existingElements">The list of existing elements to search</param>
		/// <param name="type">The type of the element</param>
		/// <param name="removeExtractedElement">If true, will clear the position in the array.</param>
		/// <returns></returns>
		protected static object ExtractExistingElement(ArrayList existingElements, System.Type type, bool removeExtractedElement)
		{
			return MonoUIElement.ExtractExistingElement(existingElements, type, removeExtractedElement, null);
		}

		/// <summary>
		/// Locates (and optionally removes) the element of the specified type from a list of 
		/// existing elements. If a context is supplied then only those elements with
		/// a matching context are candidates to be extracted.
		/// </summary>
		/// <param name="existingElements">The list of existing elements to search</param>
		/// <param name="type">The type of the element</param>
		/// <param name="removeExtractedElement">If true, will clear the position in the array.</param>
		/// <param name="context">Will pull the element only if the context is the same as the given context.</param>
		/// <returns></returns>
		protected static object ExtractExistingElement(ArrayList existingElements, System.Type type, bool removeExtractedElement, object context)
		{
			if (existingElements == null)
				return null;

			for (int i = 0; i < existingElements.Count; i++)
			{
				// Only an exact type match is accepted, not a derived type. Disposed objects are
				// never reused. The context filter applies only to MonoUIElement entries; other
				// objects match on type alone.
				object element = existingElements[i];

				if (element != null)
					if (!(element is DisposableObject) || !((DisposableObject)element).Disposed)
						if (element.GetType() == type)
							if (context == null || !(element is MonoUIElement) || ((MonoUIElement)element).HasContext(context))
							{
								// Remove the element from the list.
								if (removeExtractedElement)
									existingElements[i] = null;

								return element;
							}
			}

			return null;
		}

		/// <summary>
		/// Returns the desktop work area rectangle for the specified rectangle.
		/// </summary>
		/// <param name="rect"></param>
		/// <returns></returns>
		public static System.Drawing.Rectangle GetDeskTopWorkArea(System.Drawing.Rectangle rect)
		{
			return new System.Drawing.Rectangle();
		}

		/// <summary>
		/// Method for the scrolling of an UIElement on the horizontal axis.
		/// </summary>
		/// <param name="delta"></param>
		protected virtual void OnMousePanHorizontal(int delta) {}

		/// <summary>
		/// Method for the scrolling of an UIElement on the vertical axis.
		/// </summary>
		/// <param name="delta"></param>
		protected virtual void OnMousePanVertical(int delta) {}

		/// <summary>
		/// Internal implementaion of the method determining which cursor should be shown during
		/// mouse panning.
		/// </summary>
		/// <param name="supportsVerticalPanning"></param>
		/// <param name="supportsHorizontalPanning"></param>
		/// <returns></returns>
		private MonoCursor GetPanCursor(bool supportsVerticalPanning, bool supportsHorizontalPanning)
		{
			// With no panning axis the ordinary element cursor is used. Otherwise a "no move"
			// cursor is shown while every supported axis is inside the dead zone.
			if (supportsVerticalPanning == false && supportsHorizontalPanning == false)
				return this.Cursor;
			else if (supportsVerticalPanning == true && supportsHorizontalPanning == true &&
				MonoUIElement.GetHorizontalDelta() == 0 && MonoUIElement.GetVerticalDelta() == 0)
				return MonoCursors.NoMove2D;
			else if (supportsVerticalPanning == true && supportsHorizontalPanning == false &&
				MonoUIElement.GetVerticalDelta() == 0)
				return MonoCursors.NoMoveVert;
			else if (supportsHorizontalPanning == true && supportsVerticalPanning == false &&
				MonoUIElement.GetHorizontalDelta() == 0)
				return MonoCursors.NoMoveHoriz;

			int abx = System.Math.Abs(MonoUIElement.GetHorizontalDelta());
			int aby = System.Math.Abs(MonoUIElement.GetVerticalDelta());

			/// Base the cursor off if the element supports verical or horizontal panning.
			if (!supportsVerticalPanning)
				aby = 0;
			if (!supportsHorizontalPanning)
				abx = 0;

			/// If we are supporting vertical panning and the vertical delta is equal or greater
			/// than the horizontal delta, that indicates vertical panning should take place.
			if (aby >= abx)
			{
				if (MonoUIElement.GetVerticalDelta() < 0)
					return MonoCursors.PanNorth;
				else
					return MonoCursors.PanSouth;
			}
			else
			{
				if (MonoUIElement.GetHorizontalDelta() < 0)
					return MonoCursors.PanWest;
				else
					return MonoCursors.PanEast;
			}
		}

		/// <summary>
		/// Calculates the interval of the horizontal panning timer from the horizontal distance of the
		/// cursor to the panning origin.
		/// </summary>
		/// <returns></returns>
		private static int GetHorzTimerInterval()
		{	
			int maxDelay = 500;
			int minDelay = 5;

			// The delay shrinks exponentially with the cursor's share of the pan width, from 500
			// ms at the origin toward 5 ms at full width. maxDelay/minDelay is integer division,
			// so the log term is ln(100), about 4.605. Example: delta 500 on a width of 1000 gives
			// e^2.30, about 10, so the interval is 50 ms.
			double scalingFactor = System.Math.Abs((double)MonoUIElement.GetHorizontalDelta() / 
				(double)MonoUIElement.GetPanningScreenWidth()) * System.Math.Log(maxDelay/minDelay);
			int interval = (int)(maxDelay/System.Math.Pow(System.Math.E, scalingFactor));

			// Ensure the interval is not less than 1
			if (interval < 1)
				interval = 1;

			return interval;
		}

		/// <summary>
		/// Calculates the interval of the vertical panning timer from the vertical distance of the
		/// cursor to the panning origin.
		/// </summary>
		/// <returns></returns>
		private static int GetVertTimerInterval()
		{
			int maxDelay = 500;
			int minDelay = 5;

			// Same scaling as the horizontal interval, using the vertical delta and the pan
			// height.
			double scalingFactor = System.Math.Abs((double)MonoUIElement.GetVerticalDelta() / 
				(double)MonoUIElement.GetPanningScreenHeight()) * System.Math.Log(maxDelay/minDelay);
			int interval = (int)(maxDelay/System.Math.Pow(System.Math.E, scalingFactor));
			
			// Ensure the interval is not less than 1
			if (interval < 1)
				interval = 1;

			return interval;		
		}

		/// <summary>
		/// Calculates the horizontal delta that determines the distance and range used in determining the speed of panning.
		/// </summary>
		/// <returns></returns>
		private static int GetHorizontalDelta()
		{
			System.Drawing.Point curPos = MonoCursor.Position;
			if (curPos.X == MonoUIElement.mousePanningParams.origin.X)
				return 0;

			// A dead zone of under 4 pixels around the origin reports no movement, so a slightly
			// shaky hand does not pan. Example: origin X 100 with cursor at 102 gives 0, and
			// cursor at 90 gives -10.
			int delta = System.Math.Abs(MonoUIElement.mousePanningParams.origin.X - curPos.X);

			/// Ensure the distance is not too close
			if (delta < 4)
				return 0;

			/// If the position is less than the origin, the delta will be negative.
			if (curPos.X < MonoUIElement.mousePanningParams.origin.X)
				return delta * -1;

			return delta;
		}

		/// <summary>
		/// Calculates the vertical delta that determines the distance and range used in determining the speed of panning.
		/// </summary>
		/// <returns></returns>
		private static int GetVerticalDelta()
		{
			System.Drawing.Point curPos = MonoCursor.Position;
			if (curPos.Y == MonoUIElement.mousePanningParams.origin.Y)
				return 0;

			// Same 4-pixel dead zone and sign rule as the horizontal delta. Negative means above
			// the origin.
			int delta = System.Math.Abs(MonoUIElement.mousePanningParams.origin.Y - curPos.Y);
			
			/// Ensure the distance is not too close
			if (delta < 4)
				return 0;

			/// If the position is less than the origin, the delta will be negative.
			if (curPos.Y < MonoUIElement.mousePanningParams.origin.Y)
				return delta * -1;
			
			return delta;
		}
		
		/// <summary>
		/// Calculates the current width of the screen that panning can take place.
		/// </summary>
		/// <returns></returns>
		private static int GetPanningScreenWidth()
		{
			return 0;
		}

		/// <summary>
		/// Calculates the current height of the screen that panning can take place.
		/// </summary>
		/// <returns></returns>
		private static int GetPanningScreenHeight()
		{
			return 0;
		}

		/// <summary>
		/// When the user is done panning, this method is called to stop it.
		/// </summary>
		internal static void StopPanning()
		{
		}

		/// <summary>
		/// When the user is panning, this method is called to indicate that an incremental bit of panning
		/// has occured.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void OnVertTimerTick(object sender, System.EventArgs args)
		{
			if (MonoUIElement.mousePanningParams.vertTimer == null)
				MonoUIElement.mousePanningParams.vertTimer = new System.Timers.Timer();
			
			int vertDelta = MonoUIElement.GetVerticalDelta();
			bool supportsHorizontalPanning = this.SupportsHorizontalMousePanning;

			/// Set the approiate cursor for panning.
			MonoCursor.Current = this.GetPanCursor(true, supportsHorizontalPanning);

			/// Check if vertical panning exceeds horizontal panning.
			if (supportsHorizontalPanning == true && 
				System.Math.Abs(MonoUIElement.GetHorizontalDelta()) > System.Math.Abs(MonoUIElement.GetVerticalDelta()))
			{
				/// Since horizontal panning is more important, just do that.
				MonoUIElement.mousePanningParams.vertTimer.Stop();
				
				/// Ensure the horizontal timer is not null
				if (MonoUIElement.mousePanningParams.horzTimer == null)
					MonoUIElement.mousePanningParams.horzTimer = new System.Timers.Timer();
				
				/// Calculate the frequency at which panning should occur.
				MonoUIElement.mousePanningParams.horzTimer.Interval	= (double)MonoUIElement.GetHorzTimerInterval();
				
				/// Start the panning.
				MonoUIElement.mousePanningParams.horzTimer.Start();
			}
			else
			{
				/// Ensure the vertical timer is not null.
				if (MonoUIElement.mousePanningParams.vertTimer == null)
					return;

				/// Calculate the frequency at which panning should occur.
				MonoUIElement.mousePanningParams.vertTimer.Interval = (double)MonoUIElement.GetVertTimerInterval();

				// No pan step is issued while inside the dead zone. The timer keeps ticking so
				// panning resumes when the cursor moves out.
				if (MonoUIElement.GetVerticalDelta() != 0)
					this.OnMousePanVertical(MonoUIElement.GetVerticalDelta());
			}
		}

		/// <summary>
		/// When the user is panning, this method is called to indicate that an incremental bit of panning
		/// has occured.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void OnHorzTimerTick(object sender, System.EventArgs args)
		{
			if (MonoUIElement.mousePanningParams.horzTimer == null)
				return;
			
			bool supportsVerticalPanning = this.SupportsVerticalMousePanning;

			/// Set the approiate cursor for panning.
			MonoCursor.Current = this.GetPanCursor(supportsVerticalPanning, true);

			/// Check if horizontal panning exceeds vertical panning.
			if (supportsVerticalPanning == true && 
				System.Math.Abs(MonoUIElement.GetVerticalDelta()) > System.Math.Abs(MonoUIElement.GetHorizontalDelta()))
			{
				/// Since vertical panning is more important, just do that.
				MonoUIElement.mousePanningParams.horzTimer.Stop();

				/// Ensure the vertical timer is not null
				if (MonoUIElement.mousePanningParams.vertTimer == null)
					return;

				/// Calculate the frequency at which panning should occur.
				MonoUIElement.mousePanningParams.vertTimer.Interval = (double)MonoUIElement.GetVertTimerInterval();
				
				/// Start the vertical timer.
				MonoUIElement.mousePanningParams.vertTimer.Start();
			}
			else
			{
				/// Ensure the horizontal timer is not null.
				if (MonoUIElement.mousePanningParams.horzTimer == null)
					return;

				/// Calculate the frequency at which panning should occur.
				MonoUIElement.mousePanningParams.horzTimer.Interval = (double)MonoUIElement.GetHorzTimerInterval();

				// As with the vertical tick, no step is issued inside the dead zone.
				if (MonoUIElement.GetHorizontalDelta() != 0)
					this.OnMousePanHorizontal(MonoUIElement.GetHorizontalDelta());
			}
		}

		/// <summary>
		/// Called to draw the element using a theme if the element supports using a theme.
		/// </summary>
		/// <param name="drawParams">Metrics for the element.</param>
		/// <returns>True if the element was drawn. False if the element does not support using a theme.</returns>
		protected virtual bool DrawTheme(ref UIElementDrawParams drawParams)
		{
			return false;
		}

		/// <summary>
		/// Provides a scheme of drawing the child elements for the element and is called in the Draw method. 
		/// </summary>
		/// <param name="drawParams">The draw parameters.</param>
		protected virtual void DrawChildElements(ref UIElementDrawParams drawParams)
		{
			// draw each element
			for( int i=0; i< this.childElementsCollection.Count; i++ )
			{
				this.childElementsCollection[i].DrawElement(ref drawParams);
			}
		}

		/// <summary>
		/// Intersects the passed in invalid rect with the element's rect.
		/// </summary>
		/// <param name="invalidRect"></param>
		/// <returns></returns>
		protected virtual Rectangle IntersectInvalidRect(Rectangle invalidRect)
		{
			// An empty result means the element lies outside the invalid area.
			return Rectangle.Intersect( invalidRect, this.Rect );
		}

		/// <summary>
		/// Helper method for comparing the type of the specified context element to the type given.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="typeToCheck"></param>
		/// <returns></returns>
		public static bool IsContextOfType(object context, System.Type typeToCheck)
		{
			// A null context or a null type never matches.
			if (context == null || typeToCheck == null)
				return false;

			// Derived types match through IsAssignableFrom. The exact-type test only short-cuts
			// the common case.
			System.Type type = context.GetType();

			// Check the type directly.
			if (type == typeToCheck)
				return true;
				
			// Check whether the type derives from the given type.
			if (typeToCheck.IsAssignableFrom(type))
				return true;
			
			return false;
		}

		/// <summary>
		/// Helper method for checking if the specified object is of a type that is found in the type array.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="typeList">If null, this method will return true.</param>
		/// <returns></returns>
		private static bool IsObjectInTypeList(object obj, System.Type[] typeList)
		{
			// No Type List, returns true.
			if (typeList == null)
				return true;

			// Iterate through every type looking for a match.
			foreach( System.Type type in typeList )
			{
				// A derived type matches a listed base type.
				if (type.IsAssignableFrom(obj.GetType()))
					return true;
			}

			// No match found, return false.
			return false;
		}

		/// <summary>
		/// Returns true if this element is the specified element or one of its descendants.
		/// </summary>
		/// <param name="element"></param>
		/// <returns></returns>
		public bool IsDescendantOf(MonoUIElement element)
		{
			MonoUIElement parent;

			// Locate the owner element and return if found.
			for (parent = this; parent != null && parent != element; parent = parent.Parent);
			
			return ( null != parent );
		}
		#endregion  Public Methods

		#region Role Support

		/// <summary>
		/// Gets the component role associated with the UI element.
		/// </summary>
		/// <returns></returns>
		protected internal Allabex.Core.MonoControls.AppStyling.MonoComponentRole GetComponentRole()
		{
			Allabex.Core.MonoControls.AppStyling.MonoComponentRole componentRole = null;
			return componentRole;
		}

		/// <summary>
		/// Gets the specified role for the element.
		/// </summary>
		/// <param name="roleName"></param>
		/// <returns></returns>
		protected MonoUIRole GetUIRole(string roleName)
		{
			Allabex.Core.MonoControls.AppStyling.MonoComponentRole role = this.GetComponentRole();
			// With no component role, no UI role can be resolved.
			if (role == null)
				return null;

			return role.GetRole(roleName);
		}
		#endregion //Role Support

		#region debugging
		/// <summary>
		/// Walks the element tree below this element for debugging.
		/// </summary>
		[Conditional("DEBUG")]
		internal void DumpElementTree()
		{
			MonoUIElement.DumpElementTree(this);
		}

		private static void DumpElementTree(MonoUIElement parentElement)
		{
			// Elements without children are skipped without touching ChildElements, so no empty
			// collection is created during the dump.
			if (!parentElement.HasChildElements)
				return;

			foreach (MonoUIElement childElement in parentElement.ChildElements)
				MonoUIElement.DumpElementTree(childElement);
		}
		#endregion // End of Debug stuff

		/// <summary>
		/// Retrieves the hittest code for the specified point.
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual int GetNonClientHitTestCode(Point point)
		{
			// pass the request up if we have a parent
			if (null != this.parentElement)
				return this.parentElement.GetNonClientHitTestCode(point);

			// return HTCLIENT by default
			// HTCLIENT - The area in the client area of a window. 
			return NativeWindowMessages.HTCLIENT;
		}		
        
		#region Element Navigation

		/// <summary>
		/// Determines the next element in the specified direction from the starting element.
		/// </summary>
		/// <param name="direction"></param>
		/// <param name="startingElement"></param>
		/// <returns></returns>
		public static MonoUIElement FindElementInDirection( 
			MonoFindDirection		direction, 
			MonoUIElement			startingElement)
		{
			// A default evaluator is built around the starting element.
			return MonoUIElement.FindElementInDirection(direction, new MonoFindElementEvaluator(startingElement));
		}

		/// <summary>
		/// Finds the next item in the specified direction based on the criteria
		/// specified in the evaluator.
		/// </summary>
		/// <param name="direction"></param>
		/// <param name="evaluator"></param>
		/// <returns></returns>
		public static MonoUIElement FindElementInDirection( 
			MonoFindDirection		direction, 
			MonoFindElementEvaluator	evaluator)
		{
			// The evaluator is required because it supplies the starting element and every search
			// rule.
			if (evaluator == null)
				throw new ArgumentNullException("evaluator");

			MonoUIElement found = MonoUIElement.FindClosestElementInDirection(direction, evaluator);

			if (found != null || !evaluator.WrapAround)
				return found;

			// With nothing found and wrap-around on, the search jumps to the far end of the
			// opposite direction. Example: moving Right past the last element returns the leftmost
			// candidate.
			return MonoUIElement.FindFarthestElementInDirection(MonoUIElement.GetOppositeDirection(direction), evaluator);
		}

		/// <summary>
		/// A non-null childToExclude means this element is an ancestor being searched from below.
		/// It can then never be returned itself, only its other children can.
		/// </summary>
		private MonoUIElement FindClosestChildElementInDirection(MonoFindDirection direction, MonoFindElementEvaluator evaluator, MonoUIElement childToExclude)
		{
			if (childToExclude == null && this.CanFindInDirection(direction, evaluator) == true && evaluator.IsFindCandidate(this))
				return this;

			// Pruning: a subtree whose own rect is not at least partly in the direction, or does
			// not overlap the source's band, cannot contain a match and is skipped.
			if (this.CanContainFindableElementInDirection(direction, evaluator.StartingElement.Rect) == false || evaluator.SearchDescendants(this) == false)
				return null;

			MonoUIElement found = null;

			foreach (MonoUIElement child in this.ChildElements)
			{
				if (object.ReferenceEquals(child, childToExclude) == false)
				{
					MonoUIElement candidate	= child.FindClosestChildElementInDirection(direction, evaluator, null); 
					found = evaluator.StartingElement.GetCloserElementInDirection(direction, found, candidate);
				}
			}

			return found;
		}

		/// <summary>
		/// Walks outward from the starting element one ancestor at a time. Each ancestor searches
		/// its other children and skips the branch just came from, so subtrees are not searched
		/// twice.
		/// </summary>
		private static MonoUIElement FindClosestElementInDirection(MonoFindDirection direction, MonoFindElementEvaluator evaluator)
		{
			MonoUIElement currentParent = evaluator.StartingElement;
			MonoUIElement element = currentParent.parentElement;
			MonoUIElement found = null;

			while (element != null && evaluator.SearchParent(currentParent))
			{
				MonoUIElement candidate = element.FindClosestChildElementInDirection(direction, evaluator, currentParent);

				// if we've found an item and are not supposed to search the ancestors of the when we find one,
				// then just return it
				if (candidate != null && evaluator.SearchAncestorsWhenElementFound == false)
					return candidate;

				found = evaluator.StartingElement.GetCloserElementInDirection(direction, found, candidate);

				currentParent = element;
				element = element.parentElement;
			}

			return found;
		}

		/// <summary>
		/// Farthest search goes depth-first: a qualifying descendant is preferred over this element
		/// itself, and this element is offered only when no child produced a result. The sibling
		/// that was already searched through (childToExclude) is skipped, and its presence also
		/// stops this element from returning itself.
		/// </summary>
		private MonoUIElement FindFarthestChildElementInDirection(MonoFindDirection direction, MonoFindElementEvaluator evaluator, MonoUIElement childToExclude)
		{
			if (this.CanContainFindableElementInDirection(direction, evaluator.StartingElement.Rect) == true && evaluator.SearchDescendants(this))
			{
				MonoUIElement found = null;

				foreach (MonoUIElement child in this.ChildElements)
				{
					if (object.ReferenceEquals(child, childToExclude) == false)
					{
						MonoUIElement candidate	= child.FindFarthestChildElementInDirection(direction, evaluator, null); 
						found = evaluator.StartingElement.GetFartherElementInDirection(direction, found, candidate);
					}
				}

				if (found != null)
					return found;
			}

			// examine this element 
			if (childToExclude == null && this.CanFindInDirection(direction, evaluator) == true && evaluator.IsFindCandidate(this))
				return this;

			return null;
		}

		private static MonoUIElement FindFarthestElementInDirection(MonoFindDirection direction, MonoFindElementEvaluator evaluator)
		{
			MonoUIElement currentParent = evaluator.StartingElement;
			MonoUIElement element = currentParent.parentElement;
			MonoUIElement found = null;

			while (element != null && evaluator.SearchParent(currentParent))
			{
				MonoUIElement candidate = element.FindFarthestChildElementInDirection(direction, evaluator, currentParent);
				found = evaluator.StartingElement.GetFartherElementInDirection(direction, found, candidate);

				currentParent = element;
				element = element.parentElement;
			}

			return found;
		}

		private int CalculateDirectionalDistance(MonoFindDirection direction, MonoUIElement destinationElement)
		{

			int distance;

			switch(direction)
			{
				case MonoFindDirection.Above:
					// Gap between facing edges. Example for Above: source Top 100 and destination
					// Bottom 80 give a distance of 20.
					distance = this.Rect.Top - destinationElement.Rect.Bottom;
					break;
				case MonoFindDirection.Below:
					distance = destinationElement.Rect.Top - this.Rect.Bottom;
					break;
				case MonoFindDirection.Left:
					distance = this.Rect.Left - destinationElement.Rect.Right;
					break;
				case MonoFindDirection.Right:
					distance = destinationElement.Rect.Left - this.Rect.Right;
					break;
				default:
					// An unknown direction yields int.MaxValue, which always loses a
					// closer-element comparison.
					return int.MaxValue;
			}


			// Overlapping or touching rects give a negative or zero gap, which is clamped to 0 so
			// they rank as nearest.
			if ( distance < 0 )
				return 0;

			return distance;
		}

		private int CalculateDirectionalDistanceFromCenterLine(MonoFindDirection direction, MonoUIElement destinationElement)
		{
			Rectangle destinationRect	= destinationElement.Rect;
			Rectangle sourceRect		= this.Rect;

			switch (direction)
			{
				case MonoFindDirection.Above:
				case MonoFindDirection.Below:
					// Integer midpoint of the source. Example: source Left 0 and Right 40 give
					// center 20. A destination spanning 30..60 is then min(10, 40) = 10 off the
					// line.
					int sourceCenterX = (sourceRect.Left + sourceRect.Right) / 2;

					// A destination that straddles the center line counts as perfectly aligned
					// (0).
					if (destinationRect.Left <= sourceCenterX && sourceCenterX <= destinationRect.Right)
						return 0;

					return Math.Min(Math.Abs(sourceCenterX - destinationRect.Left), Math.Abs(sourceCenterX - destinationRect.Right));


				case MonoFindDirection.Left:
				case MonoFindDirection.Right:
					int sourceCenterY = (sourceRect.Top + sourceRect.Bottom) / 2;

					if (destinationRect.Top <= sourceCenterY && sourceCenterY <= destinationRect.Bottom)
						return 0;

					return Math.Min(Math.Abs(sourceCenterY - destinationRect.Top), Math.Abs(sourceCenterY - destinationRect.Bottom));
			}

			return int.MaxValue;

		}

		private bool CanContainFindableElementInDirection(MonoFindDirection direction, Rectangle findSourceRect)
		{
			if (this.IsPartiallyInDirection(direction, findSourceRect) == false)
				return false;

			return this.HasOverlapInDirection(direction, findSourceRect);
		}

		/// <summary>
		/// When overlapped elements are excluded, the candidate must lie entirely past the source
		/// edge. Otherwise it only has to extend past it. Either way it must share the
		/// perpendicular band with the source.
		/// </summary>
		private bool CanFindInDirection(MonoFindDirection direction, MonoFindElementEvaluator evaluator)
		{
			Rectangle findSourceRect = evaluator.StartingElement.Rect;

			// we need to either completely overlap or don't overlap at all the element we're searching from
			if (evaluator.ExcludeOverlappedElements == true)
			{
				if (this.IsFullyInDirection(direction, findSourceRect) == false)	
					return false;
			}
			else
			{
				if (this.IsPartiallyInDirection(direction, findSourceRect) == false)
					return false;
			}

			return this.HasOverlapInDirection(direction, findSourceRect);
		}

		/// <summary>
		/// Either candidate may be null, so the result can be built up across a loop starting from
		/// null. Distances are measured from this element, which is always the evaluator's starting
		/// element.
		/// </summary>
		private MonoUIElement GetCloserElementInDirection(MonoFindDirection direction, MonoUIElement candidate1, MonoUIElement candidate2)
		{
			if (candidate1 == null)
				return candidate2;

			if (candidate2 == null)
				return candidate1;

			int distanceCandidate1 = this.CalculateDirectionalDistance(direction, candidate1);
			int distanceCandidate2 = this.CalculateDirectionalDistance(direction, candidate2);

			// Nearest distance wins. On equal distance the candidate nearer the source's center
			// line wins, and candidate1 keeps the tie. Example: both at distance 0, center-line
			// offsets 10 and 10, so candidate1 is returned.
			if ((distanceCandidate1 < distanceCandidate2) || 
				(distanceCandidate2 >= distanceCandidate1) && this.CalculateDirectionalDistanceFromCenterLine(direction, candidate1) <= this.CalculateDirectionalDistanceFromCenterLine(direction, candidate2))
				return candidate1;

			return candidate2;
		}

		private MonoUIElement GetFartherElementInDirection(MonoFindDirection direction, MonoUIElement candidate1, MonoUIElement candidate2)
		{
			if (candidate1 == null)
				return candidate2;

			if (candidate2 == null)
				return candidate1;

			int distanceCandidate1 = this.CalculateDirectionalDistance(direction, candidate1);
			int distanceCandidate2 = this.CalculateDirectionalDistance(direction, candidate2);

			// This is the mirror of the closer test. When candidate1 is strictly nearer,
			// candidate2 wins. On equal distance, candidate2 wins if candidate1 sits further off
			// the source's center line. Otherwise candidate1 is kept.
			if ((distanceCandidate1 < distanceCandidate2) || 
				(distanceCandidate2 >= distanceCandidate1) && this.CalculateDirectionalDistanceFromCenterLine(direction, candidate1) > this.CalculateDirectionalDistanceFromCenterLine(direction, candidate2))
				return candidate2;

			return candidate1;
		}

		private static MonoFindDirection GetOppositeDirection(MonoFindDirection direction)
		{
			switch (direction)
			{
				case MonoFindDirection.Above:
					return MonoFindDirection.Below;

				case MonoFindDirection.Below:
					return MonoFindDirection.Above;

				case MonoFindDirection.Left:
					return MonoFindDirection.Right;

				case MonoFindDirection.Right:
					return MonoFindDirection.Left;
			}

			// Unknown directions fall back to Below.
			return MonoFindDirection.Below;
		}

		private bool HasOverlapInDirection(MonoFindDirection direction, Rectangle findSourceRect)
		{
			Rectangle rect = this.Rect;

			switch (direction)
			{
				case MonoFindDirection.Above:
				case MonoFindDirection.Below:
					// if we are overlapping horizontally
					if ((rect.Left	  <= findSourceRect.Left  && findSourceRect.Right <= rect.Right) || 
						(findSourceRect.Left  <= rect.Left    && rect.Left		  <= findSourceRect.Right) ||
						(findSourceRect.Left  <= rect.Right   && rect.Right		  <= findSourceRect.Right))
						return true;
					break;

				case MonoFindDirection.Left:
				case MonoFindDirection.Right:
					// if we're overlapping vertically
					if ((rect.Top	  <= findSourceRect.Top && findSourceRect.Bottom <= rect.Bottom) ||
						 findSourceRect.Top <= rect.Top		&& rect.Top		    <= findSourceRect.Bottom ||
						 findSourceRect.Top <= rect.Bottom  && rect.Bottom		<= findSourceRect.Bottom)
						return true;
					break;
			}

			return false;
		}


		private bool IsFullyInDirection(MonoFindDirection direction, Rectangle findSourceRect)
		{
			switch (direction)
			{
				case MonoFindDirection.Above:
					// Edges may touch: a Bottom equal to the source Top still counts as fully
					// above.
					return this.Rect.Bottom <= findSourceRect.Top;

				case MonoFindDirection.Below:
					return this.Rect.Top >= findSourceRect.Bottom;

				case MonoFindDirection.Left:
					return this.Rect.Right <= findSourceRect.Left;

				case MonoFindDirection.Right:
					return this.Rect.Left >= findSourceRect.Right; 
			}

			return false;
		}

		private bool IsPartiallyInDirection(MonoFindDirection direction, Rectangle findSourceRect)
		{
			switch (direction)
			{
				case MonoFindDirection.Above:
					// Only the leading edge has to pass the source edge, so a rect that also
					// covers the source still qualifies.
					return this.Rect.Top < findSourceRect.Top;

				case MonoFindDirection.Below:
					return this.Rect.Bottom > findSourceRect.Bottom;

				case MonoFindDirection.Left:
					return this.Rect.Left < findSourceRect.Left;

				case MonoFindDirection.Right:
					return this.Rect.Right > findSourceRect.Right; 
			}

			return false;
		}

		#endregion // Element Navigation

        /// <summary>
        /// One static set of panning state is shared by every element, so at most one element pans
        /// at a time; panningElement records which one. The timers are System.Timers.Timer, whose
        /// Elapsed events are raised on a thread-pool thread rather than the UI thread.
        /// </summary>
        private struct MousePanningParams
        {
            public System.Timers.Timer horzTimer;
			public System.Timers.Timer vertTimer;
            public System.Drawing.Point origin;
            public MonoCursor oldCursor;
			public MonoUIElement panningElement;
        }
    }
}
