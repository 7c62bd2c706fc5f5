/*
 * Converts one QueueStatistics element whose data lives entirely in the queueName and
 * pendingMessageNumber attributes; it has no child elements.
 */
using System;
using System.Xml;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
	[Serializable]
	public class QueueStatistics : QueueStatisticsBase
	{
		public string QueueName;
		public int PendingMessageNumber;

		public QueueStatistics()
		{
		}

		/// <summary>
		/// Unlike most classes here, it reads from the element passed in, not from a search over a
		/// whole document.
		/// </summary>
		public QueueStatistics(XmlElement xmlElement, string version)
		{
			Version = version;

			// queueName
			QueueName = xmlElement.GetAttribute("queueName");

			// pendingMessageNumber
			PendingMessageNumber = xmlElement.GetAttribute("pendingMessageNumber").To<int>();			
		}

		public override XmlDocument GetXml()
		{
			XmlDocument xmlDocument = base.GetXml();

			if (xmlDocument.DocumentElement != null)
			{
				// queueName
				if (!Allabex.Core.Utils.Utils.IsDBNullOrEmpty(QueueName))
				{
					xmlDocument.DocumentElement.SetAttribute("queueName", QueueName);
				}

				// pendingMessageNumber
				if (PendingMessageNumber > 0)
				{
					xmlDocument.DocumentElement.SetAttribute("pendingMessageNumber", PendingMessageNumber.ToString());	
				}				
			}

			return xmlDocument;
		}
	}
}
