/*
 * Registers the SIMLABPDFABOUT command, which opens the external tool's about screen.
 */
using Autodesk.AutoCAD.Runtime;

namespace JalraVan
{
    class About
    {
        [CommandMethod("SIMLABPDFABOUT")]
        public void StartAbout()
        {
            GalsaBex.CGalsaBex.getInstance().CallAbout();
        }
    }
}
