using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Svod.Utils.Structures.BudgetHierarchy;

namespace Allabex.Svod.DomainModels.BudgetHierarchy
{
    /// <summary>
    /// How a tree of budgets and organisations for the navigation is built (<see cref="BudgetHierarchyModel.BuildBudgetTree"/>):
    /// the date whose version of the tree is taken, the settings of its nodes, whether the forms go into it; the build
    /// leaves the types of organisations it read here.
    /// </summary>
    public class BudgetTreeBuildContext
    {
        public DateTime Date { get; set; }

        public BudgetTreeNodeSettings Settings { get; set; }

        /// <summary>Whether the forms are put into the tree under its nodes.</summary>
        public bool InsertFormsTree { get; set; }

        /// <summary>The types of organisations (a row of the dictionary by its link), filled by the build.</summary>
        public Dictionary<int, DataRow> OrganizationsTypes { get; set; }
    }
}
