/*
 * Registers SIMLABPDFREGISTER, which starts the external tool with its register argument.
 */
using Autodesk.AutoCAD.Runtime;

namespace JalraVan
{
    class Register
    {
        [CommandMethod("SIMLABPDFREGISTER")]
        public void StartRegister()
        {
            GalsaBex.CGalsaBex.getInstance().CallRegister();
        }
    }
}
