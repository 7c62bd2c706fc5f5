/*
 * Lists calculation rule groups. It opens CalculateRulePresenter to edit or create a rule in a
 * group, or exports selected groups as a script. EDIT opens the editor for the link in the event
 * data. NEW uses a link from SvodConstants.GetFakeLink and, when one DataRow is passed, also sets
 * that row as the source to copy. EXPORT asks the model for a script of the given group links and
 * hands it to the view to save. Other events are dropped and do not reach the base handler.
 */
namespace Allabex.Svod.DomainPresenters.Presenters
{
    using System.Data;
    using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
    using Allabex.Core.Identifiers;
    using Allabex.Core.Multithreading;
    using Allabex.Core.Views.Events;
    using Allabex.Svod.DomainControllers.Abstract.Presenters;
    using Allabex.Svod.DomainModels;
    using Allabex.Svod.DomainObjects.ModelIdentifiers;
    using Allabex.Svod.DomainObjects.SaveResults;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
    using Allabex.Svod.Utils;
    using Allabex.Svod.Utils.Constants;
    using Allabex.Svod.Views.UI;
    using Allabex.Svod.Views.UI.Abstract;
    using Allabex.Svod.Views.Win;

    public class CalculateRuleGroupPresenter : BaseSvodSimplePresenter<ICalculateRuleGroupView, CalculateRuleGroupModel>
    {
        /// <summary>
        /// The copy source's link is read from the row's first column, which must hold an int or
        /// the cast throws.
        /// </summary>
        private void OpenGroupEditor(int linkRow, DataRow row)
        {
            var editIdentifier = new CalculateRuleIdentifier { LinkCalcGroup = linkRow };
            if (row != null)
            {
                editIdentifier.CopyLink = (int)row[0];
            }

            var calcGroupEditPresenter = this.ResolveSimplePresenter<CalculateRulePresenter>(editIdentifier);
            calcGroupEditPresenter.BeginOpen();
        }

        protected override void DefaultViewUICallHandler(object sender, ViewEventArgs2 e)
        {
            switch (e.Event)
            {
                case EventNames.EDIT:
                {
                    OpenGroupEditor((int)((ViewEventArgs<object[]>)e).Data[0], null);
                    break;
                }

                case EventNames.NEW:
                {
                    if (((ViewEventArgs<object[]>)e).Data.Length == 1)
                    {
                        // On NEW the single data element must be a DataRow. Any other data length
                        // opens the editor with no copy source.
                        OpenGroupEditor(SvodConstants.GetFakeLink(), (DataRow)((ViewEventArgs<object[]>)e).Data[0]);
                    }
                    else
                    {
                        OpenGroupEditor(SvodConstants.GetFakeLink(), null);
                    }

                    break;
                }

                case EventNames.EXPORT:
                {
                    // The first data element must be an int array of group links, or the cast
                    // throws.
                    var script = SimpleModel.ExportGroup((int[])((ViewEventArgs<object[]>)e).Data[0]);
                    View.SaveScript(script);
                    break;
                }

                default:
                {
                    break;
                }
            }
        }
    }
}
