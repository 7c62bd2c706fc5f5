/*
 * Mutable struct of template data: a copy duplicates the scalar fields, but its lists and the
 * Aspose.Words node stay shared between copies.
 */
using Aspose.Words;
using System.Collections.Generic;
using Allabex.Core.WebNext.Dto;

namespace GalmeLin;

public struct TemplateInformation
{
    public int link;
    public string docCode;
    public string needDocCode;
    public string methodCode;
    public string fileCode;
    public Node insertNode;
    public List<string> servicepath;
    public List<UploadFileInfo> ufis;
    public List<string> templateName;
    public List<string> error;
    public List<Document>? doc;
}
