namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract
{
    /// <summary>
    /// What to load through a stored procedure (<see cref="LoadDataIdentifier"/>), as the loaders of the second generation
    /// (LoadDataModel2.GetDataSet) take it.
    /// </summary>
    public class LoadDataIdentifier2 : LoadDataIdentifier
    {
        /// <summary>
        /// What reads the rows of the entity <paramref name="entityID"/> that belong to <paramref name="links"/> (the planner reads the
        /// forms of a task, TIMING_FORMS, by the task's link); the other arguments are passed empty by their one caller.
        /// </summary>
        public static LoadDataIdentifier2 GetIdentifier(string entityID, int mode, object filter, System.Collections.Generic.List<int> links,
            object date, object order, object parameters)
        {
            throw new System.NotSupportedException("Which procedure reads the rows of an entity by the links they belong to, and what the other arguments are, is shown in no part.");
        }
    }
}
