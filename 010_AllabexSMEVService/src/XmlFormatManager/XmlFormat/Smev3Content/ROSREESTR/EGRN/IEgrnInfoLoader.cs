/*
 * Contract for loading data from an XML element into a DataSet; LoadData reports success as a
 * bool.
 */
using System.Data;
using System.Xml;

namespace Allabex.SMEV.Service.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
	public interface IEgrnInfoLoader
	{
		DataSet Data { get; set; }
		bool LoadData(int linkInResp, XmlElement element, DataSet data);
	}
}
