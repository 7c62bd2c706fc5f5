using System;
using System.ComponentModel;

namespace Allabex.Core.MonoControls.Layout
{
	/// <summary>
	/// Data of the Layout event: the component whose change caused the layout and the name of
	/// the changed property.
	/// </summary>
	public sealed class MonoLayoutEventArgs : EventArgs
	{
		private readonly IComponent affectedComponent;
		private readonly string affectedProperty;

		public MonoLayoutEventArgs(IComponent affectedComponent, string affectedProperty)
		{
			this.affectedComponent = affectedComponent;
			this.affectedProperty = affectedProperty;
		}

		public MonoLayoutEventArgs(MonoControl affectedControl, string affectedProperty)
			: this((IComponent)affectedControl, affectedProperty)
		{
		}

		public IComponent AffectedComponent
		{
			get { return this.affectedComponent; }
		}

		public MonoControl AffectedControl
		{
			get { return this.affectedComponent as MonoControl; }
		}

		public string AffectedProperty
		{
			get { return this.affectedProperty; }
		}
	}
}
