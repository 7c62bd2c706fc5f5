using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.TObject_v026;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn;

/// <summary>
/// Запись о значении кадастрового номера
/// </summary>
public class CadastralNumberXml_v1_2_2 : CadastralNumberXml<TCadastralNumberBase, CadastralNumberType>
{
    /// <inheritdoc />
    public CadastralNumberXml_v1_2_2()
        : base()
    {
    }
}
