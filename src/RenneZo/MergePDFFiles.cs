/*
 * Registers SIMLABPDFMERGE, which starts the external tool with its PDF-merge argument.
 */
using Autodesk.AutoCAD.Runtime;

namespace JalraVan
{
    class MergePDFFiles
    {
        [CommandMethod("SIMLABPDFMERGE")]
        public void StartMerge()
        {
            GalsaBex.CGalsaBex.getInstance().CallMergePdf();
        }
    }
}
