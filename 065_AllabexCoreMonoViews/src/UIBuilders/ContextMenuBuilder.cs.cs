using Allabex.Core.DomainControllers.Abstract.UIBuilders;
using Allabex.Core.DomainControllers.Model.Builders;
using Allabex.Core.DomainObjects.General;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Identifiers;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.DomainObjects;

using Allabex.Core.MonoControls;

namespace Allabex.Core.MonoViews.UIBuilders
{
  /// <summary>
  /// Context menu builder for leaf types of T; it has no members.
  /// </summary>
  public class ContextMenuBuilder<T> where T : class, ILeafBase<T>
  {
  }
}
