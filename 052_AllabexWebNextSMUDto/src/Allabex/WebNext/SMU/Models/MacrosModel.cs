/*
 * Keeps named macro definitions as XML text in one static string-to-string table. Its single
 * entry, keyed MsuEgrpSubHistDocLoad, is a Functions list of DisableControlsByValues records. Each
 * record has a watched control in ctrlName, trigger values in disableValues, a comma-separated
 * list of target controls in ctrlIDs, and numeric clearMode and mode codes. A record may also
 * carry a Condition over {section.control} placeholders. Records are grouped by watched control,
 * and several groups open with unconditioned records before the value-specific ones. The file only
 * stores this text; nothing here parses, validates or runs it.
 */
namespace Allabex.WebNext.SMU.Models;

/// <summary>
/// The class is static and its one field is static readonly, so the table is built once on first
/// use and every caller shares it. Readonly only stops the field from being reassigned: entries can
/// still be added or replaced at run time, and all readers see the change. Lookups use the default
/// string comparer, so keys match ordinally and case-sensitively. The indexer throws
/// KeyNotFoundException for an unknown name, while TryGetValue returns false.
/// </summary>
public static class MacrosModel
{
	/// <summary>
	/// The value is a verbatim string, so each doubled quote becomes one quote, and the layout's
	/// tabs and line breaks are part of the text, including inside the multi-line ctrlIDs lists. In
	/// a conditioned record, disableValues repeats the value it tests. For example, {2.owner_key}=3
	/// has value 3 and targets ul_name, inn, ogrn, reg_date, gov_code, gov_type and fm to
	/// doc_issue_date, leaving out the four f_ul fields. The objectType catch-all excludes 2, 3 and
	/// 4 and lists 1,5,6,7,8. The last record, on 1.status, uses mode 2 and clearMode 0; every
	/// other record uses 0 and 1000.
	/// </summary>
	public static readonly Dictionary<string, string> Dictionary = new()
	{
		{
			"MsuEgrpSubHistDocLoad",
			@"<?xml version=""1.0"" encoding=""windows-1251""?>
			<Functions>
				<Function Name=""DisableControlsByValues"">
    				<Param Name=""disableValues"" Type=""string"">
	      				<Value>1</Value>
    				</Param>
    				<Param Name=""ctrlIDs"" Type=""string"">
      					<Value>
      					1.ul_name, 2.inn, 2.ogrn, 2.reg_date,
					    2.f_ul_name, 2.f_ul_country, 2.f_ul_reg_date, 2.f_ul_reg_num,
					    2.gov_code, 2.gov_type
					    </Value>
    				</Param>
    				<Param Name=""clearMode"" Type=""string"">
      					<Value>1000</Value>
    				</Param>
    				<Param Name=""ctrlName"" Type=""string"">
      					<Value>2.owner_key</Value>
    				</Param>
    				<Param Name=""mode"" Type=""string"">
      					<Value>0</Value>
    				</Param>
				</Function>
				<Function Name=""DisableControlsByValues"">
    				<Param Name=""disableValues"" Type=""string"">
	      				<Value>0</Value>
    				</Param>
    				<Param Name=""ctrlIDs"" Type=""string"">
      					<Value>
      					2.fm, 2.im, 2.ot, 2.dob, 2.snils, 2.doc_name, 2.doc_s, 2.doc_n, 2.doc_issue, 2.doc_issue_date,
						2.ul_name, 2.inn, 2.ogrn, 2.reg_date, 2.f_ul_name,
					    2.f_ul_country, 2.f_ul_reg_date, 2.f_ul_reg_num,
					    2.gov_code, 2.gov_type
					    </Value>
    				</Param>
    				<Param Name=""clearMode"" Type=""string"">
      					<Value>1000</Value>
    				</Param>
    				<Param Name=""ctrlName"" Type=""string"">
      					<Value>2.owner_key</Value>
    				</Param>
    				<Param Name=""mode"" Type=""string"">
      					<Value>0</Value>
    				</Param>
				</Function>
				<Function Name=""DisableControlsByValues"" Condition=""{2.owner_key}=1"">
    				<Param Name=""disableValues"" Type=""string"">
	      				<Value>1</Value>
    				</Param>
    				<Param Name=""ctrlIDs"" Type=""string"">
      					<Value>
      					2.ul_name, 2.inn, 2.ogrn, 2.reg_date, 2.f_ul_name,
					    2.f_ul_country, 2.f_ul_reg_date, 2.f_ul_reg_num,
						2.gov_code, 2.gov_type
					    </Value>
    				</Param>
    				<Param Name=""clearMode"" Type=""string"">
      					<Value>1000</Value>
    				</Param>
    				<Param Name=""ctrlName"" Type=""string"">
      					<Value>2.owner_key</Value>
    				</Param>
    				<Param Name=""mode"" Type=""string"">
      					<Value>0</Value>
    				</Param>
				</Function>
				<Function Name=""DisableControlsByValues"" Condition=""{2.owner_key}=2"">
    				<Param Name=""disableValues"" Type=""string"">
	      				<Value>2</Value>
    				</Param>
    				<Param Name=""ctrlIDs"" Type=""string"">
      					<Value>
      					2.fm, 2.im, 2.ot, 2.dob, 2.snils, 2.doc_name, 2.doc_s, 2.doc_n, 2.doc_issue, 2.doc_issue_date, 
					    2.f_ul_name, 2.f_ul_country, 2.f_ul_reg_date, 2.f_ul_reg_num,
					    2.gov_code, 2.gov_type
					    </Value>
    				</Param>
    				<Param Name=""clearMode"" Type=""string"">
      					<Value>1000</Value>
    				</Param>
    				<Param Name=""ctrlName"" Type=""string"">
      					<Value>2.owner_key</Value>
    				</Param>
    				<Param Name=""mode"" Type=""string"">
      					<Value>0</Value>
    				</Param>
				</Function>
				<Function Name=""DisableControlsByValues"" Condition=""{2.owner_key}=3"">
    				<Param Name=""disableValues"" Type=""string"">
	      				<Value>3</Value>
    				</Param>
    				<Param Name=""ctrlIDs"" Type=""string"">
      					<Value>
      					2.ul_name, 2.inn, 2.ogrn, 2.reg_date,
					    2.gov_code, 2.gov_type, 
					    2.fm, 2.im, 2.ot, 2.dob, 2.snils, 2.doc_name, 2.doc_s, 2.doc_n, 2.doc_issue, 2.doc_issue_date
					    </Value>
    				</Param>
    				<Param Name=""clearMode"" Type=""string"">
      					<Value>1000</Value>
    				</Param>
    				<Param Name=""ctrlName"" Type=""string"">
      					<Value>2.owner_key</Value>
    				</Param>
    				<Param Name=""mode"" Type=""string"">
      					<Value>0</Value>
    				</Param>
				</Function>
				<Function Name=""DisableControlsByValues"" Condition=""{2.owner_key}=4"">
    				<Param Name=""disableValues"" Type=""string"">
	      				<Value>4</Value>
    				</Param>
    				<Param Name=""ctrlIDs"" Type=""string"">
      					<Value>
      					2.ul_name, 2.inn, 2.ogrn, 2.reg_date,
					    2.fm, 2.im, 2.ot, 2.dob, 2.snils, 2.doc_name, 2.doc_s, 2.doc_n, 2.doc_issue, 2.doc_issue_date,
	     				2.f_ul_name, 2.f_ul_country, 2.f_ul_reg_date, 2.f_ul_reg_num
	     				</Value>
    				</Param>
    				<Param Name=""clearMode"" Type=""string"">
      					<Value>1000</Value>
    				</Param>
    				<Param Name=""ctrlName"" Type=""string"">
      					<Value>2.owner_key</Value>
    				</Param>
    				<Param Name=""mode"" Type=""string"">
      					<Value>0</Value>
    				</Param>
				</Function>
				<Function Name=""DisableControlsByValues"">
    				<Param Name=""disableValues"" Type=""string"">
	      				<Value></Value>
    				</Param>
    				<Param Name=""ctrlIDs"" Type=""string"">
      					<Value>1.ObjectParselKategName,1.ObjectParselKateg,1.ObjectBuildingUsage,1.ObjectRoomUsage</Value>
    				</Param>
    				<Param Name=""clearMode"" Type=""string"">
      					<Value>1000</Value>
    				</Param>
    				<Param Name=""ctrlName"" Type=""string"">
      					<Value>1.objectType</Value>
      					<Rel></Rel>
    				</Param>
    				<Param Name=""mode"" Type=""string"">
      					<Value>0</Value>
    				</Param>
				</Function>
				<Function Name=""DisableControlsByValues"" Condition=""{1.objectType}=2"">
    				<Param Name=""disableValues"" Type=""string"">
	      				<Value>2</Value>
    				</Param>
    				<Param Name=""ctrlIDs"" Type=""string"">
      					<Value>1.ObjectRoomUsage,1.ObjectBuildingUsage</Value>
    				</Param>
    				<Param Name=""clearMode"" Type=""string"">
      					<Value>1000</Value>
    				</Param>
    				<Param Name=""ctrlName"" Type=""string"">
      					<Value>1.objectType</Value>
    				</Param>
    				<Param Name=""mode"" Type=""string"">
      					<Value>0</Value>
    				</Param>
				</Function>
				<Function Name=""DisableControlsByValues"" Condition=""{1.objectType}=3"">
    				<Param Name=""disableValues"" Type=""string"">
	      				<Value>3</Value>
    				</Param>
    				<Param Name=""ctrlIDs"" Type=""string"">
      					<Value>1.ObjectBuildingUsage,1.objectParselKateg,1.objectParselKategName</Value>
    				</Param>
    				<Param Name=""clearMode"" Type=""string"">
      					<Value>1000</Value>
    				</Param>
    				<Param Name=""ctrlName"" Type=""string"">
      					<Value>1.objectType</Value>
    				</Param>
    				<Param Name=""mode"" Type=""string"">
      					<Value>0</Value>
    				</Param>
				</Function>
				<Function Name=""DisableControlsByValues"" Condition=""{1.objectType}=4"">
    				<Param Name=""disableValues"" Type=""string"">
	      				<Value>4</Value>
    				</Param>
    				<Param Name=""ctrlIDs"" Type=""string"">
      					<Value>1.ObjectRoomUsage,1.objectParselKateg,1.objectParselKategName</Value>
    				</Param>
    				<Param Name=""clearMode"" Type=""string"">
      					<Value>1000</Value>
    				</Param>
    				<Param Name=""ctrlName"" Type=""string"">
      					<Value>1.objectType</Value>
    				</Param>
    				<Param Name=""mode"" Type=""string"">
      					<Value>0</Value>
    				</Param>
				</Function>
				<Function
					Name=""DisableControlsByValues""
					Condition=""{1.objectType}!=2 and {1.objectType}!=3 and {1.objectType}!=4"">
    				<Param Name=""disableValues"" Type=""string"">
	      				<Value>1,5,6,7,8</Value>
    				</Param>
    				<Param Name=""ctrlIDs"" Type=""string"">
      					<Value>1.ObjectRoomUsage,1.ObjectBuildingUsage,1.objectParselKateg,1.objectParselKategName</Value>
    				</Param>
    				<Param Name=""clearMode"" Type=""string"">
      					<Value>1000</Value>
    				</Param>
    				<Param Name=""ctrlName"" Type=""string"">
      					<Value>1.objectType</Value>
    				</Param>
    				<Param Name=""mode"" Type=""string"">
      					<Value>0</Value>
    				</Param>
				</Function>
				<Function Name=""DisableControlsByValues"">
    				<Param Name=""disableValues"" Type=""string"">
	      				<Value></Value>
    				</Param>
    				<Param Name=""ctrlIDs"" Type=""string"">
      					<Value>1.date, 1.dateStart, 1.dateEnd</Value>
    				</Param>
    				<Param Name=""clearMode"" Type=""string"">
      					<Value>1000</Value>
    				</Param>
    				<Param Name=""ctrlName"" Type=""string"">
      					<Value>1.datePeriod</Value>
    				</Param>
    				<Param Name=""mode"" Type=""string"">
      					<Value>0</Value>
    				</Param>
				</Function>
				<Function Name=""DisableControlsByValues"" Condition=""{1.datePeriod}=1"">
    				<Param Name=""disableValues"" Type=""string"">
	      				<Value>1</Value>
    				</Param>
    				<Param Name=""ctrlIDs"" Type=""string"">
      					<Value>1.dateStart,1.dateEnd</Value>
    				</Param>
    				<Param Name=""clearMode"" Type=""string"">
      					<Value>1000</Value>
    				</Param>
    				<Param Name=""ctrlName"" Type=""string"">
      					<Value>1.datePeriod</Value>
    				</Param>
    				<Param Name=""mode"" Type=""string"">
      					<Value>0</Value>
    				</Param>
				</Function>
				<Function Name=""DisableControlsByValues"" Condition=""{1.datePeriod}=2"">
    				<Param Name=""disableValues"" Type=""string"">
	      				<Value>2</Value>
    				</Param>
    				<Param Name=""ctrlIDs"" Type=""string"">
      					<Value>1.date</Value>
    				</Param>
    				<Param Name=""clearMode"" Type=""string"">
      					<Value>1000</Value>
    				</Param>
    				<Param Name=""ctrlName"" Type=""string"">
      					<Value>1.datePeriod</Value>
    				</Param>
    				<Param Name=""mode"" Type=""string"">
      					<Value>0</Value>
    				</Param>
				</Function>
				<Function Name=""DisableControlsByValues"" Condition=""{1.datePeriod}=0"">
    				<Param Name=""disableValues"" Type=""string"">
	      				<Value>0</Value>
    				</Param>
    				<Param Name=""ctrlIDs"" Type=""string"">
      					<Value>1.date,1.dateStart,1.dateEnd</Value>
    				</Param>
    				<Param Name=""clearMode"" Type=""string"">
      					<Value>1000</Value>
    				</Param>
    				<Param Name=""ctrlName"" Type=""string"">
      					<Value>1.datePeriod</Value>
    				</Param>
    				<Param Name=""mode"" Type=""string"">
      					<Value>0</Value>
    				</Param>
				</Function>
				<Function Name=""DisableControlsByValues"">
    				<Param Name=""disableValues"" Type=""string"">
	      				<Value>Российская Федерация</Value>
    				</Param>
    				<Param Name=""ctrlIDs"" Type=""string"">
      					<Value>3.sbj_okato</Value>
    				</Param>
    				<Param Name=""clearMode"" Type=""string"">
      					<Value>1000</Value>
    				</Param>
    				<Param Name=""ctrlName"" Type=""string"">
      					<Value>2.gov_code</Value>
    				</Param>
    				<Param Name=""mode"" Type=""string"">
      					<Value>0</Value>
    				</Param>
				</Function>
				<Function Name=""DisableControlsByValues"" Condition=""'{1.Status}'!='Проект'"">
				    <Param Name=""disableValues"" Type=""string"">
      					<Value>Проект</Value>
				    </Param>
				    <Param Name=""ctrlIDs"" Type=""string"">
						<Value>
						3.sbj_type,3.sbj_name,3.sbj_okato,3.sbj_oktmo,3.sbj_phone,3.sbj_email,3.ag_type,
						3.ag_type_name,3.ag_fm,3.ag_im,3.ag_ot,3.ag_snils,3.ag_doc_kind,3.ag_doc_name,3.ag_doc_s,
						3.ag_doc_n,3.ag_doc_issue,3.ag_doc_issue_date,3.ag_phone,
			            2.owner,2.fm,2.im,2.ot,2.dob,2.snils,2.doc_name,2.doc_s,2.doc_n,2.doc_issue,
			            2.doc_issue_date,2.ul_name,2.inn,2.ogrn,2.reg_date,2.f_ul_name,2.f_ul_country,
			            2.f_ul_reg_date,2.f_ul_reg_num,2.gov_code,2.gov_type,2.owner_key,2.doc_kind,
			            1.objectType,1.objectRoomUsage,1.objectBuildingUsage,1.objectParselKateg,
			            1.datePeriod,1.date,1.dateStart,1.dateEnd
			            </Value>
				    </Param>
				    <Param Name=""clearMode"" Type=""string"">
				      <Value>0</Value>
				    </Param>
				    <Param Name=""ctrlName"" Type=""string"">
				      <Value>1.status</Value>
				    </Param>
				    <Param Name=""mode"" Type=""string"">
				      <Value>2</Value>
				    </Param>
				</Function>
			</Functions>"
		},
	};
}
