/*
 * Holds a list of category tree nodes as one payload object.
 */
using System.Collections.Generic;
using Allabex.WebNext.TaskScheduler.Models;

namespace Allabex.WebNext.TaskScheduler.Dto
{
    public class LoadCategoriesDto
    {
        public List<CategoriesTreeData.TaskSchedulerCategoryNode> categories;
    }
}
