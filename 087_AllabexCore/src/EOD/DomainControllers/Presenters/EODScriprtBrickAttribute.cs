using System;

namespace Allabex.Core.EOD.DomainControllers.Presenters
{
    /// <summary>
    /// Marks a presenter as the step ("brick") of an import or export script: the step element of
    /// the script with the local name <see cref="Name"/> in the XML namespace <see cref="NameSpace"/>
    /// opens this presenter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class EODScriprtBrickAttribute : Attribute
    {
        public EODScriprtBrickAttribute(string name, string nameSpace)
        {
            Name = name;
            NameSpace = nameSpace;
        }

        public string Name { get; }

        public string NameSpace { get; }
    }
}
