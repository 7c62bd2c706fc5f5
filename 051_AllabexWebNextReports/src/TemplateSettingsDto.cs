/*
 * Render settings for a template, sent as TmRenderRequestDto.TemplateSettings. Every member is a
 * public field rather than a property, and sorting appears both as SortListString and as the
 * SortList list.
 */
using Allabex.Reports.DomainModels.QueryEdit.Helper;using System.Collections.Generic;using System;                                                                                                                                       namespace Allabex.WebNext.Reports.Dto.TemplateManager
{

    public class TemplateSettingsDto
    {
        public string SortListString;
        public string DopFields;
        public string DopCond;
        public string TabName;
        public string FileName;
        public bool AddItogField;
        public bool DelDubblString;
        public bool AttachOD;
        public int Viewer;
        public int Format;
         public int PortraitLimit;
         public int A3Limit;
        /// <summary>
        /// No initializer, so this list and SortList stay null unless the JSON or the caller
        /// supplies them.
        /// </summary>
        public List<GroupSettings> GroupList;
        public List<string> SortList;
    }

}
