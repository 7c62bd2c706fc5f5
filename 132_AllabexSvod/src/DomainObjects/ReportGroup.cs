namespace Allabex.Svod.DomainObjects
{
    /// <summary>
    /// A group of report forms in the hierarchy of groups the report navigation filters the forms by.
    /// </summary>
    public class ReportGroup
    {
        /// <summary>Link of the group.</summary>
        public int Link { get; set; }

        /// <summary>Link of the parent group (null: a top group).</summary>
        public int? ParentLink { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
