using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;
using System.Windows;
using GalsaBex;

namespace JalraVan
{
    internal class Exporter : IExtensionApplication
    {
        public void Initialize()
        {
            CGalsaBex.getInstance().SetRegistryKeyLocation("Software\\AlnoNor\\AlnoNor PDF From AutoCAD 2017", "ExeFileName");
        }

        public void Terminate()
        {
        }
    }
}
