/*
 * Holds in one value the codes, file lists, template names, errors and Aspose.Words documents that
 * go with a print template.
 */
namespace Allabex.WebNext.GZ.Service.PrintDocument
{
    using Aspose.Words;
    using Allabex.Core.WebNext.Dto;
    using System.Collections.Generic;
    
    /// <summary>
    /// As a struct, assignment copies the int and string fields, but every copy shares the same
    /// List objects and InsertNode.
    /// </summary>
    public struct TemplateInformation
    {
        public int Link;
        public string DocCode;
        public string NeedDocCode;
        public string MethodCode;
        public string FileCode;
        public Node InsertNode;
        public List<string> ServicePath;
        public List<UploadFileInfo> Ufis;
        public List<string> TemplateName;
        public List<string> Error;
        public List<Document> Doc;
    }
}
