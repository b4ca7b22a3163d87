using System.IO;

namespace Library
{
    // reads an ini-like file: "[name]" opens a section, "key<separator>value" lines fill it, ';' or '#' start comments;
    // lines before the first section go to a section with an empty name; a missing file gives no sections
    public class Config_Reader
    {
        public Configs Configs { get; } = new Configs();

        public Config_Reader(string path, string separator)
        {
            if (!File.Exists(path)) return;
            Config current = null;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith(";") || line.StartsWith("#")) continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = new Config(line.Substring(1, line.Length - 2).Trim());
                    Configs.Add(current);
                    continue;
                }
                int at = line.IndexOf(separator);
                if (at < 0) continue;
                if (current == null)
                {
                    current = new Config("");
                    Configs.Add(current);
                }
                current.Set(line.Substring(0, at).Trim(), line.Substring(at + separator.Length).Trim());
            }
        }
    }
}
