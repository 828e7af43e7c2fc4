/*
 * Registers two commands that open help in the external tool: SIMLABPDFHELPSETTINGS for the
 * pdfsettings topic and SIMLABPDFHELPDESIGNER for the designer topic.
 */
using Autodesk.AutoCAD.Runtime;

namespace JalraVan
{
    class HelpSettings
    {
        [CommandMethod("SIMLABPDFHELPSETTINGS")]
        public void StartHelpSettings()
        {
            GalsaBex.CGalsaBex.getInstance().CallHelp("pdfsettings");
        }
    }

    class HelpDesigner
    {
        [CommandMethod("SIMLABPDFHELPDESIGNER")]
        public void StartHelpDesigner()
        {
            GalsaBex.CGalsaBex.getInstance().CallHelp("designer");
        }
    }
}
