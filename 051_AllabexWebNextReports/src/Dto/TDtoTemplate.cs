/*
 * Holds two template models. TemplateDto is a name and code pair serialized under lower-case JSON
 * keys. TemplateSettingsDto uses public fields for sorting, extra fields and conditions, file and
 * tab names, boolean flags, viewer and format numbers, page limits and group settings.
 */
using System.Collections.Generic;
using Allabex.Reports.DomainModels.QueryEdit.Helper;
using Newtonsoft.Json;

namespace Allabex.WebNext.Reports.Dto
{
    public class TemplateDto
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }
    }

    public class TemplateSettingsDto
    {
        public string SortListString;

        public  string DopFields;

        public string DopCond;

        public string TabName;

        public  string FileName;

        public  bool AddItogField;

        public  bool DelDubblString;
        public bool AttachOD;

        public  int Viewer;

        public  int Format;

        public  int PortraitLimit;

        public  int A3Limit;

        public  List<GroupSettings> GroupList;

        public List<string> SortList;

    }
}
