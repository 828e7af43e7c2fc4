// Stand-in for AutoCAD's managed API (PlottingServices, Publishing): only what the plug-in uses.
// The DSD file keeps the INI-like layout of AutoCAD's; the DWF is written as text, a line a sheet.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Autodesk.AutoCAD.PlottingServices;

namespace Autodesk.AutoCAD.PlottingServices
{
    public enum SheetType
    {
        MultiDwf
    }

    public class DsdEntry
    {
        public string DwgName { get; set; }
        public string Layout { get; set; }
        public string Title { get; set; }
        internal bool m_has3dDwf;
    }

    public class DsdEntryCollection : Collection<DsdEntry>
    {
    }

    public class Dwf3dOptions
    {
        public bool GroupByXrefHierarchy { get; set; }
        public bool PublishWithMaterials { get; set; }
    }

    public class DsdData
    {
        internal DsdEntryCollection m_entries = new DsdEntryCollection();
        internal bool m_includeLayer;

        public string DestinationName { get; set; }

        public SheetType SheetType { get; set; }

        public Dwf3dOptions Dwf3dOptions { get; } = new Dwf3dOptions();

        public void SetDsdEntryCollection(DsdEntryCollection entries)
        {
            m_entries = entries;
        }

        public void WriteDsd(string fileName)
        {
            var lines = new List<string>();
            foreach (DsdEntry entry in m_entries)
            {
                lines.Add("[DWF6Sheet:" + entry.Title + "]");
                lines.Add("DWG=" + entry.DwgName);
                lines.Add("Layout=" + entry.Layout);
                lines.Add("Has3DDWF=" + (entry.m_has3dDwf ? 1 : 0));
            }
            lines.Add("[Target]");
            lines.Add("DWF=" + DestinationName);
            lines.Add("[SheetSet Properties]");
            lines.Add("IncludeLayer=" + (m_includeLayer ? "TRUE" : "FALSE"));
            lines.Add("PromptForDwfName=TRUE");
            File.WriteAllLines(fileName, lines);
        }

        public void ReadDsd(string fileName)
        {
            m_entries = new DsdEntryCollection();
            foreach (string line in File.ReadAllLines(fileName))
            {
                string[] pair = line.Split(new[] { '=' }, 2);
                DsdEntry entry = m_entries.Count > 0 ? m_entries[m_entries.Count - 1] : null;
                if (line.StartsWith("[DWF6Sheet:"))
                    m_entries.Add(new DsdEntry { Title = line.Substring(11).TrimEnd(']') });
                else if (pair[0] == "DWG")
                    entry.DwgName = pair[1];
                else if (pair[0] == "Layout")
                    entry.Layout = pair[1];
                else if (pair[0] == "Has3DDWF")
                    entry.m_has3dDwf = pair[1] == "1";
                else if (pair[0] == "DWF")
                    DestinationName = pair[1];
                else if (pair[0] == "IncludeLayer")
                    m_includeLayer = pair[1] == "TRUE";
            }
        }
    }

    public class PlotConfig : IDisposable
    {
        internal string m_deviceName;

        public void Dispose()
        {
        }
    }

    public static class PlotConfigManager
    {
        public static PlotConfig SetCurrentConfig(string deviceName)
        {
            return new PlotConfig { m_deviceName = deviceName };
        }
    }
}

namespace Autodesk.AutoCAD.Publishing
{
    public class Publisher
    {
        // Writes the DWF at the destination: the device, then a line a sheet.
        public void PublishExecute(DsdData dsdData, PlotConfig plotConfig)
        {
            var lines = new List<string> { "Device: " + plotConfig.m_deviceName, "IncludeLayer: " + dsdData.m_includeLayer };
            foreach (DsdEntry entry in dsdData.m_entries)
                lines.Add("Sheet: " + entry.Title + ", layout " + entry.Layout + " of " + entry.DwgName + ", " + (entry.m_has3dDwf ? "3D" : "2D"));
            File.WriteAllLines(dsdData.DestinationName, lines);
        }
    }
}
