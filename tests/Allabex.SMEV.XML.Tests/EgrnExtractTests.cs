/*
 * Deserializes a hand-written building extract into the Extract_v02 classes and reads it back in
 * two ways. One is the typed properties of ExtractAboutPropertyBuild; the other is the
 * ExtractV02Smev interfaces that the record and the extract also implement. The static usings
 * bring the nested Share and IndividualOut types into scope for the casts needed where an
 * interface exposes only a general item.
 */
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev;
using Allabex.SMEV.XML.Serialization;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TRightHolderOutV02;

namespace Allabex.SMEV.XML.Tests;

public class EgrnExtractTests
{
    // A made-up building extract (Extract_v02 set): statement details, the building record, one right, one restriction.
    const string Build = """
        <extract_about_property_build guid="g-1">
          <details_statement><group_top_requisites><organ_registr_rights>Office</organ_registr_rights>
            <date_formation>2024-03-05</date_formation><registration_number>R-1</registration_number></group_top_requisites></details_statement>
          <build_record>
            <record_info><registration_date>2020-01-02T00:00:00</registration_date></record_info>
            <object><common_data><type><code>002001002000</code><value>Building</value></type><cad_number>77:01:0001001:10</cad_number></common_data></object>
            <cad_links><old_numbers><old_number><number>OLD-7</number></old_number></old_numbers></cad_links>
            <params><area>120.5</area><floors>3</floors><purpose><code>204001000000</code><value>Living</value></purpose></params>
            <address_location><address><address_fias><level_settlement><region><code>77</code><value>Moscow</value></region></level_settlement>
              <detailed_level><street><type_street>st</type_street><name_street>Main</name_street></street></detailed_level></address_fias>
              <readable_address>Moscow, Main st</readable_address></address></address_location>
            <cost><value>1000000.50</value></cost>
          </build_record>
          <right_records><right_record><record_info><registration_date>2021-05-06T00:00:00</registration_date></record_info>
            <right_data><right_type><code>001001000000</code><value>Ownership</value></right_type><right_number>N-1</right_number>
              <shares><share><numerator>1</numerator><denominator>4</denominator></share></shares></right_data>
            <right_holders><right_holder><individual><surname>Ivanov</surname><name>Ivan</name></individual></right_holder></right_holders>
          </right_record></right_records>
          <restrict_records><restrict_record><restrictions_encumbrances_data><restriction_encumbrance_number>E-1</restriction_encumbrance_number>
            </restrictions_encumbrances_data></restrict_record></restrict_records>
          <status>actual</status>
        </extract_about_property_build>
        """;

    [Fact]
    public void Reads_building_extract_through_typed_and_common_views()
    {
        // The snake_case element names map onto the PascalCase properties read below, for example
        // date_formation onto DateFormation.
        var extract = Build.DeserializeFromXmlString<ExtractAboutPropertyBuildV02.ExtractAboutPropertyBuild>();

        var record = extract.BuildRecord;
        // date_formation holds only a date, so it reads as midnight on 5 March 2024.
        Assert.Equal(("R-1", new DateTime(2024, 3, 5)), (extract.DetailsStatement.GroupTopRequisites.RegistrationNumber, extract.DetailsStatement.GroupTopRequisites.DateFormation));
        Assert.Equal(("77:01:0001001:10", "Building"), (record.Object.CommonData.CadNumber, record.Object.CommonData.Type.Value));
        // Area and cost read as decimals, 120.5 and 1000000.50, while floors stays the string "3".
        Assert.Equal((120.5m, "3", 1000000.50m), (record.Params.Area, record.Params.Floors, record.Cost.Value));
        // name_street surfaces as Street.Name.
        Assert.Equal("Main", record.AddressLocation.Address.AddressFias.DetailedLevel.Street.Name);
        // The base-record and extract interfaces see the same values as the typed properties.
        ExtractV02Smev.IBaseObjectRecord common = record;
        // cad_links can be reached through the base-record interface, and old_numbers becomes
        // OldNumberList with one entry.
        Assert.Equal("OLD-7", common.CadLinks.OldNumbers.OldNumberList.Single().Number);
        ExtractV02Smev.IBaseExtract baseExtract = extract;
        Assert.Equal("actual", baseExtract.Status);
        // The list is typed by the interface, so each right record is used through
        // IBaseRightRecord.
        List<ExtractV02Smev.IBaseRightRecord> rights = baseExtract.RightRecords.RightRecordList;
        var right = Assert.Single(rights);
        // Shares.Share is not typed as Share, so a cast is needed to reach Denominator, which
        // reads as the string "4".
        Assert.Equal(("N-1", "4"), (right.RightData.RightNumber, ((Share)right.RightData.Shares.Share).Denominator));
        // Each holder's Item holds whichever choice element appeared; here it is individual, so it
        // casts to IndividualOut.
        Assert.Equal("Ivanov", ((IndividualOut)right.RightHolders.RightHolder.Single().Item).Surname);
        List<ExtractV02Smev.IBaseRestrictRecord> restrictions = baseExtract.RestrictRecords.RestrictRecordList;
        // restriction_encumbrance_number reads as RestrictionEncumbranceNumber.
        Assert.Equal("E-1", restrictions.Single().RestrictionsEncumbrancesData.RestrictionEncumbranceNumber);
    }
}
