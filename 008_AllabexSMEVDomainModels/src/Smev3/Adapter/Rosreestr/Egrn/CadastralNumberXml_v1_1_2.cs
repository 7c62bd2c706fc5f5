namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    using EgrnCadastralNumber = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1.TCadastralNumberBase;
    using EgrnCadastralNumberType = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1.CadastralNumberType;

    /// <summary>
    /// КдастровыйНомер ЕГРН 1.1.2
    /// </summary>
    public class CadastralNumberXml_v1_1_2 : CadastralNumberXml<EgrnCadastralNumber, EgrnCadastralNumberType>
    {
    }
}
