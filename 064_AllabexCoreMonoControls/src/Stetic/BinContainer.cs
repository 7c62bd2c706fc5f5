namespace Stetic
{
	/// <summary>
	/// Makes a plain Gtk.Bin behave as a container of its one child: the bin asks for the size
	/// its child asks for and gives the child all of its allocation.
	/// </summary>
	internal class BinContainer
	{
		private Gtk.Widget child;

		public static BinContainer Attach(Gtk.Bin bin)
		{
			BinContainer container = new BinContainer();
			container.child = bin.Child;
			bin.SizeRequested += container.OnSizeRequested;
			bin.SizeAllocated += container.OnSizeAllocated;
			bin.Added += container.OnAdded;
			bin.Removed += container.OnRemoved;
			return container;
		}

		private void OnSizeRequested(object sender, Gtk.SizeRequestedArgs args)
		{
			if (this.child != null && this.child.Visible)
				args.Requisition = this.child.SizeRequest();
		}

		private void OnSizeAllocated(object sender, Gtk.SizeAllocatedArgs args)
		{
			if (this.child != null)
				this.child.SizeAllocate(args.Allocation);
		}

		private void OnAdded(object sender, Gtk.AddedArgs args)
		{
			this.child = args.Widget;
		}

		private void OnRemoved(object sender, Gtk.RemovedArgs args)
		{
			if (this.child == args.Widget)
				this.child = null;
		}
	}
}
