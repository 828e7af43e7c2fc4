/*
 * Publishes every layout of the active drawing into one multi-sheet DWF in the temp folder, then
 * hands that DWF to the external tool for PDF conversion. The whole database is first saved as a
 * temp DWG, and each DSD sheet entry points at that copy. The DSD file is written, patched as
 * text, read back, published with the DWF6 plotter config and then deleted. BACKGROUNDPLOT is
 * forced to 0 during the publish and set back afterwards.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Cad = Autodesk.AutoCAD.ApplicationServices.Application;
using System.IO;
using System.Windows.Forms;
using GalsaBex;

namespace JalraVan
{
    public class ExportToPDF
    {
        [CommandMethod("SIMLABPDFEXPORT")]
        public static void PublishToPDF()
        {
            Autodesk.AutoCAD.ApplicationServices.Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            string tmpFolder = Path.GetTempPath();
            // The default call returns a name ending in .dwf. The DWG name already has a dot, so
            // it comes back unchanged.
            string dwfOutName = CGalsaBex.getInstance().GetValidTempFileName();
            string tmpFileName = CGalsaBex.getInstance().GetValidTempFileName("AlnoNorDWGFile.dwg");
            // Outputs left by an earlier run are removed, so the File.Exists check after
            // publishing cannot pick up an old DWF.
            if (File.Exists(tmpFolder + dwfOutName))
            {
                File.Delete(tmpFolder + dwfOutName); 
            }

            if (File.Exists(tmpFolder + tmpFileName))
            {
                File.Delete(tmpFolder + tmpFileName);
            }

            // Wblock copies the whole database, so the publisher reads its sheets from this saved
            // file rather than from the open document.
            using (Database copy = db.Wblock())
            {
                copy.SaveAs(tmpFolder + tmpFileName, DwgVersion.Current);
            }
            System.Collections.ArrayList layoutstoplot = null;
            try
            {
                layoutstoplot = GetLayoutIdList(db);
            }
            catch 
            {
                Cad.ShowAlertDialog("Unable to get layouts name");
                return;
            }
            var oPublisher = Autodesk.AutoCAD.ApplicationServices.Application.Publisher;
            // The old value is kept for restoring at the end. A value of 0 makes the publish run
            // in the foreground, so the DWF exists when PublishExecute returns.
            var publishingStatus = (short)Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable("BACKGROUNDPLOT");
            Autodesk.AutoCAD.ApplicationServices.Application.SetSystemVariable("BACKGROUNDPLOT", 0);
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var dsdColl = new Autodesk.AutoCAD.PlottingServices.DsdEntryCollection();
                // Layout names come from the live database but the drawing is the temp copy; both
                // hold the same layouts because the copy is the whole database.
                foreach (ObjectId lid in layoutstoplot)
                {
                    Layout curlayout = tr.GetObject(lid, OpenMode.ForRead) as Layout;
                    var newEntry = new Autodesk.AutoCAD.PlottingServices.DsdEntry();
                    newEntry.DwgName = tmpFolder + tmpFileName;
                    newEntry.Layout = curlayout.LayoutName;
                    newEntry.Title = curlayout.LayoutName;
                    dsdColl.Add(newEntry);
                }

                var dsdData = new Autodesk.AutoCAD.PlottingServices.DsdData();
                dsdData.SheetType = Autodesk.AutoCAD.PlottingServices.SheetType.MultiDwf;
                dsdData.DestinationName = tmpFolder + dwfOutName;
                dsdData.Dwf3dOptions.GroupByXrefHierarchy = false;
                dsdData.Dwf3dOptions.PublishWithMaterials = true;

                string dsdFile = Path.GetFileNameWithoutExtension(dwfOutName);
                dsdFile += ".dsd";
                string dsd = tmpFolder + dsdFile;
                if (File.Exists(dsd))
                {
                    File.Delete(dsd);
                }
                dsdData.SetDsdEntryCollection(dsdColl);
                dsdData.WriteDsd(dsd);

                // The DSD text is patched line by line: all layers are included, there is no
                // prompt for a DWF name, and 3D DWF is enabled for one sheet only.
                var sr = new StreamReader(dsd, System.Text.Encoding.Default);
                var dataLines = new System.Collections.Generic.List<string>();
                string line;
                string newline = "";
                bool isModelSpace = false;
                bool isPaperSpace = false;
                var encoding = System.Text.Encoding.Default;
                while (!sr.EndOfStream)
                {
                    line = sr.ReadLine();
                    // CurrentEncoding reflects any byte order mark found while reading. Reusing it
                    // when writing keeps the file's original encoding.
                    encoding = sr.CurrentEncoding;
                    if (line.Contains("Layout=Model"))
                    {
                        isModelSpace = true;
                    }
                    // Only the first Has3DDWF line after a Layout=Model line becomes 1. After
                    // that, isPaperSpace stays true and clears isModelSpace on every later line,
                    // so every other sheet gets 0. For example, Model then Layout1 gives Model=1
                    // and Layout1=0.
                    if (line.Contains("Has3DDWF"))
                    {
                        newline = "Has3DDWF=0";
                        if (isModelSpace)
                        {
                            isPaperSpace = true;
                            newline = "Has3DDWF=1";
                        }
                    }
                    else if (line.Contains("IncludeLayer"))
                        newline = "IncludeLayer=TRUE";
                    else if (line.Contains("PromptForDwfName"))
                        newline = "PromptForDwfName=FALSE";
                    else
                        newline = line;

                    if (isPaperSpace)
                        isModelSpace = false;

                    dataLines.Add(newline);
                }
                sr.Close();

                var sw = new StreamWriter(dsd, false, encoding);
                foreach (string str in dataLines)
                    sw.WriteLine(str);
                sw.Close();

                // Reloads the patched file, so its edited settings are the ones that get
                // published.
                dsdData.ReadDsd(dsd);

                using (Autodesk.AutoCAD.PlottingServices.PlotConfig plotConfig = Autodesk.AutoCAD.PlottingServices.PlotConfigManager.SetCurrentConfig("DWF6 ePlot.pc3"))
                {
                    oPublisher.PublishExecute(dsdData, plotConfig);
                }

                File.Delete(dsd);

                // Conversion runs only if the publish produced the DWF; the external tool is
                // started and not waited for.
                string dwfOutPath = tmpFolder + dwfOutName;
                if (File.Exists(dwfOutPath))
                {
                    CGalsaBex.getInstance().CallDwf2Pdf(dwfOutPath);
                }

                tr.Commit();
            }
            Autodesk.AutoCAD.ApplicationServices.Application.SetSystemVariable("BACKGROUNDPLOT", publishingStatus);
        }

        /// <summary>
        /// Returns the ObjectId of every entry in the layout dictionary, Model included, in
        /// dictionary order.
        /// </summary>
        public static System.Collections.ArrayList GetLayoutIdList(Database db)
        {

            System.Collections.ArrayList layoutids = new System.Collections.ArrayList();

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                DBDictionary lays = (DBDictionary)tr.GetObject(db.LayoutDictionaryId, OpenMode.ForRead);
                foreach (DBDictionaryEntry item in lays)
                    layoutids.Add(item.Value);
                tr.Commit();
            }
            return layoutids;
        }
    }
}
