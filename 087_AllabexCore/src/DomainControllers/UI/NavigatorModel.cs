using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Nodes;
using Allabex.Core.ServiceHelper;
using Allabex.DbClient;

namespace Allabex.Core.DomainControllers.UI
{
    /// <summary>
    /// The model of the navigator: the command that reads the navigator tree and its arguments,
    /// set by <see cref="Configure(string)"/>.
    /// </summary>
    public abstract class NavigatorModel
    {
        private DomainCommand<ITreeStruct<ILeaf>> m_command;
        private CommandArguments m_arguments;

        protected NavigatorModel(ConnectionSettings connectionSettings)
        {
            ConnectionSettings = connectionSettings;
        }

        /// <summary>
        /// Settings of the connection the navigator works on.
        /// </summary>
        public ConnectionSettings ConnectionSettings { get; private set; }

        /// <summary>
        /// Sets the command of the navigator tree; <paramref name="sqlStatement"/> is the statement
        /// the tree is read with, if the application has one.
        /// </summary>
        public abstract void Configure(string sqlStatement);

        protected void Configure(DomainCommand<ITreeStruct<ILeaf>> command, CommandArguments arguments)
        {
            m_command = command;
            m_arguments = arguments;
        }

        /// <summary>
        /// How the navigator tree is cached: only when <paramref name="isCaching"/> is set.
        /// </summary>
        protected CachingAttributes GetCacheAttributes(bool isCaching)
        {
            return new CachingAttributes(isCaching);
        }

        /// <summary>
        /// Reads the navigator tree with the configured command.
        /// </summary>
        public ITreeStruct<ILeaf> GetTree()
        {
            return DomainProxy<ITreeStruct<ILeaf>>.ExecuteCommand(m_command, m_arguments);
        }
    }
}
