using Allabex.Core.MonoControls;
using Xunit;

namespace Allabex.MonoControls.Tests
{
	public class MonoAppearanceHolderTests
	{
		// A holder given an appearance of its collection reads back that shared appearance.
		[Fact]
		public void Holder_ReadsBackTheCollectionsAppearance()
		{
			var appearances = new MonoAppearancesCollection(null);
			MonoAppearance shared = appearances.Add();
			var holder = new MonoAppearanceHolder { Collection = appearances };

			holder.Appearance = shared;

			Assert.Same(shared, holder.Appearance);
		}
	}
}
