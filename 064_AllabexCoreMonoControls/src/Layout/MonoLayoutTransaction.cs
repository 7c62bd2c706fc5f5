using System;

namespace Allabex.Core.MonoControls.Layout
{
	/// <summary>
	/// Groups property changes that affect layout: the element is laid out once when the
	/// transaction is disposed (unless resumeLayout is false).
	/// </summary>
	internal sealed class MonoLayoutTransaction : IDisposable
	{
		private readonly IMonoArrangedElement controlToLayout;
		private readonly IMonoArrangedElement controlCausingLayout;
		private readonly string property;
		private readonly bool resumeLayout;

		public MonoLayoutTransaction(IMonoArrangedElement controlToLayout, IMonoArrangedElement controlCausingLayout, string property)
			: this(controlToLayout, controlCausingLayout, property, true)
		{
		}

		public MonoLayoutTransaction(IMonoArrangedElement controlToLayout, IMonoArrangedElement controlCausingLayout, string property, bool resumeLayout)
		{
			this.controlToLayout = controlToLayout;
			this.controlCausingLayout = controlCausingLayout;
			this.property = property;
			this.resumeLayout = resumeLayout;
		}

		public void Dispose()
		{
			if (this.resumeLayout && this.controlToLayout != null)
				this.controlToLayout.PerformLayout(this.controlCausingLayout, this.property);
		}

		/// <summary>
		/// Lays out the element at once, when there is one.
		/// </summary>
		public static void DoLayout(IMonoArrangedElement elementToLayout, IMonoArrangedElement elementCausingLayout, string property)
		{
			if (elementToLayout != null)
				elementToLayout.PerformLayout(elementCausingLayout, property);
		}
	}
}
