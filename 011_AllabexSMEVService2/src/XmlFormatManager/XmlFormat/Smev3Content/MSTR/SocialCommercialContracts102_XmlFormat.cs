/*
 * Handles version 1.0.2 of the same request by deriving from the 1.0.0 format and overriding the
 * info type, the request and response types and the schema. Base processing therefore deserializes
 * into the 1.0.2 RequestData and picks the 1.0.2 test response. FillData calls the 1.0.0 and
 * shared filling first, then adds the additional region code and the premises decision.
 */
using System;
using System.Data;
using System.Xml;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using static Allabex.SMEV.XML.Data.XML.Smev3.MSTR.SocialCommercialContracts.SocialCommercialContractsСommons;
using static Allabex.SMEV.XML.Data.XML.Smev3.MSTR.SocialCommercialContracts.v1_0_2.SocialCommercialContracts_v1_0_2;
using RequestData = Allabex.SMEV.XML.Data.XML.Smev3.MSTR.SocialCommercialContracts.v1_0_2.SocialCommercialContracts_v1_0_2.RequestData;
using ResponseData = Allabex.SMEV.XML.Data.XML.Smev3.MSTR.SocialCommercialContracts.v1_0_2.SocialCommercialContracts_v1_0_2.ResponseData;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.MSTR;

/// <summary>
/// Сведения для заключения договора на заселение в жилые помещения специализированного жилищного фонда из числа социальных наймов/коммерческого найма
/// </summary>
public class SocialCommercialContracts102_XmlFormat : SocialCommercialContracts100_XmlFormat
{
    public SocialCommercialContracts102_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element, Smev3XmlFormatDeps deps) : base(documentProcessing, parentFormat, element, deps)
    {
    }

    protected override Smev3InfoType Smev3InfoType => Smev3InfoType.MSTR_USER_PROGRAM_ADM_2;

    protected override Type RequestDataType => typeof(RequestData);

    protected override Type ResponseDataType => typeof(ResponseData);

    protected override string XSD => Allabex.SMEV.XML.Data.XML.Smev3.MSTR.SocialCommercialContracts.v1_0_2.SocialCommercialContracts_v1_0_2.XSD;

    protected override void FillData(DataRow row, IRequestDataType requestData)
    {
        base.FillData(row, requestData);

        // base.FillData fills the shared fields; the 1.0.2 fields and PremisesDecision come from
        // the 1.0.2 type.
        var localData = (global::Allabex.SMEV.XML.Data.XML.Smev3.MSTR.SocialCommercialContracts.v1_0_2.SocialCommercialContracts_v1_0_2.RequestData)requestData;

        // Only 1.0.2 requests set region_code_add; for 1.0.0 requests this column is never
        // assigned.
        row["region_code_add"] = localData.AdditionalRegionCode;

        FillPremisesDecision(row, localData.PremisesDecision);
    }
}
