/*
 * Launches one external executable with command-line switches on behalf of the AutoCAD commands,
 * through a single shared instance. SetRegistryKeyLocation records where the executable's path is
 * stored. Each Call method quotes its file arguments, builds a switch string and passes it to
 * StartExe, which looks up the path through GetExeFileName and starts the process without waiting.
 * Until the location is set, or when the registry has no value, the path is empty and nothing
 * starts. Helpers for temp names, file deletion, image conversion and a version probe sit
 * alongside.
 */
using System;
using System.Linq;
using System.Drawing;
using System.IO;
using Microsoft.Win32;
using System.Windows.Media.Imaging;

namespace GalsaBex
{
    public class CGalsaBex
    {
        /// <summary>
        /// These are the value name and subkey path that GetExeFileName reads; both stay null until
        /// SetRegistryKeyLocation runs.
        /// </summary>
        string m_registryKeyName;
        string m_registryKeyPath;

        public void SetRegistryKeyLocation(string registryKeyPath, string registryKeyName)
        {
            m_registryKeyPath = registryKeyPath;
            m_registryKeyName = registryKeyName;
        }

        private static CGalsaBex m_instance;

        /// <summary>
        /// Creates the instance on the first call and returns that same object afterwards, so the
        /// registry location set once at load is seen by every command.
        /// </summary>
        public static CGalsaBex getInstance()
        {
            if (m_instance == null)
            {
                m_instance = new CGalsaBex();
            }
            return m_instance;
        }

        /// <summary>
        /// With the default, the argument is " -help offline"; the help commands pass plugin,
        /// pdfsettings or designer instead.
        /// </summary>
        public void CallHelp(string helpType = "offline")
        {
            string param = " -help " + helpType;
            StartExe(param);
        }

        public void CallAbout()
        {
            string param = " -about ";
            StartExe(param);
        }

        public void CallEmbedPdf()
        {
            string param = " -pdfembed ";
            StartExe(param);
        }

        public void CallMergePdf()
        {
            string param = " -pdfmerge  ";
            StartExe(param);
        }

        public void CallPdfSettings()
        {
            string param = " -pdfTemplate";
            StartExe(param);
        }

        public void CallHTMLSettings()
        {
            string param = " -htmlSettings";
            StartExe(param);
        }

        public void CalliPadSettings()
        {
            string param = " -ipadSettings";
            StartExe(param);
        }

        public void CallRegister()
        {
            string param = " -register ";
            StartExe(param);
        }

        /// <summary>
        /// Adds a quote to each end that lacks one, so a path with spaces stays a single argument:
        /// C:\Temp\a b.dwf becomes "C:\Temp\a b.dwf". The name must be non-empty, because its first
        /// character is read.
        /// </summary>
        public void CallDwf2Pdf(string inputFileName)
        {
            if (inputFileName[0] != '"')
                inputFileName = "\"" + inputFileName;
            if (inputFileName[inputFileName.Length - 1] != '"')
                inputFileName = inputFileName + "\"";
            string param = " -dwf2pdf " + inputFileName;
            StartExe(param);
        }

        public void CallExportPdf(string inputFileName, bool keepCameras = true)
        {
            if (inputFileName[0] != '"')
                inputFileName = "\"" + inputFileName;

            if (inputFileName[inputFileName.Length - 1] != '"')
                inputFileName = inputFileName + "\"";

            string param = "";
            // When keepCameras is set, the quoted path appears twice: -pdfexport "p" -c "p".
            if (keepCameras)
                param = " -pdfexport " + inputFileName + " -c " + inputFileName;
            else
                param = " -pdfexport " + inputFileName;
            StartExe(param);
        }

        public void CallImportExport(string inputFile, string outputFile)
        {
            if (inputFile[0] != '"')
                inputFile = "\"" + inputFile;

            if (inputFile[inputFile.Length - 1] != '"')
                inputFile = inputFile + "\"";

            if (outputFile[0] != '"')
                outputFile = "\"" + outputFile;

            if (outputFile[outputFile.Length - 1] != '"')
                outputFile = outputFile + "\"";

            // Both paths are quoted the same way and passed in order, input first and then output.
            string param = " -ie " + inputFile + " " + outputFile;
            StartExe(param);
        }

        public void CallExportFile(string inputFileName)
        {
            if (inputFileName[0] != '"')
                inputFileName = "\"" + inputFileName;

            if (inputFileName[inputFileName.Length - 1] != '"')
                inputFileName = inputFileName + "\"";

            string param = " -extExport " + inputFileName;
            StartExe(param);
        }

        public void CallExportiPad(string inputFileName)
        {
            if (inputFileName[0] != '"')
                inputFileName = "\"" + inputFileName;

            if (inputFileName[inputFileName.Length - 1] != '"')
                inputFileName = inputFileName + "\"";

            string param = " -extExportiPad " + inputFileName;
            StartExe(param);
        }

        public void CallExportHTML(string inputFileName)
        {
            if (inputFileName[0] != '"')
                inputFileName = "\"" + inputFileName;

            if (inputFileName[inputFileName.Length - 1] != '"')
                inputFileName = inputFileName + "\"";

            string param = " -htmlExport " + inputFileName;
            StartExe(param);
        }

        public void CallTransferToAlnoNor(string inputFileName)
        {
            if (inputFileName[0] != '"')
                inputFileName = "\"" + inputFileName;

            if (inputFileName[inputFileName.Length - 1] != '"')
                inputFileName = inputFileName + "\"";

            string param = " -mini " + inputFileName;
            StartExe(param);
        }

        public void CallLinkWithAlnoNor(string inputFileName)
        {
            if (inputFileName[0] != '"')
                inputFileName = "\"" + inputFileName;

            if (inputFileName[inputFileName.Length - 1] != '"')
                inputFileName = inputFileName + "\"";

            // Uses the same -mini switch as the method above, with -l added before the path.
            string param = " -mini -l " + inputFileName;
            StartExe(param);
        }

        public void CallTransferToBunkspeed(string inputFileName)
        {
            if (inputFileName[0] != '"')
                inputFileName = "\"" + inputFileName;

            if (inputFileName[inputFileName.Length - 1] != '"')
                inputFileName = inputFileName + "\"";

            // Only the quoted path is passed, and StartExe is told to use the starter executable
            // beside this assembly instead of the registry path.
            string param = " " + inputFileName; // start converter with path to file 
            StartExe(param, true);
        }

        /// <summary>
        /// No folder is added. Any dot counts as an extension, so report becomes report.dwf and a.b
        /// is returned unchanged.
        /// </summary>
        public string GetValidTempFileName(string baseName = "AlnoNorDWFFile", string fileExt = "dwf")
        {
            if (!baseName.Contains('.'))
                baseName = baseName + "." + fileExt;

            return baseName;
        }

        public System.Windows.Media.Imaging.BitmapImage Bitmap2BitmapImage(System.Drawing.Bitmap image)
        {
            MemoryStream ms = new MemoryStream();
            image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            // Save leaves the stream at its end; rewinding lets BitmapImage decode the PNG from
            // the first byte.
            ms.Position = 0;
            BitmapImage bi = new BitmapImage();
            bi.BeginInit();
            bi.StreamSource = ms;
            bi.EndInit();

            return bi;
        }

        /// <summary>
        /// Returns true when the file is already absent or is gone after deleting. Returns false
        /// when the file is open elsewhere or still present.
        /// </summary>
        public bool DeleteFile(string fileName)
        {
            if (!File.Exists(fileName))
                return true;

            if (IsFileInUse(fileName))
                return false;

            File.Delete(fileName);

            if (File.Exists(fileName))
                return false;

            return true;
        }

        /// <summary>
        /// The constructor is private, so getInstance is the only way to get an object.
        /// </summary>
        private CGalsaBex() { }

        /// <summary>
        /// The starter case ignores the registry and returns a path in this assembly's folder.
        /// Otherwise the value is looked up under HKEY_CURRENT_USER first, then HKEY_LOCAL_MACHINE.
        /// Empty is returned if either setting is unset or neither key has the value.
        /// </summary>
        private string GetExeFileName(bool isRunningBunkspeed = false)
        {
            if (isRunningBunkspeed)
            {
                string location = System.Reflection.Assembly.GetExecutingAssembly().Location;
                string folder = System.IO.Path.GetDirectoryName(location);

                return folder + @"\BunkspeedStarter.exe";
            }

            if (m_registryKeyPath == string.Empty || m_registryKeyPath == null)
                return string.Empty;
            if (m_registryKeyName == string.Empty || m_registryKeyName == null)
                return string.Empty;

            RegistryKey key = Registry.CurrentUser.OpenSubKey(m_registryKeyPath);
            if (key != null)
            {
                object obj = key.GetValue(m_registryKeyName);
                if (obj != null)
                    return obj.ToString();
            }

            key = Registry.LocalMachine.OpenSubKey(m_registryKeyPath);
            if (key != null)
            {
                object obj = key.GetValue(m_registryKeyName);
                if (obj != null)
                    return obj.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// A file counts as in use when opening it for writing throws IOException; other exception
        /// types reach the caller. OpenOrCreate would create a missing file, which is why
        /// DeleteFile checks existence first.
        /// </summary>
        private bool IsFileInUse(string path)
        {
            FileStream stream = null;
            try
            {
                stream = File.Open(path, FileMode.OpenOrCreate, FileAccess.Write);
            }
            catch (IOException)
            {
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            return false;
        }

        /// <summary>
        /// Process.Start does not wait for the tool. Any exception, including a missing executable,
        /// is swallowed, so callers get no sign of failure.
        /// </summary>
        private void StartExe(string param, bool isRunningBunkspeed = false)
        {
            try
            {
                string fileName = GetExeFileName(isRunningBunkspeed);
                if (fileName == string.Empty || fileName == null)
                    return;

                 System.Diagnostics.Process.Start(fileName, param);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Unlike StartExe, this blocks until the tool exits and has no try, so launch errors
        /// propagate. Exit code 1 means true; every other code means false.
        /// </summary>
        public bool supportsJSon()
        {
            string fileName = GetExeFileName();
            if (fileName == string.Empty || fileName == null)
                return false;

            System.Diagnostics.Process process = System.Diagnostics.Process.Start(fileName, "-version");
            process.WaitForExit();

            if (process.ExitCode == 1)
                return true;
            else if (process.ExitCode == 0)
                return false;

            return false;
        }
    }
}
