// Stand-in for AutoCAD's managed API (ApplicationServices, EditorInput): only what the plug-in uses.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Publishing;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public static class Application
    {
        static readonly Dictionary<string, object> m_systemVariables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
        {
            { "BACKGROUNDPLOT", (short)2 }
        };

        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();

        public static Publisher Publisher { get; } = new Publisher();

        public static object GetSystemVariable(string name)
        {
            return m_systemVariables[name];
        }

        // A system variable keeps its type, whatever type the value is set with.
        public static void SetSystemVariable(string name, object value)
        {
            m_systemVariables[name] = Convert.ChangeType(value, m_systemVariables[name].GetType());
        }

        public static void ShowAlertDialog(string message)
        {
            Console.WriteLine(message);
        }
    }

    public class DocumentCollection
    {
        public Document MdiActiveDocument { get; internal set; }
    }

    public class Document
    {
        internal Document(Database database)
        {
            Database = database;
        }

        public Database Database { get; private set; }

        public Editor Editor { get; } = new Editor();

        // Runs the command words in the string as if they were typed.
        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand)
        {
            global::AutoCAD.Host.Run(command);
        }
    }
}

namespace Autodesk.AutoCAD.EditorInput
{
    public class Editor
    {
    }
}
