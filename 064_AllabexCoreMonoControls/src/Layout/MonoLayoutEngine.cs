namespace Allabex.Core.MonoControls.Layout
{
	/// <summary>
	/// Places the children of a container.
	/// </summary>
	public abstract class MonoLayoutEngine
	{
		/// <summary>
		/// Called when a child joins the layout or one of its layout properties changed.
		/// </summary>
		public virtual void InitLayout(object child, MonoBoundsSpecified specified)
		{
		}

		/// <summary>
		/// Lays out the children of the container; returns true when the parent of the container
		/// must lay out again (the container's preferred size changed).
		/// </summary>
		public virtual bool Layout(object container, MonoLayoutEventArgs layoutEventArgs)
		{
			return false;
		}

		internal IMonoArrangedElement CastToArrangedElement(object obj)
		{
			return (IMonoArrangedElement)obj;
		}
	}
}
