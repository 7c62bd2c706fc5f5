/*
 * Hands out the standard pointers as MonoCursor objects, creating at most one per GDK cursor type
 * and reusing it afterwards, so names that map to the same type return the very same instance.
 */
using System.Collections.Generic;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// The standard mouse pointers, each mapped to the nearest GDK cursor.
	/// </summary>
	public static class MonoCursors
	{
		/// <summary>
		/// Filled lazily by Get; the key is the GDK type, not the property name.
		/// </summary>
		private static readonly Dictionary<Gdk.CursorType, MonoCursor> cursors = new Dictionary<Gdk.CursorType, MonoCursor>();
		/// <summary>
		/// A null literal can only bind to the Gdk.Cursor constructor, so this cursor has no type
		/// and a null GDK cursor, which leaves the parent window's pointer.
		/// </summary>
		private static readonly MonoCursor defaultCursor = new MonoCursor(null);

		private static MonoCursor Get(Gdk.CursorType type)
		{
			MonoCursor cursor;
			if (!cursors.TryGetValue(type, out cursor))
			{
				cursor = new MonoCursor(type);
				cursors[type] = cursor;
			}

			return cursor;
		}

		/// <summary>
		/// The pointer of the parent window.
		/// </summary>
		public static MonoCursor Default { get { return defaultCursor; } }
		public static MonoCursor AppStarting { get { return Get(Gdk.CursorType.Watch); } }
		/// <summary>
		/// Shares the AppStarting instance, as both map to Watch.
		/// </summary>
		public static MonoCursor WaitMonoCursor { get { return Get(Gdk.CursorType.Watch); } }
		public static MonoCursor Hand { get { return Get(Gdk.CursorType.Hand2); } }
		public static MonoCursor NoMove2D { get { return Get(Gdk.CursorType.Fleur); } }
		public static MonoCursor NoMoveHoriz { get { return Get(Gdk.CursorType.SbHDoubleArrow); } }
		public static MonoCursor NoMoveVert { get { return Get(Gdk.CursorType.SbVDoubleArrow); } }
		public static MonoCursor PanEast { get { return Get(Gdk.CursorType.RightSide); } }
		public static MonoCursor PanNorth { get { return Get(Gdk.CursorType.TopSide); } }
		public static MonoCursor PanSouth { get { return Get(Gdk.CursorType.BottomSide); } }
		public static MonoCursor PanWest { get { return Get(Gdk.CursorType.LeftSide); } }
		public static MonoCursor SizeNESW { get { return Get(Gdk.CursorType.BottomLeftCorner); } }
		public static MonoCursor SizeNS { get { return Get(Gdk.CursorType.SbVDoubleArrow); } }
		public static MonoCursor SizeNWSE { get { return Get(Gdk.CursorType.BottomRightCorner); } }
		/// <summary>
		/// Same instance as NoMoveHoriz.
		/// </summary>
		public static MonoCursor SizeWE { get { return Get(Gdk.CursorType.SbHDoubleArrow); } }
	}
}
