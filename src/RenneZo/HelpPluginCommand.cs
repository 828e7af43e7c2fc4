/*
 * Registers SIMLABPDFHELPPLUGIN, which opens the external tool's help on the plugin topic.
 */
using Autodesk.AutoCAD.Runtime;

namespace JalraVan
{
    class HelpPlugin
    {
        [CommandMethod("SIMLABPDFHELPPLUGIN")]
        public void StartHelpPlugin()
        {
            GalsaBex.CGalsaBex.getInstance().CallHelp("plugin");
        }
    }
}
