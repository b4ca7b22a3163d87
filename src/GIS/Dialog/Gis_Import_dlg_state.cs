/*
 * Holds the import dialog's remembered choices and stores them as text lines of the form key, tab,
 * value. Save writes the server, the comma-joined data names and both flags, plus the CRS when one
 * is set, and Read accepts those keys in any order.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DotSpatial.Projections;

namespace GIS.Dialog
{
    public class Gis_Import_dlg_state
    {
        public string Server;
        public List<string> Data = new List<string>();
        public ProjectionInfo CRC;
        public bool Inverted;
        public bool Unofficial;

        public void Save(string path)
        {
            List<string> lines = new List<string> { "Server\t" + Server, "Data\t" + string.Join(",", Data), "Inverted\t" + Inverted, "Unofficial\t" + Unofficial };
            if (CRC != null)
                lines.Add("CRC\t" + (CRC.AuthorityCode > 0 ? CRC.AuthorityCode.ToString() : CRC.ToEsriString()));
            File.WriteAllLines(path, lines);
        }

        public static Gis_Import_dlg_state Read(string path)
        {
            Gis_Import_dlg_state result = new Gis_Import_dlg_state();
            foreach (string line in File.ReadAllLines(path))
            {
                string[] ss = line.Split('\t');
                // Lines without exactly one tab are skipped, and so are unknown keys; bool.Parse
                // throws on values other than True or False, and the exception reaches the caller.
                if (ss.Length != 2)
                    continue;
                if (ss[0] == "Server")
                    result.Server = ss[1];
                else if (ss[0] == "Data")
                    result.Data = ss[1].Split(',').Where(d => d.Length > 0).ToList();
                else if (ss[0] == "Inverted")
                    result.Inverted = bool.Parse(ss[1]);
                else if (ss[0] == "Unofficial")
                    result.Unofficial = bool.Parse(ss[1]);
                else if (ss[0] == "CRC")
                    result.CRC = int.TryParse(ss[1], out int code) ? ProjectionInfo.FromEpsgCode(code) : ProjectionInfo.FromEsriString(ss[1]);
            }
            return result;
        }
    }
}
