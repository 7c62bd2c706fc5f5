// Stands in for the GhostScript wrapper library's PDF-to-image converter (see GhostScript.csproj):
// it renders one page of the PDF with the Ghostscript program.
using System;
using System.Diagnostics;

namespace GhostScript
{
    public class Pdf2Image
    {
        private readonly string pdfFileName;

        public Pdf2Image(string pdfFileName)
        {
            this.pdfFileName = pdfFileName;
            Settings = new Pdf2ImageSettings();
        }

        public Pdf2ImageSettings Settings { get; private set; }

        /// <summary>
        /// Renders page pageNumber (from 1) of the PDF into the image file outputFileName.
        /// </summary>
        public void Convert(int pageNumber, string outputFileName)
        {
            var device = Settings.ImageFormat == ImageFormat.PNG ? "png16m" : "jpeg";
            var info = new ProcessStartInfo("gs",
                string.Format("-q -dSAFER -dBATCH -dNOPAUSE -sDEVICE={0} -r{1} -dFirstPage={2} -dLastPage={2} -sOutputFile=\"{3}\" \"{4}\"",
                    device, Settings.Dpi, pageNumber, outputFileName, pdfFileName))
            {
                UseShellExecute = false,
                RedirectStandardError = true
            };
            using (var process = Process.Start(info))
            {
                var error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new Exception(string.Format("Ghostscript: {0}", error));
            }
        }
    }
}
