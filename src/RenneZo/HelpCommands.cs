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
        public void StartHelpPlugin()
        {
            GalsaBex.CGalsaBex.getInstance().CallHelp("designer");
        }
    }
}
