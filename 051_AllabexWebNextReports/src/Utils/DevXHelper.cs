/*
 * Reads report field settings from XML into SystemFieldElement entries and maps file names to
 * DevExpress spreadsheet and rich-edit formats. GetSystemFieldElements turns each "detail" element
 * into one entry filled from its child elements. When an entry's method names a print-document
 * action, it adds four renamed copies, each tagged with a different PrintDocMenuEnum value. The
 * two format helpers are string extension methods that look only at the file extension, ignoring
 * case, and fall back to a default format.
 */
using DevExpress.Spreadsheet;
using Allabex.DXCellConvert;
using Allabex.Reports.DomainObjects.ReportManager.TaskArguments.ExecSqueryParams;
using Allabex.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace Allabex.WebNext.Reports.Utils
{
    public static class DevXHelper
    {
        /// <summary>
        /// Entries come back in document order, with any print-document copies placed right after
        /// their source entry.
        /// </summary>
        public static List<SystemFieldElement> GetSystemFieldElements(string xmlText)
        {
            List<SystemFieldElement> res = new List<SystemFieldElement>();
            // Any failure, such as malformed XML, ends parsing
            // silently and returns only the entries collected before it; callers never see an
            // exception.
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(new StringReader(xmlText));
                // GetElementsByTagName matches "detail" elements at any depth, not only under the
                // root.
                XmlNodeList nodes = xmlDoc.GetElementsByTagName("detail");
                
                for (int i = 0; i < nodes.Count; i++)
                {
                    if (nodes[i] != null)
                    {
                        var item = new SystemFieldElement
                        {
                            Name = ((XmlElement)nodes[i]).GetAttribute("name")
                        };

                        // Each child is cast to XmlElement, so a text or comment child throws, and
                        // the catch above ends parsing at that point.
                        foreach (XmlElement child in nodes[i].ChildNodes)
                        {
                            if(child.Name == "add_group")
                            {
                                // If a child name repeats, add_group, method, squery_code and
                                // link_field each keep the last value.
                                item.AddGroup = child.GetAttribute("value");
                            }
                            if(child.Name == "add_nastr")
                            {
                                // Repeated add_nastr children are joined with commas, so values
                                // "a" and "b" give "a,b"; an empty first value is replaced by the
                                // next one.
                                if(String.IsNullOrEmpty(item.AddNastr))
                                    item.AddNastr = child.GetAttribute("value");
                                else
                                    item.AddNastr += "," + child.GetAttribute("value");
                            }
                            if(child.Name == "add_values")
                            {
                                string code = child.GetAttribute("code");
                                // The Replace calls run in order and turn the markers "•1" and
                                // "•3" into "{" and "•2" and "•4" into "}".
                                string value = child.GetAttribute("value").Replace("•1", "{").Replace("•2", "}").Replace("•3", "{").Replace("•4", "}");
                                item.AddValueDict ??= new Dictionary<string, string>();
                                // A repeated code within one detail keeps the last value.
                                item.AddValueDict[code] = value;
                            }
                            if(child.Name == "method")
                            {
                                item.Method = child.GetAttribute("value");
                            }
                            if(child.Name == "squery_code")
                            {
                                item.SqueryCode = child.GetAttribute("value");
                            }
                            if(child.Name == "link_field")
                            {
                                item.LinkField = child.GetAttribute("value");
                            }
                        }
                        // The entry is added before its PrintDocMenu is set, but the list holds
                        // the same object, so the later assignment still shows in the result.
                        res.Add(item);

                        // If Method was never set by a "method" child, the entry is kept as is
                        // and parsing goes on with the next detail.
                        if (item.Method != null && item.Method.ToUpper().Contains("PRINT_DOC"))
                        {
                            // The method match ignores case, so "print_doc" also qualifies. This
                            // is set before the copies are made, and each copy then replaces it
                            // with its own menu value and a fixed display name.
                            item.PrintDocMenu = PrintDocMenuEnum.PrintDoc_Open;

                            var item3 = item.GetCopy();
                            item3.PrintDocMenu = PrintDocMenuEnum.PrintDocToAllDocuments;
                            item3.Name = "Открыть в общем просмотре";
                            res.Add(item3);

                            var item4 = item.GetCopy();
                            item4.PrintDocMenu = PrintDocMenuEnum.PrintDocRelatedDocuments;
                            item4.Name = "Связи документов";
                            res.Add(item4);
                            
                            var item5 = item.GetCopy();
                            item5.PrintDocMenu = PrintDocMenuEnum.PrintDocOpenStructure;
                            item5.Name = "Выгрузка структуры документа";
                            res.Add(item5);

                            var item2 = item.GetCopy();
                            item2.PrintDocMenu = PrintDocMenuEnum.PrintDoc_Download;
                            item2.Name = "Открыть документ";
                            res.Add(item2);
                        }
                    }
                }
            }
            catch
            {

            }
            return res;
        }

        /// <summary>
        /// "Report.XLS" gives "xls" and then Xls. A name with no extension gives an empty string
        /// and falls to Xlsx, as does any extension not listed. A null name makes Path.GetExtension
        /// return null, and Replace then throws.
        /// </summary>
        public static DocumentFormat GetSpreadsheetDocumentFormat(this string fileName)
        {
            string extension = Path.GetExtension(fileName);
            extension = extension.Replace(".", "").ToLower();
            DocumentFormat documentFormat;
            switch (extension)
            {
                case "xls":
                    documentFormat = DocumentFormat.Xls;
                    break;
                case "xlsx":
                    documentFormat = DocumentFormat.Xlsx;
                    break;
                case "xlt":
                    documentFormat = DocumentFormat.Xlt;
                    break;
                case "xltx":
                    documentFormat = DocumentFormat.Xltx;
                    break;
                default:
                    documentFormat = DocumentFormat.Xlsx;
                    break;
            }

            return documentFormat;
        }

        public static DevExpress.XtraRichEdit.DocumentFormat GetRichEditDocumentFormat(this string fileName)
        {
            // Only ".rtf", in any case, maps to Rtf. Every other extension, including ".docx", is
            // read as plain text.
            if (Path.GetExtension(fileName).Replace(".", "").ToLower() == "rtf") return DevExpress.XtraRichEdit.DocumentFormat.Rtf;

            return DevExpress.XtraRichEdit.DocumentFormat.PlainText;
        }
    }
}
