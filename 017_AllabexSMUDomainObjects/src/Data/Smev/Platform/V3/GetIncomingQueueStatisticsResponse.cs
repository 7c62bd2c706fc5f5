/*
 * Holds the queue statistics returned for an incoming queue statistics request. The parsing
 * constructor builds one QueueStatistics per QueueStatistics element found anywhere in the
 * document, keeping document order. GetXml attaches each entry's root element under the response
 * root in list order.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
    [Serializable]
    public class GetIncomingQueueStatisticsResponse : GetIncomingQueueStatisticsResponseBase
    {
        public List<QueueStatisticsBase> QueueStatisticsList;

        public GetIncomingQueueStatisticsResponse()
        { }

        public GetIncomingQueueStatisticsResponse(XmlDocument xmlDocument, string version)
        {
            Version = version;
            QueueStatisticsList = new List<QueueStatisticsBase>();

            XmlNodeList queueStatisticsNodeList = xmlDocument.GetElementsByTagName("QueueStatistics", Namespaces.Smev3NameSpace(version));

            // With no QueueStatistics elements the list is left empty rather than null; the
            // default constructor, by contrast, leaves it null.
            if (queueStatisticsNodeList.Count == 0)
                return;

            foreach (XmlElement queueStatisticsElement in queueStatisticsNodeList)
                QueueStatisticsList.Add(new QueueStatistics(queueStatisticsElement, version));
        }

        public override XmlDocument GetXml()
        {
            XmlDocument result = base.GetXml();
            // A null list is tolerated and yields just the empty response root.
            if (result.DocumentElement != null && QueueStatisticsList != null)
            {
                foreach (QueueStatisticsBase queueStatistics in QueueStatisticsList)
                {
                    // Each entry renders its own document, and only that document's root element
                    // is attached.
                    XmlUtils.AddChildElement(result.DocumentElement, queueStatistics.GetXml().DocumentElement);
                }
            }

            return result;
        }
    }

    [Serializable]
    public abstract class GetIncomingQueueStatisticsResponseBase
    {
        public string Version;

        public virtual XmlDocument GetXml()
        {
            XmlDocument result = new XmlDocument();
            result.LoadXml(
                string.Format("<GetIncomingQueueStatisticsResponse xmlns=\"{0}\"></GetIncomingQueueStatisticsResponse>",
                              Namespaces.Smev3NameSpace(Version)));
            return result;
        }
    }
}
