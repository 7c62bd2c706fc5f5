/*
 * Loads data from an XML element into a DataSet and reports the outcome as a boolean.
 */
using Allabex.DbClient;
using System.Data;
using System.Xml;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN;

public interface IEgrnInfoLoader
{
    DataSet Data { get; set; }
    bool LoadData(int linkInResp, XmlElement element, DataSet data);
}
