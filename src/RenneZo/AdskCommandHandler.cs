using System;
using System.Windows.Input;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.Windows;
using Autodesk.AutoCAD.Runtime;
using Microsoft.Win32;

namespace JalraVan
{
    // A command handler that runs the command string
    // stored in a ribbon button
    public class AdskCommandHandler : ICommand
    {
        /// <summary>
        /// Returns true for any parameter, so these ribbon buttons stay enabled.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            // Only a RibbonButton parameter is handled; anything else makes the click a no-op.
            // CommandParameter must hold a string.
            RibbonButton button = parameter as RibbonButton;
            if (button != null)
            {
                Document doc =
                    Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
                doc.SendStringToExecute(
            (string)button.CommandParameter,
            true, // activate AutoCAD
            false, // do not wrap up an inactive document
            true   // echo the command
            );
            }
        }
    }
}
