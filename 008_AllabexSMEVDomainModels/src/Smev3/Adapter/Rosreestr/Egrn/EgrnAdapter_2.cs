using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.XML;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TStatementCommons_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TSubject_v0_1;
using Allabex.SMEV.XML.Extensions;
using Allabex.SMEV.XML.Serialization;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn;

public abstract partial class EgrnAdapter<TEgrnStatementXml, TEgrnRequestXml> : EgrnAdapter
	where TEgrnStatementXml : IEgrnStatementXml, new()
	where TEgrnRequestXml : IEgrnRequestXml, new()
{
}
