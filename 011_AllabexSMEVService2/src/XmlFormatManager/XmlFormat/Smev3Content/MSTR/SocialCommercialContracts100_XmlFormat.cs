/*
 * Handles version 1.0.0 of the social or commercial contract request. It gives the shared base
 * processing the 1.0.0 info type, request and response types and schema, and the base uses them to
 * deserialize the request and then either save it or answer it. FillData adds the premises
 * decision to the row that the base has filled.
 */
using System;
using System.Data;
using System.Xml;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using static Allabex.SMEV.XML.Data.XML.Smev3.MSTR.SocialCommercialContracts.SocialCommercialContractsСommons;
using static Allabex.SMEV.XML.Data.XML.Smev3.MSTR.SocialCommercialContracts.v1_0_0.SocialCommercialContracts_v1_0_0;
using RequestData = Allabex.SMEV.XML.Data.XML.Smev3.MSTR.SocialCommercialContracts.v1_0_0.SocialCommercialContracts_v1_0_0.RequestData;
using ResponseData = Allabex.SMEV.XML.Data.XML.Smev3.MSTR.SocialCommercialContracts.v1_0_0.SocialCommercialContracts_v1_0_0.ResponseData;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.MSTR;

/// <summary>
/// Сведения для заключения договора на заселение в жилые помещения специализированного жилищного фонда из числа социальных наймов/коммерческого найма
/// </summary>
public class SocialCommercialContracts100_XmlFormat : SocialCommercialContracts_XmlFormat
{
    public SocialCommercialContracts100_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element, Smev3XmlFormatDeps deps) : base(documentProcessing, parentFormat, element, deps)
    {
    }

    /// <summary>
    /// This info type is set before the request is deserialized, and IsTestRequest also uses it to
    /// pick the 1.0.0 reference response.
    /// </summary>
    protected override Smev3InfoType Smev3InfoType => Smev3InfoType.MSTR_USER_PROGRAM_ADM;

    protected override Type RequestDataType => typeof(RequestData);

    protected override Type ResponseDataType => typeof(ResponseData);

    /// <summary>
    /// This schema goes with the test response when that response is saved and sent.
    /// </summary>
    protected override string XSD => Allabex.SMEV.XML.Data.XML.Smev3.MSTR.SocialCommercialContracts.v1_0_0.SocialCommercialContracts_v1_0_0.XSD;

    protected override void FillData(DataRow row, IRequestDataType requestData)
    {
        base.FillData(row, requestData);

        // A request of a later version (a subclass's RequestData) fills its decision itself.
        var localData = requestData as RequestData;

        // If localData is null, FillPremisesDecision returns at once and the decision columns are
        // left unset.
        FillPremisesDecision(row, localData?.PremisesDecision);
    }
}
