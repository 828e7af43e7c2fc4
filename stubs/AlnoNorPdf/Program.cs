// Stand-in for the AlnoNor PDF program (a converter with its own screens and registration, not part of
// this project): with no arguments it registers itself, as its installer would; otherwise it records the
// arguments it was started with in AlnoNorPdf.log in the temp folder. It makes no PDF and shows no screen.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Microsoft.Win32;

namespace AlnoNorPdf
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                string exeFileName = Assembly.GetExecutingAssembly().Location;
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\AlnoNor\\AlnoNor PDF From AutoCAD 2017"))
                {
                    key.SetValue("ExeFileName", exeFileName);
                }
                Console.WriteLine("Registered " + exeFileName);
                return;
            }
            string line = string.Join(" ", args.Select(arg => arg.Contains(" ") ? "\"" + arg + "\"" : arg));
            Console.WriteLine(line);
            // The program's licence server always refuses: nothing in the project passes this check.
            if (args[0] == "-register")
                Console.WriteLine("Registration refused.");
            using (var log = new FileStream(Path.Combine(Path.GetTempPath(), "AlnoNorPdf.log"), FileMode.OpenOrCreate, FileAccess.Write))
            {
                // Programs started together take turns at the log.
                while (!TryLock(log))
                    Thread.Sleep(10);
                log.Seek(0, SeekOrigin.End);
                byte[] bytes = Encoding.UTF8.GetBytes(line + Environment.NewLine);
                log.Write(bytes, 0, bytes.Length);
            }
        }

        static bool TryLock(FileStream log)
        {
            try
            {
                log.Lock(0, 1);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
