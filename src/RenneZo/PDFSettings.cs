/*
 * Registers SIMLABPDFSETTINGS, which opens the external tool's PDF template settings through
 * -pdfTemplate.
 */
using Autodesk.AutoCAD.Runtime;

namespace JalraVan
{
    class PDFSettings
    {
        [CommandMethod("SIMLABPDFSETTINGS")]
        public void StartPDFSettings()
        {
            GalsaBex.CGalsaBex.getInstance().CallPdfSettings();
        }
    }
}
