/*
 * Writes one imported attribute value into a target row, using the attribute's entry in the
 * ATTRIBUTE_IMPORT dictionary to decide where it goes. The constructor reads the attribute name
 * and four column locations from the template element. SetValue skips blank input and resolves the
 * owning document. It then sends the first value to the integer or string location according to
 * the dictionary entry. Finally it records the entry's form attribute guid in the row.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Allabex.Core.DomainObjects.EOD;
using Allabex.Core.EOD.DomainObjects;
using Allabex.Core.EOD.Models;
using Allabex.Core.EOD.Models.DocumentErrors;
using Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate;
using Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate.Elements;
using Allabex.Svod.DomainObjects.EOD;

namespace Allabex.Svod.DomainPresenters.DocumentTransformer.TransformElements {
	[NameSpace("attribute", "urn:allabex:svod:eod:transform")]
	public class X_Attribute : TransformXContainer, ITransformActionRowLayer {
		const string NAME = "attribute";
		const string ATTR_NAME = "name";
		const string ATTR_GUID_ATTR_FORM = "guid-attr-form";
		const string ATTR_GUID_DICT_ROW = "guid-dict-row";
		const string ATTR_STRING = "string";
		const string ATTR_VALUE = "value";

		readonly string m_attributeName;
		readonly DocNavigator m_guidAttrFormPlace;
		readonly DocNavigator m_guidDictRowPlace;
		readonly DocNavigator m_stringPlace;
		readonly DocNavigator m_valuePlace;


		/// <summary>
		/// Every location attribute is required, and a missing one throws at construction. Each
		/// value is turned into a DocNavigator by an explicit cast.
		/// </summary>
		public X_Attribute(XElement element)
			: base(element) {
			var attributeName = this.Attribute(ATTR_NAME);
			if (attributeName == null)
				throw new Exception("Не указано имя атрибута");
			m_attributeName = attributeName.Value;

			var gaf = this.Attribute(ATTR_GUID_ATTR_FORM);
			if (gaf == null)
				throw new Exception("Не указано расположение guid-attr-form");
			m_guidAttrFormPlace = (DocNavigator)gaf.Value;

			var dr = this.Attribute(ATTR_GUID_DICT_ROW);
			if (dr == null)
				throw new Exception("Не указано расположение guid-dict-row");
			m_guidDictRowPlace = (DocNavigator)dr.Value;

			var str = this.Attribute(ATTR_STRING);
			if (str == null)
				throw new Exception("Не указано расположение STRING");
			m_stringPlace = (DocNavigator)str.Value;

			var val = this.Attribute(ATTR_VALUE);
			if (val == null)
				throw new Exception("Не указано расположение VALUE");
			m_valuePlace = (DocNavigator)val.Value;
		}

		public object[] GetValue(DataRow row, TransformStatus status) {
			return null;
		}

		public void SetValue(DataRow row, object[] values, TransformStatus status) {
			// Null or empty arrays, a null or DBNull first value and an empty string all leave the
			// row untouched, so a blank source value writes no column.
			if (values == null || values.Length == 0 || values[0] == null || values[0] == DBNull.Value
					|| values[0] is string && string.IsNullOrEmpty(values[0] as string))
				return;
			var dataSet = row.Table.DataSet;
			// First() throws if the data set carries no DataSetPropDocSetRef extended property; a
			// null document just ends the call.
			var docRefProp = dataSet.ExtendedProperties.Values.OfType<DataSetPropDocSetRef>().First();
			var document = (SvodEODDocument)docRefProp.Document;
			if (document == null)
				return;
			var dict = X_Dict.GetDict(row, "ATTRIBUTE_IMPORT");
			var dictRows = dict.Rows.Cast<DataRow>().Where(r => m_attributeName.Equals(r["CODE"])).ToList();
			// Exactly one dictionary entry must match the attribute code; zero or several matches
			// both throw.
			if (dictRows.Count != 1)
				throw new Exception("В справочнике атрибутов больше одной записи '" + m_attributeName + "'");
			var val = values[0];
			var dictRow = dictRows[0];
			// TYPE_ATTRIBUTE 0 is handled here. Within it, TYPE_DATA 0 means integer: "42" becomes
			// 42 and goes to the value location, while "4.5" fails conversion. Any other TYPE_DATA
			// sends the value unchanged to the string location.
			if ((byte)dictRow["TYPE_ATTRIBUTE"] == 0) {
				if ((byte)dictRow["TYPE_DATA"] == 0) {
					try {
						val = Convert.ToInt32(val);
					}
					catch (Exception) {
						document.Errors.Add(new TransformError {
							Row = row,
							Text = $"Невозможно привеcти значение атрибута '{m_attributeName}' ({val}) к целому типу",
							Severity = VerifyStatus.Error
						});
						// A failed conversion returns before the form guid is written.
						return;
					}
					m_valuePlace.SetValue(row, val);
				}
				else {
					m_stringPlace.SetValue(row, val);
				}
			}
			else {
				document.Errors.Add(new TransformError {
					Row = row,
					Text = $"Атрибут '{m_attributeName}' ({val}) связан со справочником. Пока не реализовано.",
					Severity = VerifyStatus.Error
				});
			}
			// Reached from both the written and the dictionary-linked branches, so the form guid
			// is set even after the else branch added an error.
			m_guidAttrFormPlace.SetValue(row, dictRow["GUID_ATTRIBUTE_FORM"]);
		}
	}
}
