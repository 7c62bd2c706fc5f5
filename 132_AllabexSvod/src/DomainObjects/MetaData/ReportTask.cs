namespace Allabex.Svod.DomainObjects.MetaData
{
    /// <summary>
    /// The task a saved form is filled for: the form, the period, the budget and the organization. Changing
    /// any of them after the task was made marks it changed (<see cref="HasChanges"/>).
    /// </summary>
    public class ReportTask
    {
        private int m_budgetLink;
        private int? m_budgetHierarchyLink;
        private int? m_budgetTypeLink;
        private string m_budgetCode;
        private string m_budgetName;
        private int m_organizationLink;
        private string m_organizationCode;
        private string m_organizationName;
        private string m_organizationNameShort;

        public int TaskLink { get; set; }

        public int FormLink { get; set; }

        public string FormCode { get; set; }

        /// <summary>The saved form of the task (null: not saved yet).</summary>
        public int? SavedFormLink { get; set; }

        public int Year { get; set; }

        public byte PeriodType { get; set; }

        public int PeriodNumber { get; set; }

        public int BudgetLink
        {
            get { return m_budgetLink; }
            set { m_budgetLink = Changed(m_budgetLink, value); }
        }

        public int? BudgetHierarchyLink
        {
            get { return m_budgetHierarchyLink; }
            set { m_budgetHierarchyLink = Changed(m_budgetHierarchyLink, value); }
        }

        public int? BudgetTypeLink
        {
            get { return m_budgetTypeLink; }
            set { m_budgetTypeLink = Changed(m_budgetTypeLink, value); }
        }

        public string BudgetCode
        {
            get { return m_budgetCode; }
            set { m_budgetCode = Changed(m_budgetCode, value); }
        }

        public string BudgetName
        {
            get { return m_budgetName; }
            set { m_budgetName = Changed(m_budgetName, value); }
        }

        public int OrganizationLink
        {
            get { return m_organizationLink; }
            set { m_organizationLink = Changed(m_organizationLink, value); }
        }

        public string OrganizationCode
        {
            get { return m_organizationCode; }
            set { m_organizationCode = Changed(m_organizationCode, value); }
        }

        public string OrganizationName
        {
            get { return m_organizationName; }
            set { m_organizationName = Changed(m_organizationName, value); }
        }

        public string OrganizationNameShort
        {
            get { return m_organizationNameShort; }
            set { m_organizationNameShort = Changed(m_organizationNameShort, value); }
        }

        /// <summary>The users of the task were changed.</summary>
        public bool TaskUsersChanged { get; set; }

        /// <summary>The budget or the organization of the task was changed since it was made.</summary>
        public bool HasChanges { get; set; }

        /// <summary>The time stamp of the task as stored (null: to be taken anew on save).</summary>
        public byte[] TimeStamp { get; set; }

        private T Changed<T>(T oldValue, T newValue)
        {
            if (!Equals(oldValue, newValue))
                HasChanges = true;
            return newValue;
        }
    }
}
