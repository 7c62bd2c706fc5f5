using Allabex.Budget.DomainObjects;
using Allabex.Budget.MonoViews;
using Allabex.Core.MonoControls;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // 062's menu of account state fields: an item with a hot key gets it after its name, padded by the
    // item's spaces, in a monospace font; an item without one keeps its name.
    public class BudgetAccStateMenuTests
    {
        [Fact]
        public void HotKeyIsPaddedAfterTheName()
        {
            Application.Init();
            var model = new AccStateLeaf();
            model.Items.Add(new AccStateLeaf { Id = 1, Name = "Дебет", HotKeyText = "F2", NumSpaces = 2 });
            model.Items.Add(new AccStateLeaf { Id = 2, Name = "Кредит" });
            var menu = new ContextMenuViewAccState();

            menu.Build(model, null);

            Assert.Equal("Дебет   F2", menu.ContextMenuComponent.Items[0].Text);
            Assert.Equal("Кредит", menu.ContextMenuComponent.Items[1].Text);
        }
    }
}
