using System;
using System.Collections.Generic;

namespace Allabex.Svod.Utils.Structures
{
    /// <summary>
    /// The tables of a saved report form (the report screen of the second generation), each as its
    /// description gives it.
    /// </summary>
    [Serializable]
    public class TableDescriptionCollection : List<TableDescriptionCollection.TableDescription>
    {
        /// <summary>
        /// A table of the report form: its link, order (a sub-table is opened by its order), name and the
        /// dictionaries of its groups and of its sidewall (the heading columns of its rows).
        /// </summary>
        [Serializable]
        public class TableDescription
        {
            public int TableLink { get; set; }

            /// <summary>Order of the table in the form.</summary>
            public int Order { get; set; }

            public string Name { get; set; }

            /// <summary>Link of the dictionary of the groups of rows (null: the table has no groups).</summary>
            public int? GroupDictionLink { get; set; }

            /// <summary>Link of the dictionary of the sidewall (null: the table has no sidewall dictionary).</summary>
            public int? SidewallDictionLink { get; set; }
        }
    }
}
