/*
 * Holds a system and a server expression string, which XmlSerializer writes as "system" and
 * "server" elements. The parameterless constructor lets the serializer create instances.
 */
using System.Xml.Serialization;
using Allabex.DWH2.Dynamic.Core.Evaluation.Args;

namespace Allabex.DWH2.Evaluation
{
  public class ServerExpressionValue
  {
    public ServerExpressionValue()
    {
    }

    public ServerExpressionValue(string systemExpression, string serverExpression) : this()
    {
      ServerExpression = serverExpression;
      SystemExpression = systemExpression;
    }

    [XmlElement("system")]
    public string SystemExpression { get; set; }

    [XmlElement("server")]
    public string ServerExpression { get; set; }
  }
}
