using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainObjects.MetaData.MQ;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels
{
    /// <summary>
    /// The exchange with the message queue (the register of documents, the report forms of the
    /// budget institutions, the calendar): puts and reads the messages and imports the report forms read.
    /// </summary>
    public class MQModel : ISimpleModel, ISvodStaticModel
    {
        private const string UNKNOWN = "The protocol of the message queue (MQ) and its messages are shown in no file.";

        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>What the model is opened for.</summary>
        public MQIdentifier Identifier { get; private set; }

        /// <summary>Connection to the queue read by <see cref="ReadMessage"/>.</summary>
        public MQConnectionSettings MQConnectSettings { get; set; }

        public void Initialize(DataSource dataSource, IOutcomeIdentifier identifier)
        {
            DataSource = dataSource;
            Identifier = identifier as MQIdentifier;
        }

        /// <summary>Prepares the connection to the queue of the mode of <see cref="Identifier"/>.</summary>
        public Task BuildAsync(object parameters = null, CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException(UNKNOWN);
        }

        /// <summary>Puts <paramref name="report"/> to the queue; the outcome is written into the report.</summary>
        public void MQPut(MQConnectionSettings connectionSettings, MQReport report)
        {
            throw new NotSupportedException(UNKNOWN);
        }

        /// <summary>Reads a message from the queue of <see cref="MQConnectSettings"/>.</summary>
        public MQReport ReadMessage()
        {
            throw new NotSupportedException(UNKNOWN);
        }

        /// <summary>Reads a message from the queue.</summary>
        public Task<MQReport> ReadMessageAsync(CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException(UNKNOWN);
        }

        /// <summary>The report forms read from the queue: the message id, the form code and the XML file of each.</summary>
        public Task<List<(string MessageId, string FormCode, string XmlFile)>> GetFilesAsync(CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException(UNKNOWN);
        }

        /// <summary>Imports the report form of the XML file <paramref name="xmlFile"/> of the message <paramref name="messageId"/>; gives the protocol.</summary>
        public Task<string> ImportAsync(string messageId, string xmlFile, CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException(UNKNOWN);
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
