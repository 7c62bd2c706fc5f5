/*
 * Holds one report selection control read from database rows: its link, name, order, dictionary
 * code, parameters, a comma-separated list of selected records and a status text with the selected
 * count. The main constructor reads the control row and builds the record list from links. It then
 * reads properties in one of two schemes chosen by squeryType. Finally it derives Own and Required
 * from the dictionary code and takes the open and close codes from dictParam. SetSqueryProperty
 * later overwrites the selection state and the exclusion flag without touching the other fields.
 */
using System;
using System.Data;
namespace Allabex.Reports
{
	[Serializable]
	public class ReportOtbor
	{
		/// <summary>
		/// Set only at the end of the full constructor, so it stays false after the early return or
		/// when the link-only constructor is used.
		/// </summary>
		private bool fill;
		private int m_link;
		private int m_otbor_selected;
		private string m_name;
		private int m_orders;
		private int m_link_self;
		private int m_link_state;
		private string m_otbor_dictionary;
		private string m_otbor_code;
		private string m_otbor_close_code;
		private string m_otbor_open_code;
		private string m_otbor_parameters;
		private string m_otbor_value;
		private bool m_otbor_check;
		private string m_otbor_links = "";
		private bool m_excluding;
		private bool m_enabled = true;
		/// <summary>
		/// Own stays -1 unless the constructor matches one of the three account-type dictionaries,
		/// which sets it to 1. Required goes from -1 to 4, 3, 2 or 1 depending on the dictionary
		/// code.
		/// </summary>
		private int m_own = -1;
		public int Own
		{
			get
			{
				return this.m_own;
			}
		}
		private int m_required = -1;
		public bool Enabled
		{
			get
			{
				return this.m_enabled;
			}
			set
			{
				this.m_enabled = value;
			}
		}
		public int Required
		{
			get
			{
				return this.m_required;
			}
		}
        public ReportOtbor(DataRow otbor, DataRow[] otborProperties, bool squeryType, DataTable links, DataRow dictParam)
		{
			// On missing input the object keeps its defaults: m_enabled true, m_own and m_required
			// -1, and the other fields unset.
			if (otbor == null || otborProperties == null || otborProperties.Length == 0)
			{
				ReportProject.Logger.Error("Данные по контролу отчета незаполнены!");
				return;
			}
			this.m_link = Convert.ToInt32(otbor["link"]);
			this.m_name = otbor["name"].ToString();
			this.m_orders = Convert.ToInt32(otbor["orders"]);
			this.m_link_self = Convert.ToInt32(otbor["link_self"]);
			if (links != null)
			{
				string text = string.Format("Отобрано элементов:{0}", links.Rows.Count);
				if (links.Rows.Count == 0)
				{
					text = "Не отобрано";
				}
				this.m_otbor_value = text;
				this.m_otbor_check = (links.Rows.Count > 0);
				// Builds a list such as "12,15,31," and the trim below turns it into "12,15,31".
				// With no rows the list stays empty.
				foreach (DataRow dataRow in links.Rows)
				{
					this.m_otbor_links = this.m_otbor_links + dataRow["record"] + ",";
				}
				this.m_otbor_links = this.m_otbor_links.TrimEnd(new char[]
				{
					','
				});
			}
			else
			{
				this.m_otbor_value = "Не отобрано";
				this.m_otbor_check = false;
			}
			// m_link_state is read only in this mode. The two property readers take the dictionary
			// and the parameters from different prop_code names, and they build m_otbor_code
			// either from SQUERY_KEY or from the order number alone.
			if (squeryType)
			{
				this.m_link_state = Convert.ToInt32(otbor["link_state"]);
				this.SetSqueryOtborProperty(otborProperties);
			}
			else
			{
				this.SetQueryOtborProperty(otborProperties);
			}
            // Relies on m_otbor_dictionary having been set by the property reader above. Names
            // containing either of the listed words skip the Own and Required setting for these
            // dictionaries.
            if ((this.m_otbor_dictionary.Trim().ToUpper() == "DICTIONARY_PERSONAL_ACCOUNT" || this.m_otbor_dictionary.Trim().ToUpper() == "DICTIONARY_ACCOUNT"
               || this.m_otbor_dictionary.Trim().ToUpper() == "DICTIONARY_CORR") && !m_name.ToLower().Contains("бюджет") && !m_name.Contains("Поставщики"))
			{
				this.m_own = 1;
				switch (this.m_otbor_dictionary.Trim().ToUpper())
				{
					case "DICTIONARY_PERSONAL_ACCOUNT":
						this.m_required = 4;
						break;
					case "DICTIONARY_ACCOUNT":
						this.m_required = 3;
						break;
					case "DICTIONARY_CORR":
						this.m_required = 2;
						break;
				}
			}
            // This dictionary sets Required to 1 whatever the name is, and leaves Own unchanged.
            if (this.m_otbor_dictionary.Trim().ToUpper() == "DICTIONARY_BACCOUNT")
			{
				this.m_required = 1;
            }

			this.m_otbor_open_code = dictParam["opencode"].ToString();
			this.m_otbor_close_code = dictParam["closecode"].ToString();
			this.fill = true;
		}
		public ReportOtbor(int link)
		{
			this.m_link = link;
		}
		private void SetQueryOtborProperty(DataRow[] otborProperties)
		{
			foreach (DataRow dataRow in otborProperties)
			{
				switch (dataRow["prop_code"].ToString().Trim().ToUpper())
				{
					case "QUERY_OTBOR_FIELD":
						this.m_otbor_parameters = dataRow["value"].ToString();
						break;
					case "QUERY_OTBOR_DICTIONARY_CODE":
						this.m_otbor_dictionary = dataRow["value"].ToString();
						break;
				}
			}
			// For example, orders 3 gives the code "otbor3".
			this.m_otbor_code = "otbor" + this.m_orders;
		}
		private void SetSqueryOtborProperty(DataRow[] otborProperties)
		{
			foreach (DataRow dataRow in otborProperties)
			{
				switch (dataRow["prop_code"].ToString().Trim().ToUpper())
				{
					case "SQUERY_KEY":
						// Strips every '@' and appends the order number, so "@acc" with orders 3
						// gives "acc3".
						this.m_otbor_code = dataRow["value"].ToString().Replace("@", "") + this.m_orders;
						break;
					case "SQUERY_OTBOR_DICTIONARY":
						this.m_otbor_dictionary = dataRow["value"].ToString();
						break;
					case "SQUERY_DICT_WHERE":
						this.m_otbor_parameters = dataRow["value"].ToString();
						break;
					case "SQUERY_OTBOR_INV":
						// Only the exact text "1" marks the control as excluding.
						this.m_excluding = (dataRow["value"].ToString() == "1");
						break;
				}
			}
		}
        /// <summary>
        /// Unlike the constructor, this method clears m_otbor_links before rebuilding it, so
        /// earlier records don't remain. When links is null, the previous list is kept while the
        /// status text and the check flag are reset.
        /// </summary>
        public void SetSqueryProperty(DataRow otbor, DataRow[] otborProperties, DataTable links)
		{
			// Stores the given row's link apart from m_link; SelectedUserSquery returns it.
			this.m_otbor_selected = Convert.ToInt32(otbor["link"]);
			foreach (DataRow dataRow in otborProperties)
			{
				if (dataRow["prop_code"].ToString().Trim().ToUpper() == "SQUERY_OTBOR_INV")
				{
					this.m_excluding = (dataRow["value"].ToString() == "1");
				}
			}
			if (links != null)
			{
				string text = string.Format("Отобрано элементов:{0}", links.Rows.Count);
				if (links.Rows.Count == 0)
				{
					text = "Не отобрано";
				}
				this.m_otbor_value = text;
				this.m_otbor_check = (links.Rows.Count > 0);
                this.m_otbor_links = "";
                foreach (DataRow dataRow2 in links.Rows)
                {
                    this.m_otbor_links = this.m_otbor_links + dataRow2["record"] + ",";
                }
                this.m_otbor_links = this.m_otbor_links.TrimEnd(new char[]
                {
                    ','
                });
			}
			else
			{
				this.m_otbor_value = "Не отобрано";
				this.m_otbor_check = false;
			}
		}
		public int Orders()
		{
			return this.m_orders;
		}
		public int Link()
		{
			return this.m_link;
		}
		public string Name()
		{
			return this.m_name;
		}
		public string Code()
		{
			return this.m_otbor_code;
		}
		public string Value()
		{
			return this.m_otbor_value;
		}
		public string SelectedLinks
		{
			get
			{
				return this.m_otbor_links;
			}
			set
			{
				this.m_otbor_links = value;
			}
		}
		public bool Excluding
		{
			get
			{
				return this.m_excluding;
			}
			set
			{
				this.m_excluding = value;
			}
		}
		public string DictCode()
		{
			return this.m_otbor_dictionary;
		}
		public string AddParametrs()
		{
			return this.m_otbor_parameters;
		}
		public string CloseCode()
		{
			return this.m_otbor_close_code;
		}
		public string OpenCode()
		{
			return this.m_otbor_open_code;
		}
		public int SelectedUserSquery()
		{
			return this.m_otbor_selected;
		}
	}
}
