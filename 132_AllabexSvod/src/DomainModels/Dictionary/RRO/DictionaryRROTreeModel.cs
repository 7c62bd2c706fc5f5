using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.RRO
{
    /// <summary>
    /// The list of the registers of expenditure obligations (as a tree) (entities DICTIONARY_RRO_ROS, DICTIONARY_RRO_ROS_2015, DICTIONARY_RRO_ROS_2016, DICTIONARY_RRO_ROS_2018, DICTIONARY_RRO_ROS_ZATO, DICTIONARY_RRO_ROS_ZATO_2020, DICTIONARY_RRO_ROMO, DICTIONARY_RRO_ROMO_2015, DICTIONARY_RRO_ROMO_2016, DICTIONARY_RRO_ROMO_2018): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("DICTIONARY_RRO_ROS")]
    [KnownEntityID("DICTIONARY_RRO_ROS_2015")]
    [KnownEntityID("DICTIONARY_RRO_ROS_2016")]
    [KnownEntityID("DICTIONARY_RRO_ROS_2018")]
    [KnownEntityID("DICTIONARY_RRO_ROS_ZATO")]
    [KnownEntityID("DICTIONARY_RRO_ROS_ZATO_2020")]
    [KnownEntityID("DICTIONARY_RRO_ROMO")]
    [KnownEntityID("DICTIONARY_RRO_ROMO_2015")]
    [KnownEntityID("DICTIONARY_RRO_ROMO_2016")]
    [KnownEntityID("DICTIONARY_RRO_ROMO_2018")]
    public class DictionaryRROTreeModel : BaseDictionaryModel
    {
        public DictionaryRROTreeModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The version of the register the user picked (null: none).</summary>
        public int? SelectedHistoryLink { get; set; }

        /// <summary>The tree of the register in the picked version (after <see cref="GetTree"/>; the view shows it).</summary>
        public System.Data.DataTable Tree { get; set; }

        /// <summary>The tree of the register in its version <paramref name="historyLink"/>.</summary>
        public System.Data.DataTable GetTree(int? historyLink)
        {
            throw new System.NotSupportedException("How the tree of a register of expenditure obligations is built for a version is shown in no part.");
        }
    }
}
