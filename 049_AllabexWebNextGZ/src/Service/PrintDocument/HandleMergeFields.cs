/*
 * Customizes an Aspose.Words mail merge by reading each merge field's name as a directive followed
 * by colon-separated parameters. FieldMerging switches on the directive: some cases only replace
 * the merged text (declension, number spelling, date format, lower-casing), while others edit the
 * document in place through a DocumentBuilder. The builder, layout collector and layout enumerator
 * are created lazily from the first document seen and then reused, so one instance serves one
 * document's merge. Word forms come from the single engine built in the constructor.
 * ImageFieldMerging covers image fields for the same QR and BARCODE names, and both callbacks log
 * exceptions instead of rethrowing them.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using System.Drawing;
using Aspose.Words;
using Aspose.Words.MailMerging;
using Microsoft.Extensions.Logging;
using Slepov.Russian.Morpher;
using Aspose.Words.Layout;
using Aspose.Words.Fields;
using MKS.BarCodes;
using MKS.Drawing.Extensions;
using Allabex.Utilities;

namespace Allabex.WebNext.GZ.Service.PrintDocument
{
    /// <summary>
    /// Plugged into the merge as the field-merging callback; FieldMerging is implemented explicitly
    /// and ImageFieldMerging implicitly.
    /// </summary>
    public class HandleMergeFields : IFieldMergingCallback
    {
        private ILogger Logger { get; }

        public HandleMergeFields(ILogger logger)
        {
            Logger = logger;
            // One engine instance is shared by ExecuteSklon (MORPHER fields) and the number
            // spelling in PROPIS fields.
            m_склонятель = new Slepov.Russian.Morpher.Склонятель("MORPHER_LICENSE_KEY_PLACEHOLDER");
        }

        /// <summary>
        /// Created on first use from e.Document and never rebuilt, so later calls keep working
        /// against that first document.
        /// </summary>
        private DocumentBuilder m_documentBuilder;
        private readonly Slepov.Russian.Morpher.Склонятель m_склонятель;
        /// <summary>
        /// Used only by BOTTOMSECTIONEND to read page numbers and vertical positions of the two
        /// marker fields.
        /// </summary>
        private Aspose.Words.Layout.LayoutCollector m_layoutCollector;
        private Aspose.Words.Layout.LayoutEnumerator m_layoutEnumerator;

        void IFieldMergingCallback.FieldMerging(FieldMergingArgs e)
        {
            try
            {
                // Element 0 is the directive and the rest are its parameters, for example
                // "QR:code:80" gives directive "QR" and size "80"; a name with no colon just
                // matches no case.
                string[] parts_fieldname = e.DocumentFieldName.Split(':');
                switch (parts_fieldname[0])
                {
                // Pushes the block between the BOTTOMSECTIONSTART and BOTTOMSECTIONEND markers
                // down to the bottom of the page, but only when both markers sit on the same page.
                case "BOTTOMSECTIONEND":
                    if (m_documentBuilder == null)
                    {
                        m_documentBuilder = new DocumentBuilder(e.Document);
                    }
                    if (m_layoutCollector == null)
                    {
                        m_layoutCollector = new Aspose.Words.Layout.LayoutCollector(e.Document);
                    }
                    if (m_layoutEnumerator == null)
                    {
                        m_layoutEnumerator = new Aspose.Words.Layout.LayoutEnumerator(e.Document);
                    }
                    // The two false arguments leave the start marker in place and put the cursor
                    // before it, so its layout position can still be read.
                    m_documentBuilder.MoveToMergeField("BOTTOMSECTIONSTART", false, false);
                    Aspose.Words.Node bottomsectionstart_node = m_documentBuilder.CurrentNode;
                    int bottomsectionstart_pageindex = m_layoutCollector.GetStartPageIndex(bottomsectionstart_node);
                    m_documentBuilder.MoveToMergeField(e.DocumentFieldName, false, false);
                    Aspose.Words.Node bottomsectionend_node = m_documentBuilder.CurrentNode;
                    int bottomsectionend_pageindex = m_layoutCollector.GetStartPageIndex(bottomsectionend_node);
                    // A block already split across pages is not moved; both markers are still
                    // removed below.
                    if (bottomsectionend_pageindex == bottomsectionstart_pageindex)
                    {
                        m_layoutEnumerator.Current = m_layoutCollector.GetEntity(bottomsectionstart_node);
                        float bottomsectionput_y = m_layoutEnumerator.Rectangle.Y;
                        m_layoutEnumerator.Current = m_layoutCollector.GetEntity(bottomsectionend_node);
                        float bottomsectionend_y = m_layoutEnumerator.Rectangle.Y + m_layoutEnumerator.Rectangle.Height;
                        // For example, start Y 300 and end bottom 450 give a block height of 150
                        // points.
                        float bottomsectionheight = bottomsectionend_y - bottomsectionput_y;
                        PageSetup doc_pagesetup = m_documentBuilder.CurrentSection.PageSetup;
                        // Usable height is the page height minus header and footer distances: 842
                        // - 35.4 - 35.4 = 771.2 points.
                        double bottomsectionsize = doc_pagesetup.PageHeight - doc_pagesetup.FooterDistance - doc_pagesetup.HeaderDistance;
                        // The block moves only if its target top (771.2 - 150 = 621.2) is below
                        // its current top (300); Convert.ToInt32 then writes ADVANCE \y 621.
                        if ((bottomsectionsize - bottomsectionheight) > bottomsectionput_y)
                        {
                            // This overload removes the start marker and leaves the cursor where
                            // it was, so the ADVANCE field goes in its place.
                            m_documentBuilder.MoveToMergeField("BOTTOMSECTIONSTART");
                            m_documentBuilder.InsertField(string.Format("ADVANCE \\y {0}", Convert.ToInt32(bottomsectionsize - bottomsectionheight)));
                        }
                    }
                    // These calls remove both markers on every path; if the ADVANCE branch already
                    // removed the start marker, the first call finds nothing to remove.
                    m_documentBuilder.MoveToMergeField("BOTTOMSECTIONSTART");
                    m_documentBuilder.MoveToMergeField(e.DocumentFieldName);
                    break;
                case "HYPERLINK":
                    if (m_documentBuilder == null)
                    {
                        m_documentBuilder = new DocumentBuilder(e.Document);
                    }
                    m_documentBuilder.MoveToMergeField(e.DocumentFieldName);
                    // The hyperlink style is set on the builder before inserting, so the link text
                    // takes that style.
                    m_documentBuilder.Font.StyleIdentifier = Aspose.Words.StyleIdentifier.Hyperlink;
                    // The field value is used both as the shown text and as the link target.
                    m_documentBuilder.InsertHyperlink(e.FieldValue.ToString(), e.FieldValue.ToString(), false);
                    break;
                case "MORPHER":
                {
                    // Expected form is "MORPHER:x:form:flag"; flag "1" declines the whole value,
                    // including any quoted text, as one phrase.
                    if (parts_fieldname.Length > 3 && parts_fieldname[3] == "1")
                    {
                        var pad1 = Convert.ToString(parts_fieldname[2]);
                        e.Text = ExecuteSklon(e.FieldValue.ToString(), pad1);
                    }
                    else
                    {
                        var sl_pos2 = new List<stage>();
                        // Matches from a double quote to the last double quote on the same line,
                        // with at least one character between them, so quoted text is kept as is
                        // while the text around it is declined.
                        string regex = "\\\".*.\\\"";
                        foreach (Match m in Regex.Matches(e.FieldValue.ToString(), regex, RegexOptions.IgnoreCase))
                        {
                            if (m == null)
                                continue;
                            sl_pos2.Add(new stage(m.Value, m.Index));
                        }

                        // Split returns the unquoted pieces between the matches, with an empty
                        // piece before a match that starts the value.
                        var pos_s = Regex.Split(e.FieldValue.ToString(), regex, RegexOptions.IgnoreCase);
                        // True when the text starts outside quotes, so each declined piece goes
                        // before its quoted match instead of after it.
                        bool two_flag = sl_pos2.Count != 0 && sl_pos2[0].iVal != 0;
                        string sm_m =
                            Convert.ToString(e.DocumentFieldName.Split(':')[2]);
                        string rezult_pad = "";
                        int sl_count = 0;
                        // For 'Abc "Q" def' the match is at index 4, so the result is decline("Abc
                        // ") + '"Q"' + decline(" def"). For '"Q" def' the pieces are "" and "
                        // def", giving '"Q"' + decline(" def"). Without quotes, the whole value is
                        // declined once.
                        foreach (string s in pos_s)
                        {
                            if (two_flag && s != "")
                            {
                                rezult_pad += ExecuteSklon(s, sm_m);
                                if (sl_count < sl_pos2.Count)
                                {
                                    rezult_pad += sl_pos2[sl_count].sVal;
                                    sl_count++;
                                }
                            }
                            else
                            {
                                if (sl_count < sl_pos2.Count)
                                {
                                    rezult_pad += sl_pos2[sl_count].sVal;
                                    sl_count++;
                                }

                                if (s != "")
                                {
                                    rezult_pad += ExecuteSklon(s, sm_m);
                                }
                            }
                        }

                        // Appends any quoted matches that no piece consumed, so no quoted text is
                        // lost.
                        while (sl_count < sl_pos2.Count)
                        {
                            rezult_pad += sl_pos2[sl_count].sVal;
                            sl_count++;
                        }

                        e.Text = rezult_pad;
                    }

                    break;
                }
                case "PROPIS":
                {
                    string[] mas = e.DocumentFieldName.Split(':');
                    // The form number in the name counts from 1 and the engine's enum counts from
                    // 0, so "2" becomes 1.
                    int padezh = (Convert.ToInt32(mas[2]) - 1);
                    // The unit word is read before the switch, so a name with only three parts
                    // throws and is logged.
                    string del = mas[3];
                    switch (mas.Count())
                    {
                        case 4:
                            // Four parts mean an integer amount: spelled number plus the unit
                            // word, which is passed by ref and used as the call leaves it.
                            e.Text = m_склонятель.Пропись(Convert.ToInt32(e.FieldValue), ref del, (Slepov.Russian.Morpher.Падеж)padezh) + " " + del;
                            break;
                        case 5:
                        {
                            // Five parts mean a whole and a fractional amount split at a comma or
                            // a point, with spaces removed, so "1 234,5" gives "1234" and "5".
                            string[] vyvod_price = e.FieldValue.ToString().Split(',', '.');
                            for (int i = 0; i < vyvod_price.Length; i++)
                            {
                                vyvod_price[i] = vyvod_price[i].ToString().Replace(" ", "");
                            }
                            string decimal_str = mas[4];
                            // Anything other than exactly two parts, such as "1234" or "1.234,50",
                            // throws and is logged. A name with six or more parts matches neither
                            // case and leaves the text unchanged.
                            if (vyvod_price.Count() != 2)
                            {
                                throw new ArgumentException();
                            }
                            string FirstNumeral = m_склонятель.Пропись(Convert.ToInt32(vyvod_price[0]), ref del, (Slepov.Russian.Morpher.Падеж)padezh);
                            // A single fractional digit is read as tenths, so "5" becomes 50 and
                            // not 5.
                            string SecondNumeral = m_склонятель.Пропись(Convert.ToInt32(vyvod_price[1].Length == 1 ? vyvod_price[1] + "0" : vyvod_price[1]), ref decimal_str, (Slepov.Russian.Morpher.Падеж)padezh);
                            // An empty spelling falls back to the digits "0" or "00", so each
                            // amount still shows.
                            e.Text = (FirstNumeral == "" ? "0" : FirstNumeral) + " " + del + " " + (SecondNumeral == "" ? "00" : SecondNumeral) + " " + decimal_str;
                            break;
                        }
                    }
                    break;
                }
                case "DATEFORMAT":
                    // The cast throws, and is logged, if the value is not a DateTime. Only the
                    // third part of the name is used as the format, so a format containing a colon
                    // is cut short.
                    DateTime ddd = (DateTime)e.FieldValue;
                    e.Text = ddd.ToString(e.DocumentFieldName.Split(':')[2]);
                    break;
                case "FIRST_CHAR_TO_LOW":
                    e.Text = this.FirstCharToLow(e.FieldValue.ToString());
                    break;
                case "QR":
                {
                    // QR size defaults to 52 and is replaced by the third part of the name only if
                    // that part parses as an integer; the same number sets width and height,
                    // because the code is square.
                    int width = 52;
                    if (parts_fieldname.Length > 2
                        && int.TryParse(parts_fieldname[2], out var val))
                    {
                        width = val;
                    }
                    string qr = e.FieldValue.ConvertToString();
                    var barCode = new BarCode
                    {
                        CodeText = qr,
                        Symbology = MKS.BarCodes.Symbology.QRCode,
                        ImageWidth = width,
                        ImageHeight = width,
                        BackColor = Color.White,
                        ForeColor = Color.Black,
                        RotationAngle = 0,
                        DpiX = 300,
                        DpiY = 300,
                        Module = 2,
                        CodeBinaryData = Encoding.UTF8.GetBytes(qr)
                    };

                    // The generated image is converted so that DocumentBuilder can insert it.
                    var qrImage = barCode.BarCodeImage.ConvertToGdiPlusImage();

                    if (m_documentBuilder == null)
                    {
                        m_documentBuilder = new DocumentBuilder(e.Document);
                    }
                    m_documentBuilder.MoveToMergeField(e.DocumentFieldName);
                    // The image replaces the merge field at width by width points; the local image
                    // is disposed right after insertion.
                    m_documentBuilder.InsertImage(qrImage, width, width);
                    qrImage.Dispose();
                }
                    break;
                case "BARCODE":
                {
                    // Barcode defaults are 100 by 20; the third and fourth parts of the name
                    // override width and height independently when they parse.
                    int width = 100;
                    int height = 20;
                    if (parts_fieldname.Length > 2
                        && int.TryParse(parts_fieldname[2], out var val))
                    {
                        width = val;
                    }
                    if (parts_fieldname.Length > 3
                        && int.TryParse(parts_fieldname[3], out var val1))
                    {
                        height = val1;
                    }
                    string strData = e.FieldValue.ConvertToString();
                    // Unlike the QR case, no Symbology is set, so the barcode type is the
                    // library's default.
                    var barCode = new BarCode
                    {
                        CodeText = strData,
                        ImageWidth = width,
                        ImageHeight = height,
                        BackColor = Color.White,
                        ForeColor = Color.Black,
                        RotationAngle = 0f,
                        DpiX = 300,
                        DpiY = 300,
                        Module = 2,
                        CodeBinaryData = Encoding.UTF8.GetBytes(strData)
                    };

                    var barCodeImage = barCode.BarCodeImage.ConvertToGdiPlusImage();

                    if (m_documentBuilder == null)
                    {
                        m_documentBuilder = new DocumentBuilder(e.Document);
                    }
                    m_documentBuilder.MoveToMergeField(e.DocumentFieldName);
                    m_documentBuilder.InsertImage(barCodeImage, width, height);
                    barCodeImage.Dispose();
                }
                    break;
                }
            }
            catch (Exception ex)
            {
                // Any failure inside one field is logged here and the method returns normally.
                Logger.LogError(ex, ex.Message);
            }
        }

        /// <summary>
        /// Only the first character is lower-cased, using the current culture; an empty string
        /// comes back as "".
        /// </summary>
        string FirstCharToLow(string s)
        {
            string s_str = s;
            if (s_str.Length == 0)
                return "";
            string ch = s[0].ToString().ToLower();
            s_str = s_str.Remove(0, 1);
            s_str = s_str.Insert(0, ch);
            return s_str;
        }

        /// <summary>
        /// Analyzes s with the shared engine and returns the form chosen by p; p is lower-cased
        /// first, so both digit codes and word names are accepted.
        /// </summary>
        private string ExecuteSklon(string s, string p)
        {
            IСклоняемое склСлово =
                m_склонятель.Проанализировать(s);
            string SklSl = "";
            switch (p.ToLower())
            {
                case "1":
                case "именительный":
                    SklSl = склСлово.Именительный;
                    break;
                case "2":
                case "родительный":
                    SklSl = склСлово.Родительный;
                    break;
                case "3":
                case "дательный":
                    SklSl = склСлово.Дательный;
                    break;
                case "4":
                case "винительный":
                    SklSl = склСлово.Винительный;
                    break;
                case "5":
                case "творительный":
                    SklSl = склСлово.Творительный;
                    break;
                case "6":
                case "предложный":
                    SklSl = склСлово.Предложный;
                    break;
                // "6.1" and "6.2" are dotted variants of code 6 that choose other properties of
                // the analysis result.
                case "6.1":
                case "предложныйбезпредлога":
                    SklSl = склСлово.ПредложныйБезПредлога;
                    break;
                case "6.2":
                case "где":
                case "местный":
                    SklSl = склСлово.Где;
                    break;
                // An unknown selector returns the input unchanged instead of throwing.
                default:
                    SklSl = s;
                    break;
            }

            return SklSl;
        }

        /// <summary>
        /// Holds one quoted match from the MORPHER regex: the text it matched and where it starts.
        /// Only the first match's index is read, to set two_flag.
        /// </summary>
        private struct stage
        {
            public string sVal;
            public int iVal;

            public stage(string s, int i)
            {
                sVal = s;
                iVal = i;
            }

        }

        /// <summary>
        /// Serves image merge fields with the same QR and BARCODE naming and defaults as the text
        /// path, but leaves sizing and placement to the merge engine. Errors are logged.
        /// </summary>
        public void ImageFieldMerging(ImageFieldMergingArgs e)
        {
            try
            {
                // The colon is required here, so a bare "QR" field name is not handled, unlike the
                // text path, which switches on the first part alone.
                if (e.DocumentFieldName.StartsWith("QR:"))
                {
                    int width = 52;
                    var parts_fieldname = e.DocumentFieldName.Split(':');
                    if (parts_fieldname.Length > 2
                        && int.TryParse(parts_fieldname[2], out var val))
                    {
                        width = val;
                    }
                    string qr = e.FieldValue.ConvertToString();
                    var barCode = new BarCode
                    {
                        CodeText = qr,
                        Symbology = MKS.BarCodes.Symbology.QRCode,
                        ImageWidth = width,
                        ImageHeight = width,
                        BackColor = Color.White,
                        ForeColor = Color.Black,
                        RotationAngle = 0,
                        DpiX = 300,
                        DpiY = 300,
                        Module = 2,
                        CodeBinaryData = Encoding.UTF8.GetBytes(qr)
                    };

                    // The image and its size are handed to the merge engine through e, so this
                    // method neither disposes the image nor moves a builder.
                    e.Image = barCode.BarCodeImage.ConvertToGdiPlusImage();
                    e.ImageWidth = new MergeFieldImageDimension(width);
                    e.ImageHeight = new MergeFieldImageDimension(width);
                }
                else if (e.DocumentFieldName.StartsWith("BARCODE:"))
                {
                    int width = 100; int height = 20;
                    var parts_fieldname = e.DocumentFieldName.Split(':');
                    if (parts_fieldname.Length > 2
                        && int.TryParse(parts_fieldname[2], out var val))
                    {
                        width = val;
                    }
                    if (parts_fieldname.Length > 3
                        && int.TryParse(parts_fieldname[3], out var val1))
                    {
                        height = val1;
                    }
                    string strData = e.FieldValue.ConvertToString();
                    var barCode = new BarCode
                    {
                        CodeText = strData,
                        ImageWidth = width,
                        ImageHeight = height,
                        BackColor = Color.White,
                        ForeColor = Color.Black,
                        RotationAngle = 0f,
                        DpiX = 300,
                        DpiY = 300,
                        Module = 2,
                        CodeBinaryData = Encoding.UTF8.GetBytes(strData)
                    };

                    e.Image = barCode.BarCodeImage.ConvertToGdiPlusImage();
                    e.ImageWidth = new MergeFieldImageDimension(width);
                    e.ImageHeight = new MergeFieldImageDimension(height);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, ex.Message);
            }
        }
    }
}
