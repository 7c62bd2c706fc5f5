namespace Allabex.Svod.Utils.Structures.Dictionary.SystemDictions
{
    /// <summary>
    /// An attribute a form's tasks are given by: the attribute (its link) and the filter of the records of its
    /// dictionary a task may pick (null: none).
    /// </summary>
    public class TaskAttribute
    {
        public int AttributeLink { get; set; }

        public string DictFilter { get; set; }
    }
}
