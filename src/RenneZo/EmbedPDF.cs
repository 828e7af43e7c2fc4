/*
 * Registers SIMLABPDFEMBED, which starts the external tool with its PDF-embed argument.
 */
using Autodesk.AutoCAD.Runtime;

namespace JalraVan
{
    class EmbedPDF
    {
        [CommandMethod("SIMLABPDFEMBED")]
        public void StartEmbedPDF()
        {
            GalsaBex.CGalsaBex.getInstance().CallEmbedPdf();
        }
    }
}
