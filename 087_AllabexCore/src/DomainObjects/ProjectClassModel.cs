namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// Keeps the <see cref="ProjectClass"/> of the running application once it was read;
    /// applications read it through their own model, which fills <see cref="m_projectClass"/>.
    /// </summary>
    public class ProjectClassModel
    {
        protected static ProjectClass m_projectClass;

        public static ProjectClass ProjectClass
        {
            get { return m_projectClass; }
        }
    }
}
