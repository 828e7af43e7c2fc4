using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.Windows;
using GalsaBex;
using Microsoft.Win32;
using Xunit;

// The tests share the registry and the temp folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JalraVan.Tests
{
    public class PluginTests
    {
        static readonly string m_bin = AppDomain.CurrentDomain.BaseDirectory;
        static readonly string m_temp = Path.GetTempPath();
        static readonly string m_log = m_temp + "AlnoNorPdf.log";

        static PluginTests()
        {
            Register(true);
            AutoCAD.Host.Load(Path.Combine(m_bin, "RenneZo.dll"));
            AutoCAD.Host.Open(null);
        }

        // Registers the AlnoNor PDF program stand-in, or removes it.
        static void Register(bool registered)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\AlnoNor\\AlnoNor PDF From AutoCAD 2017"))
            {
                if (registered)
                    key.SetValue("ExeFileName", Path.Combine(m_bin, "AlnoNorPdf.exe"));
                else
                    key.DeleteValue("ExeFileName", false);
            }
        }

        // Makes the call, then returns what the program stand-in that it started records.
        static string Started(Action call)
        {
            File.Delete(m_log);
            call();
            for (Stopwatch watch = Stopwatch.StartNew(); watch.Elapsed.TotalSeconds < 30; Thread.Sleep(50))
            {
                try
                {
                    string text = File.ReadAllText(m_log);
                    if (text.EndsWith(Environment.NewLine))
                        return text.Trim();
                }
                catch (IOException)
                {
                }
            }
            return null;
        }

        [Fact]
        public void AutoCADLoadsThePluginShowsItsRibbonAndRunsTypedCommands()
        {
            var startInfo = new ProcessStartInfo(Path.Combine(m_bin, "AutoCAD.exe"), "RenneZo.dll");
            startInfo.WorkingDirectory = m_bin;
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardInput = true;
            startInfo.RedirectStandardOutput = true;
            string output = null;
            string started = Started(() =>
            {
                using (Process autoCAD = Process.Start(startInfo))
                {
                    autoCAD.StandardInput.Write("simlabpdfabout\nNOSUCH\n");
                    autoCAD.StandardInput.Close();
                    output = autoCAD.StandardOutput.ReadToEnd();
                    autoCAD.WaitForExit();
                }
            });
            Assert.Contains("[AlnoNor PDF] Export | Settings | Merge | Embed | Help Plugin | Help Settings | Help Designer | About | Register", output);
            Assert.Contains("Unknown command \"NOSUCH\".", output);
            Assert.Equal("-about", started);
        }

        [Theory]
        [InlineData("SIMLABPDFABOUT", "-about")]
        [InlineData("SIMLABPDFSETTINGS", "-pdfTemplate")]
        [InlineData("SIMLABPDFMERGE", "-pdfmerge")]
        [InlineData("SIMLABPDFEMBED", "-pdfembed")]
        [InlineData("SIMLABPDFHELPPLUGIN", "-help plugin")]
        [InlineData("SIMLABPDFHELPSETTINGS", "-help pdfsettings")]
        [InlineData("SIMLABPDFHELPDESIGNER", "-help designer")]
        [InlineData("SIMLABPDFREGISTER", "-register")]
        public void CommandStartsTheProgramWithItsSwitch(string command, string expected)
        {
            Assert.Equal(expected, Started(() => AutoCAD.Host.Run(command)));
        }

        [Fact]
        public void ExportPublishesEveryLayoutToOneDwfAndHandsItToTheProgram()
        {
            string drawing = m_temp + "drawing.txt";
            File.WriteAllLines(drawing, new[] { "Model", "Plan", "Elevation" });
            Assert.NotNull(Started(() => AutoCAD.Host.Run("SIMLABPDFEXPORT")));
            AutoCAD.Host.Open(drawing);

            Assert.Equal("-dwf2pdf " + m_temp + "AlnoNorDWFFile.dwf", Started(() => AutoCAD.Host.Run("SIMLABPDFEXPORT")));
            Assert.Equal(new[] { "Model", "Plan", "Elevation" }, File.ReadAllLines(m_temp + "AlnoNorDWGFile.dwg"));
            string sheet = ", layout {0} of " + m_temp + "AlnoNorDWGFile.dwg, {1}";
            Assert.Equal(new[]
            {
                "Device: DWF6 ePlot.pc3",
                "IncludeLayer: True",
                "Sheet: Model" + string.Format(sheet, "Model", "3D"),
                "Sheet: Plan" + string.Format(sheet, "Plan", "2D"),
                "Sheet: Elevation" + string.Format(sheet, "Elevation", "2D")
            }, File.ReadAllLines(m_temp + "AlnoNorDWFFile.dwf"));
            Assert.False(File.Exists(m_temp + "AlnoNorDWFFile.dsd"));
            Assert.Equal((short)2, Application.GetSystemVariable("BACKGROUNDPLOT"));
            Assert.Equal(drawing, Application.DocumentManager.MdiActiveDocument.Database.Filename);
        }

        [Fact]
        public void RibbonButtonRunsItsCommand()
        {
            RibbonButton about = ComponentManager.Ribbon.Tabs.Single().Panels.Single().Source.Items.Single(button => button.Text == "About");
            Assert.Equal("-about", Started(() => about.CommandHandler.Execute(about)));
        }

        [Fact]
        public void LaunchersQuoteEachFileNameOnce()
        {
            CGalsaBex galsaBex = CGalsaBex.getInstance();
            Assert.Equal("-pdfexport \"my model.obj\" -c \"my model.obj\"", Started(() => galsaBex.CallExportPdf("my model.obj")));
            Assert.Equal("-pdfexport \"my model.obj\"", Started(() => galsaBex.CallExportPdf("\"my model.obj\"", false)));
            Assert.Equal("-ie \"my model.obj\" \"my model.pdf\"", Started(() => galsaBex.CallImportExport("my model.obj", "\"my model.pdf\"")));
        }

        [Fact]
        public void WithNoRegisteredProgramNothingIsStarted()
        {
            Register(false);
            try
            {
                File.Delete(m_log);
                AutoCAD.Host.Run("SIMLABPDFABOUT");
                CGalsaBex.getInstance().CallExportPdf("model.obj");
                Assert.False(CGalsaBex.getInstance().supportsJSon());
                Thread.Sleep(2000);
                Assert.False(File.Exists(m_log));
            }
            finally
            {
                Register(true);
            }
        }

        [Fact]
        public void DeleteFileKeepsAFileInUseAndDeletesItOnceFree()
        {
            CGalsaBex galsaBex = CGalsaBex.getInstance();
            string file = Path.GetTempFileName();
            using (File.OpenRead(file))
            {
                Assert.False(galsaBex.DeleteFile(file));
            }
            Assert.True(galsaBex.DeleteFile(file));
            Assert.False(File.Exists(file));
            Assert.True(galsaBex.DeleteFile(file));
        }
    }
}
