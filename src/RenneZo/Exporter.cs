/*
 * Runs when the plugin loads. It first points the shared launcher at the registry value that holds
 * the external tool's path, then builds a ribbon tab with one panel of buttons. Each button stores
 * a command name, and the shared command handler sends that string to the active document, so a
 * click runs the same command typed at the prompt. Terminate does nothing.
 */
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

            RibbonPanelSource panelSource = new RibbonPanelSource();
            panelSource.Title = "AlnoNor PDF";
            // Labels and commands alternate in this array, so its length must stay even or
            // buttons[i + 1] runs past the end.
            string[] buttons = { "Export", "SIMLABPDFEXPORT", "Settings", "SIMLABPDFSETTINGS", "Merge", "SIMLABPDFMERGE",
                "Embed", "SIMLABPDFEMBED", "Help Plugin", "SIMLABPDFHELPPLUGIN", "Help Settings", "SIMLABPDFHELPSETTINGS",
                "Help Designer", "SIMLABPDFHELPDESIGNER", "About", "SIMLABPDFABOUT", "Register", "SIMLABPDFREGISTER" };
            for (int i = 0; i < buttons.Length; i += 2)
            {
                RibbonButton button = new RibbonButton();
                button.Text = buttons[i];
                button.ShowText = true;
                button.CommandParameter = buttons[i + 1] + " ";
                button.CommandHandler = new AdskCommandHandler();
                panelSource.Items.Add(button);
            }
            RibbonPanel panel = new RibbonPanel();
            panel.Source = panelSource;
            RibbonTab tab = new RibbonTab();
            tab.Title = "AlnoNor PDF";
            tab.Panels.Add(panel);
            ComponentManager.Ribbon.Tabs.Add(tab);
        }

        public void Terminate()
        {
        }
    }
}
