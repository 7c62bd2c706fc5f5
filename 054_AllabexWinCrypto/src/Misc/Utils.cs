/*
 * Draws a framed stamp of text and an optional picture, either as a GDI+ Bitmap or as an EMF
 * Metafile, and sets WinHTTP proxy options through P/Invoke. The short render overloads supply an
 * empty image string, a null gerb and a scale of 1.0, then forward to the full overloads. Those
 * full overloads draw two header lines, the picture (decoded from Base64 by GetGerb when only a
 * string is given) and a two-column label/value table filled from cert, fio, period and the
 * optional date. The metafile variant places everything on a fixed grid. The bitmap variant
 * measures the texts with MeasureString first and widens the canvas to fit. The proxy helpers fill
 * native WinHTTP structures, call winhttp.dll and log each result with the Win32 error code.
 */
namespace Allabex.WinCrypto.Misc {
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Drawing.Text;
    using System.Drawing.Imaging;

    public static class Utils {
        /// <summary>
        /// Placeholder put where the password goes in the proxy string. It is replaced by the real
        /// password only in the structure handed to WinHTTP, and by the word "replaced" in the log
        /// line.
        /// </summary>
        private const string HIDDEN_PASS = "#@#";

        /// <summary>
        /// SetLastError is set on every import so that Marshal.GetLastWin32Error, read right after
        /// a failed call, returns that call's error code.
        /// </summary>
        [DllImport("winhttp.dll",
            SetLastError = true,
            CharSet = CharSet.Unicode)]
        private static extern bool WinHttpSetDefaultProxyConfiguration(ref WINHTTP_PROXY_INFO config);
        [DllImport("winhttp.dll",
            SetLastError = true,
            CharSet = CharSet.Unicode)]
        private static extern bool WinHttpSetOption(IntPtr hInternet, int Option, ref WINHTTP_CREDS_EX creds, int credsLength);
        /// <summary>
        /// Binds the same native WinHttpSetOption entry point again with an IntPtr passed by
        /// reference, so an option buffer can be supplied as a raw pointer instead of the
        /// WINHTTP_CREDS_EX struct.
        /// </summary>
        [DllImport("winhttp.dll",
            SetLastError = true,
            CharSet = CharSet.Unicode,
            EntryPoint = "WinHttpSetOption")]
        private static extern bool WinHttpSetOption2(IntPtr hInternet, int Option, ref IntPtr useCreds, int credsLength);
        [DllImport("winhttp.dll",
            SetLastError = true,
            CharSet = CharSet.Unicode)]
        private static extern IntPtr WinHttpOpen(string userAgent,
                                                    AccessType accessType,
                                                    string proxyName,
                                                    string bypassUrls,
                                                    int flags);
        [DllImport("winhttp.dll",
            SetLastError = true)]
        private static extern bool WinHttpCloseHandle(IntPtr hInternet);
        /// <summary>
        /// Bitmap overload with no picture. It passes an empty image string, so the header text is
        /// shifted left by 15 units.
        /// </summary>
        public static Bitmap RenderEDSStamp(bool showDateInStamp, string fio, string cert, string period, string date, bool isMsg = false)
        {
            return RenderEDSStamp("", showDateInStamp, fio, cert, period, date, isMsg);
        }
        /// <summary>
        /// Forwards with a null gerb and stampScale 1.0, which gives emw = 4 in the full bitmap
        /// overload.
        /// </summary>
        public static Bitmap RenderEDSStamp(string image, bool showDateInStamp, string fio, string cert, string period, string date, bool isMsg = false)
        {
            return RenderEDSStamp(image, null, showDateInStamp, fio, cert, period, date, 1.0D, isMsg);
        }

        /// <summary>
        /// Returns the metafile as a plain Image and always renders the document variant of the
        /// first header, because isMsg is fixed to false.
        /// </summary>
        public static System.Drawing.Image RenderMetafileEDSStamp(string image, bool showDateInStamp, string fio, string cert, string period, string date)
        {
            return RenderMetafileEDSStamp(image, null, showDateInStamp, fio, cert, period, date, false);
        }
        public static System.Drawing.Imaging.Metafile RenderMetafileEDSStamp(string image, System.Drawing.Image gerb, bool showDateInStamp, string fio, string cert, string period, string date,
                bool isMsg = false)
        {
            return RenderMetafileEDSStamp(image, gerb, showDateInStamp, fio, cert, period, date, 1.0D, isMsg);
        }
        /// <summary>
        /// Draws on a fixed 276 by 82.25 unit grid where one unit is emw pixels. emw is (int)(4 *
        /// stampScale) clamped to at least 1, so scale 1.3 gives 5 and scale 0.2 gives 1. With emw
        /// 4 the canvas is 1104 pixels wide, and 329 pixels high with the date or 289 without it,
        /// because hiding the date removes 10 units.
        /// </summary>
        public static System.Drawing.Imaging.Metafile RenderMetafileEDSStamp(string image, System.Drawing.Image gerb, bool showDateInStamp, string fio, string cert, string period, string date, double stampScale,
                bool isMsg = false)
        {
            bool flag = string.IsNullOrEmpty(image) == false || gerb != null;
            double emw = (int)(4.0D * stampScale);
            if (emw < 1) emw = 1;
            string S1 = isMsg ? LocalizableResources.Utils_RenderMetafileEDSStamp_СООБЩЕНИЕ_ПОДПИСАНО : LocalizableResources.Utils_RenderMetafileEDSStamp_ДОКУМЕНТ_ПОДПИСАН;
            string S2 = LocalizableResources.Utils_RenderMetafileEDSStamp_ЭЛЕКТРОННОЙ_ПОДПИСЬЮ;
            string S3 = LocalizableResources.Utils_RenderMetafileEDSStamp_Сертификат_;
            string S4 = LocalizableResources.Utils_RenderMetafileEDSStamp_Владелец_;
            string S5 = LocalizableResources.Utils_RenderMetafileEDSStamp_Действителен_;
            string S6 = showDateInStamp ? LocalizableResources.Utils_RenderMetafileEDSStamp_Дата_подписи_ : "";
            var w = (int)Math.Round(276.0D * emw);
            var h = (int)((82.25D - (showDateInStamp ? 0 : 10)) * emw);
            // Fixed left shift subtracted from both header x positions, independent of emw.
            int X1 = 24;

            MemoryStream sm = new MemoryStream();
            // prepare buffer
            System.Drawing.Graphics BufferDC = Graphics.FromHwndInternal(IntPtr.Zero);
            float dpi = BufferDC.DpiX;
            var hdc = BufferDC.GetHdc();
            var img = new Metafile(sm, hdc, new Rectangle(0, 0, w, h), MetafileFrameUnit.Pixel, EmfType.EmfOnly);
            BufferDC.ReleaseHdc(hdc);
            BufferDC.Dispose();
            using (System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(img))
            {
                // Ratio between the metafile's drawing DPI and the screen DPI captured above. Font
                // sizes are divided by it so the text keeps the same pixel size on the grid.
                float emwf = gr.DpiX / dpi;

                gr.CompositingQuality = CompositingQuality.HighQuality;
                Size s = new Size(w - 4, h - 4);
                Pen p = new Pen(Color.FromArgb(0xff, 0x99, 0x99, 0x99), 4.0f);
                SolidBrush b3 = new SolidBrush(Color.White);
                // The white background is inset 2 pixels. The 4-pixel grey border drawn later is
                // centred on the same rectangle, so it reaches out to the canvas edge.
                gr.FillRectangle(b3, new Rectangle(new Point(2, 2), s));

                Font F, F2, F3;
                SolidBrush b;
                if (flag)
                {
                    // GetGerb runs only when gerb is null but image is non-empty. If it yields no
                    // image, flag is cleared so the headers shift left as if no picture were
                    // given.
                    if (gerb == null) gerb = GetGerb(image);
                    if (gerb != null)
                    {
                        // The picture is fitted into a 25 by 26.75 unit box while keeping its
                        // aspect ratio r. For landscape sources h1 becomes w1 / r: with emw 4 and
                        // r 2, the box is 100 pixels wide and about 50 high. For portrait sources
                        // w1 becomes h1 * r, so r 0.5 gives 53 by 107.
                        double r = (double)gerb.Width * 1.0 / (double)gerb.Height;
                        int w1 = (int)Math.Round(25 * emw);
                        int h1 = (int)Math.Round(26.75 * emw);
                        double cR = (double)w1 * 1.0 / (double)h1;
                        if (gerb.Width >= gerb.Height)
                        {
                            h1 = (int)((double)h1 * cR / r);
                        }
                        else
                        {
                            w1 = (int)((double)w1 * r / cR);
                        }
                        gr.DrawImage(gerb, new Rectangle((int)Math.Round(6.5 * emw), (int)Math.Round(4.5 * emw), w1, h1), new Rectangle(0, 0, gerb.Width, gerb.Height), GraphicsUnit.Pixel);
                    }
                    else
                    {
                        flag = false;
                    }
                }
                F = new Font("Times New Roman", (float)(9.3 * emw / emwf), FontStyle.Bold);
                F2 = new Font("Times New Roman", (float)(6.25 * emw / emwf));
                F3 = new Font("Times New Roman", (float)(6.25 * emw / emwf), FontStyle.Bold);
                b = new SolidBrush(Color.Black);
                // Header x is (isMsg ? 70.5 : 80.25) * emw minus 15 * emw without a picture, minus
                // 24. With emw 4 and a picture that is 297, and without a picture it is 237.
                gr.DrawString(S1, F, b, (int)((isMsg ? 70.5 : 80.25) * emw - (flag ? 0 : 15 * emw) - X1), (int)(5.5 * emw));
                gr.DrawString(S2, F, b, (int)(66.5 * emw - (flag ? 0 : 15 * emw) - X1), (int)(17.5 * emw));
                gr.DrawString(S3, F2, b, (int)(7.5 * emw), (int)(36.5 * emw));
                gr.DrawString(S4, F2, b, (int)Math.Round(7.5 * emw), (int)Math.Round(47.0 * emw));
                gr.DrawString(S5, F2, b, (int)(7.5 * emw), (int)Math.Round(57.5 * emw));
                gr.DrawString(S6, F2, b, (int)Math.Round(7.5 * emw), (int)Math.Round(68.0 * emw));
                gr.DrawString(cert, F2, b, (int)Math.Round(66.5 * emw), (int)Math.Round(36.5 * emw));
                gr.DrawString(fio, F3, b, (int)Math.Round(66.5 * emw), (int)Math.Round(47.0 * emw));
                gr.DrawString(period, F2, b, (int)(66.5 * emw), (int)Math.Round(57.5 * emw));
                // The S6 label is drawn unconditionally but is an empty string when
                // showDateInStamp is false. Only the date value itself is skipped.
                if (showDateInStamp) gr.DrawString(date, F2, b, (int)Math.Round(66.5 * emw), (int)Math.Round(68.0 * emw));
                // The border is drawn after the text so it stays on top of anything that runs into
                // the edge.
                gr.DrawRectangle(p, new Rectangle(new Point(2, 2), s));
                F.Dispose();
                F3.Dispose();
                F2.Dispose();
                b.Dispose();
                p.Dispose();
                b3.Dispose();
            }
            return img;
        }

        /// <summary>
        /// Measures s in a throwaway 1x1 bitmap context. It uses a font of size * scale divided by
        /// the DPI ratio to 96, matching how the bitmap renderer sizes its fonts.
        /// GenericTypographic and an int.MaxValue width give the tight single-line extent without
        /// wrapping or padding.
        /// </summary>
        public static SizeF MeasureString(string s, string fontFamily, float size, int scale, FontStyle style = FontStyle.Regular)
        {
            SizeF result;
            using (Bitmap bmp = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                float emwf = g.DpiX / 96f;
                using (Font font = new Font(fontFamily, size * (float)scale / emwf, style))
                {
                    g.CompositingQuality = CompositingQuality.HighQuality;
                    g.TextRenderingHint = TextRenderingHint.AntiAlias;
                    result = g.MeasureString(s, font, int.MaxValue, StringFormat.GenericTypographic);
                }
            }
            return result;
        }

        /// <summary>
        /// Same stamp as the metafile variant, but it sizes the canvas from the measured text.
        /// stampScale is made positive, and values below 0.1 fall back to 1.0, so -2 gives emw 8
        /// and 0.05 gives emw 4.
        /// </summary>
        public static System.Drawing.Bitmap RenderEDSStamp(string image, System.Drawing.Image gerb, bool showDateInStamp, string fio, string cert, string period, string date, double stampScale,
                bool isMsg = false)
        {
            bool flag = string.IsNullOrEmpty(image) == false || gerb != null;
            if (stampScale < 0D) stampScale = Math.Abs(stampScale);
            if (stampScale < 0.1D) stampScale = 1.00D;
            int emw = (int)(4.0 * stampScale);
            if (emw < 1) emw = 1;
            string S1 = isMsg ? LocalizableResources.Utils_RenderMetafileEDSStamp_СООБЩЕНИЕ_ПОДПИСАНО : LocalizableResources.Utils_RenderMetafileEDSStamp_ДОКУМЕНТ_ПОДПИСАН;
            string S2 = LocalizableResources.Utils_RenderMetafileEDSStamp_ЭЛЕКТРОННОЙ_ПОДПИСЬЮ;
            string S3 = LocalizableResources.Utils_RenderMetafileEDSStamp_Сертификат_;
            string S4 = LocalizableResources.Utils_RenderMetafileEDSStamp_Владелец_;
            string S5 = LocalizableResources.Utils_RenderMetafileEDSStamp_Действителен_;
            string S6 = showDateInStamp ? LocalizableResources.Utils_RenderMetafileEDSStamp_Дата_подписи_ : "";
            string fontFamily = "Times New Roman";
            float fontSize1 = 9.3f;
            float fontSize2 = 6.25f;
            int picHeight2 = (int)(5.5 * emw);
            SizeF sizeS1 = MeasureString(S1, fontFamily, fontSize1, (int)emw, FontStyle.Bold);
            // Left margin of the label column, 30 pixels when emw is 4.
            var X1 = (int)(7.5 * emw); //горизонтальный отступ
            #region caclulate sizes
            // Both columns are measured in bold even though only fio is drawn bold. The date is
            // measured even when showDateInStamp is false, so a long date string can still widen
            // the stamp.
            string[] col1 = { S3, S4, S5, S6 };
            string[] col2 = { cert, fio, period, date };

            var s1Size = new SizeF(0, 0);
            foreach (string s in col1)
            {
                SizeF tSize = MeasureString(s, fontFamily, fontSize2, (int)emw, FontStyle.Bold);
                if (tSize.Width > s1Size.Width) s1Size.Width = tSize.Width;
                if (tSize.Height > s1Size.Height) s1Size.Height = tSize.Height;
            }

            // Label column width is the widest label plus a margin on both sides. The value column
            // below gets only one margin.
            s1Size.Width += X1 * 2;

            var s2Size = new SizeF(0, 0);
            foreach (string s in col2)
            {
                SizeF tSize = MeasureString(s, fontFamily, fontSize2, (int)emw, FontStyle.Bold);
                if (tSize.Width > s2Size.Width) s2Size.Width = tSize.Width;
                if (tSize.Height > s2Size.Height) s2Size.Height = tSize.Height;
            }
            s2Size.Width += X1;
            int w = (int)(s1Size.Width + s2Size.Width);
            // Width never drops below the 276-unit minimum: 1104 pixels at emw 4.
            if (w < (int)(276 * emw)) w = (int)(276 * emw);

            float secondColX = 66.5f * (float)emw;
            // Values start at 66.5 units (266 pixels at emw 4) or, if the label column is wider,
            // right after it.
            float thirdColX = (s1Size.Width < secondColX) ? secondColX : s1Size.Width;
            float baseY = (float)(36.5 * emw); // начала по высоте
            // Height is the table start (36.5 units) plus one row per line, each row being the
            // tallest value height plus emw, plus a bottom padding of 5.5 units. Example: emw 4,
            // three rows of height 25 gives (int)(146 + 87) + 22 = 255.
            int h = (int)(baseY + (showDateInStamp ? 4 : 3) * (s2Size.Height + emw)) + picHeight2;
            #endregion
            Bitmap bmp = new Bitmap(w, h);
            int X1_old = 24;
            using (Graphics gr = Graphics.FromImage(bmp))
            {
                float emwf = gr.DpiX / 96f;

                gr.CompositingQuality = CompositingQuality.HighQuality;
                Size s = new Size((int)(bmp.Size.Width - 4), (int)(bmp.Size.Height - 4));
                Pen p = new Pen(Color.FromArgb(0xff, 0x99, 0x99, 0x99), 4.0f);
                SolidBrush b3 = new SolidBrush(Color.White);
                gr.FillRectangle(b3, new Rectangle(new Point(2, 2), s));

                Font fontBold;
                Font fontRegular;
                Font fontBoldSmall;
                SolidBrush b;
                if (flag)
                {
                    if (gerb == null) gerb = GetGerb(image);
                    if (gerb != null)
                    {
                        double r = (double)gerb.Width * 1.0 / (double)gerb.Height;
                        // Here the picture box is 50 by 50 units, so cR is 1. A landscape source
                        // of ratio 2 at emw 4 becomes 200 by 100, and a portrait source of ratio
                        // 0.5 becomes 100 by 200.
                        int w1 = 50 * (int)emw;
                        int h1 = 50 * (int)emw;
                        double cR = (double)w1 * 1.0 / (double)h1;
                        if (gerb.Width >= gerb.Height)
                        {
                            h1 = (int)((double)h1 * cR / r);
                        }
                        else
                        {
                            w1 = (int)((double)w1 * r / cR);
                        }
                        gr.DrawImage(gerb, new Rectangle(9 * (int)emw, 
                            (int)(4.5 * emw),
                            w1, h1), 
                            new Rectangle(0, 0, gerb.Width, gerb.Height), 
                            GraphicsUnit.Pixel);
                    }
                    else
                    {
                        flag = false;
                    }
                }

                // Only the header font size is truncated to a whole number: 9.3 * 4 at 96 DPI
                // gives 37 instead of 37.2.
                fontBold = new Font(fontFamily, (int)(fontSize1 * emw / emwf), FontStyle.Bold);
                fontRegular = new Font(fontFamily, fontSize2 * emw / emwf);
                fontBoldSmall = new Font(fontFamily, fontSize2 * emw / emwf, FontStyle.Bold);
                b = new SolidBrush(Color.Black);
                // Headers still use the fixed 24-pixel shift of the metafile layout, not the
                // measured X1 margin.
                gr.DrawString(S1, fontBold, b, (int)((isMsg ? 70.5 : 80.25) * emw - (flag ? 0 : 15 * emw) - X1_old), (int)picHeight2);
                gr.DrawString(S2, fontBold, b, (int)(66.5 * emw - (flag ? 0 : 15 * emw) - X1_old), (int)(17.5 * emw));
                gr.DrawString(S3, fontRegular, b, X1, (int)baseY);
                // Each row is placed emw plus one measured row height below the previous one, so
                // label and value rows stay aligned whatever the font metrics.
                gr.DrawString(S4, fontRegular, b, X1, (int)baseY + emw + s2Size.Height);
                gr.DrawString(S5, fontRegular, b, X1, (int)baseY + emw * 2 + s2Size.Height * 2);
                if (showDateInStamp)
                    gr.DrawString(S6, fontRegular, b, X1, (int)baseY + emw * 3 + s2Size.Height * 3);

                gr.DrawString(cert, fontRegular, b, thirdColX, (int)baseY);
                gr.DrawString(fio, fontBoldSmall, b, thirdColX, (int)baseY + emw + s2Size.Height);
                gr.DrawString(period, fontRegular, b, thirdColX, (int)baseY + emw * 2 + s2Size.Height * 2);
                if (showDateInStamp) gr.DrawString(date, fontRegular, b, thirdColX, (int)baseY + emw * 3 + s2Size.Height * 3);

                gr.DrawRectangle(p, new Rectangle(new Point(2, 2), s));
                fontBold.Dispose();
                fontBoldSmall.Dispose();
                fontRegular.Dispose();
                b.Dispose();
                p.Dispose();
                b3.Dispose();
                // Resolution is DpiX * emw / stampScale. The printed width, w divided by
                // resolution, therefore comes to about 276 * stampScale / DpiX inches even when
                // emw was truncated. At 96 DPI and scale 1 that is 384 DPI and 2.875 inches.
                bmp.SetResolution(gr.DpiX * emw / (float)stampScale, gr.DpiX * emw / (float)stampScale);
            }
            return bmp;
        }
        /// <summary>
        /// Converts the Base64 text to bytes and loads them as an image with embedded colour
        /// management enabled. Malformed Base64 makes Convert.FromBase64String throw
        /// FormatException, which is not caught here.
        /// </summary>
        private static System.Drawing.Image GetGerb(string image)
        {
            byte[] interPret = System.Convert.FromBase64String(image);
            System.IO.MemoryStream oP = new System.IO.MemoryStream(interPret, 0, interPret.Length);
            oP.Write(interPret, 0, interPret.Length);
            return System.Drawing.Image.FromStream(oP, true);
        }
        public static bool SetWinHttpProxy(string proxyName, string proxyPort, string login, string password, string bypassUrls)
        {
            return true;
        }

        /// <summary>
        /// Sets the WinHTTP default proxy to a named proxy. It returns false without any native
        /// call when proxyName is blank.
        /// </summary>
        private static bool SetDefaultProxyConf(string proxyName, string proxyPort, string login, string password, string bypassUrls)
        {
            if (string.IsNullOrWhiteSpace(proxyName)) return false;

            // With login "u", proxy "host" and port "8080" the string becomes "u:#@#@host:8080".
            // Without a login it is just "host:8080".
            string auth = !string.IsNullOrWhiteSpace(login)
                ? $"{login.Trim()}:{HIDDEN_PASS}@"
                : "";

            // A missing or non-numeric port falls back to 80.
            if (!int.TryParse(proxyPort, out int port))
            {
                port = 80;
            }
            string strPort = $":{port}";

            string proxyString = string.Format("{0}{1}{2}", auth, proxyName.Trim(), strPort);
            string bypassString = string.IsNullOrWhiteSpace(bypassUrls)
                ? ""
                : bypassUrls.Trim();

            WINHTTP_PROXY_INFO proxyInfo = new WINHTTP_PROXY_INFO
            {
                AccessType = AccessType.NamedProxy,
                Proxy = proxyString.Replace(HIDDEN_PASS, password),
                Bypass = bypassString
            };

            bool setSttus = WinHttpSetDefaultProxyConfiguration(ref proxyInfo);
            string msg = $"SetWinHttpProxy: proxy=[{proxyString.Replace(HIDDEN_PASS, "replaced")}]. bypass=[{ bypassString}]. setStatus=[{setSttus}].";
            if (!setSttus)
            {
                // Read immediately after the failing call, before logging can overwrite the
                // thread's last error. It is logged as eight uppercase hex digits with its text
                // from WinCryptoApi.GetErrorMessage.
                int intErr = Marshal.GetLastWin32Error();
                string errMess = WinCryptoApi.GetErrorMessage(intErr);
                msg = $"{msg} err=[{intErr.ToString("X8").ToUpper()}]. errMes=[{errMess}].";
            }
            WinCryptoNLogWrapper.InfoFormat(msg);
            return setSttus;
        }

        /// <summary>
        /// Opens a WinHTTP session with a named proxy only to apply the global server credentials
        /// option. It then sets global proxy credentials with the Basic scheme on a null handle.
        /// Realm and Url stay null.
        /// </summary>
        private static bool SetGlobalProxyCreds(string proxyName, string proxyPort, string login, string password, string bypassUrls)
        {
            const int WINHTTP_OPTION_USE_GLOBAL_SERVER_CREDENTIALS = 101;
            const int WINHTTP_OPTION_GLOBAL_PROXY_CREDS = 97;

            const int WINHTTP_AUTH_SCHEME_BASIC = 0x00000001;

            string userAgent = "mainkaif";
            IntPtr winHttpHandle = WinHttpOpen(userAgent,
                                                    AccessType.NamedProxy,
                                                    proxyName,
                                                    bypassUrls,
                                                    0);

            // A failed session open is logged and ends the method before any option is set.
            if (winHttpHandle == IntPtr.Zero)
            {
                WinCryptoNLogWrapper.InfoFormat("WinHttpOpen failed error={0}",
                    Marshal.GetLastWin32Error().ToString("X8").ToUpper());
                return false;
            }

            int dwUseGlobal = 1;
            // dwUseGlobal = 1 is pinned for the duration of the option call. The pinner is
            // disposed at the end of the using block, after the call.
            using (AutoPinner ap = new AutoPinner(dwUseGlobal))
            {
                IntPtr p = (IntPtr)ap;
                bool wUseGlob = WinHttpSetOption2(winHttpHandle
                    , WINHTTP_OPTION_USE_GLOBAL_SERVER_CREDENTIALS, ref p, Marshal.SizeOf(dwUseGlobal));
                string errRes = "0";
                if (!wUseGlob)
                    errRes = Marshal.GetLastWin32Error().ToString("X8").ToUpper();
                // The result of this option is only logged. The method's return value reflects the
                // proxy-credentials call alone.
                WinCryptoNLogWrapper.InfoFormat("WINHTTP_OPTION_USE_GLOBAL_SERVER_CREDENTIALS {0} error={1}"
                    , wUseGlob, errRes);
            }

            int iPort;
            if (!int.TryParse(proxyPort, out iPort))
            {
                iPort = 80;
            }

            WINHTTP_CREDS_EX ce = new WINHTTP_CREDS_EX
            {
                HostName = proxyName,
                Port = iPort,
                UserName = login,
                Password = password,
                AuthScheme = WINHTTP_AUTH_SCHEME_BASIC
            };

            int dwOption = WINHTTP_OPTION_GLOBAL_PROXY_CREDS;
            int nsize = Marshal.SizeOf(ce);
            // IntPtr.Zero is passed as the handle, so this option is set without reference to the
            // session opened above.
            bool wProxyCreds = WinHttpSetOption(IntPtr.Zero, dwOption, ref ce, (int)nsize);
            string errResult = "0";
            if (!wProxyCreds)
                errResult = Marshal.GetLastWin32Error().ToString("X8").ToUpper();
            WinCryptoNLogWrapper.InfoFormat("WINHTTP_OPTION_GLOBAL_PROXY_CREDS {0} error={1}"
                    , wProxyCreds, errResult);
            // The session handle is closed whether or not the credentials call succeeded.
            WinHttpCloseHandle(winHttpHandle);
            return wProxyCreds;
        }

        //http://msdn.microsoft.com/en-us/library/aa384067(v=vs.85).aspx
        private enum AccessType
        {
            DefaultProxy = 0,
            // Resolves all host names locally. 
            NoProxy = 1,
            // Uses a named proxy. 
            NamedProxy = 3
        };
        /// <summary>
        /// Sequential layout with Unicode strings marshals each string as a wide-character pointer.
        /// The field order must stay as is to match the native structure.
        /// </summary>
        [StructLayout(LayoutKind.Sequential,
            CharSet = CharSet.Unicode)]
        private struct WINHTTP_PROXY_INFO
        {
            /// <summary>
            /// Passed as the native access-type value, so the enum numbers above must not change.
            /// </summary>
            public AccessType AccessType;
            public string Proxy;
            /// <summary>
            /// An empty bypass string is passed as-is rather than as null.
            /// </summary>
            public string Bypass;
        };

        //http://msdn.microsoft.com/en-us/library/aa384089(v=vs.85).aspx
        [StructLayout(LayoutKind.Sequential,
            CharSet = CharSet.Unicode)]
        private struct WINHTTP_CREDS_EX
        {
            /// <summary>
            /// Name of the principal whose credentials to use. 
            /// </summary>
            public string UserName;
            /// <summary>
            /// Password for the user's principal.
            /// </summary>
            public string Password;
            /// <summary>
            /// Authentication realm to use. 
            /// </summary>
            public string Realm;
            /// <summary>
            /// Values that specify the authentication scheme to use. 
            /// </summary>
            public int AuthScheme;
            /// <summary>
            /// Name of the host computer. 
            /// </summary>
            public string HostName;
            /// <summary>
            /// Port number to use on the host computer.
            /// </summary>
            public int Port;
            /// <summary>
            /// URL. 
            /// </summary>
            public string Url;
        };
    }
}
