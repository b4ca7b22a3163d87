using System.IO;
using DotSpatial.Projections;

namespace GIS.CRC
{
    // Projections.cfg: one "name<TAB>EPSG code" a line (lines without a code are skipped);
    // each *.prj file in the Projections folder beside the Configuration folder adds an entry named after the file.
    public static class NamedProjections
    {
        public static Projections Read(string path)
        {
            Projections result = new Projections();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    string[] ss = line.Split('\t');
                    if (ss.Length != 2 || !int.TryParse(ss[1].Trim(), out int code))
                        continue;
                    ProjectionInfo p = ProjectionInfo.FromEpsgCode(code);
                    p.Name = ss[0].Trim();
                    result.Add(p);
                }
            }
            string prjFolder = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Path.GetFullPath(path))), "Projections");
            if (Directory.Exists(prjFolder))
            {
                foreach (string prj in Directory.GetFiles(prjFolder, "*.prj"))
                {
                    ProjectionInfo p = ProjectionInfo.FromEsriString(File.ReadAllText(prj));
                    p.Name = Path.GetFileNameWithoutExtension(prj);
                    result.Add(p);
                }
            }
            return result;
        }
    }
}
