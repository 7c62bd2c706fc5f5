using Allabex.Core.DomainObjects;

namespace Allabex.Core.DomainControllers
{
    /// <summary>
    /// Keeps the <see cref="DomainObjects.ProjectClass"/> of the running application once it was
    /// read; applications read it through their own controller, which fills
    /// <see cref="m_projectClass"/>.
    /// </summary>
    public class ProjectClassController
    {
        protected static ProjectClass m_projectClass;

        public static ProjectClass ProjectClass
        {
            get { return m_projectClass; }
        }
    }
}
