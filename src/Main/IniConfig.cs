using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace EvlaZo.Main.IniConfig
{
    /// <summary>
    /// Reads and writes "[section]" / "key=value" ini files in managed code (works on Mono too).
    /// Section and key names match case-insensitively; lines starting with ';' or '#' are
    /// comments.
    /// </summary>
    public static class IniConfig
    {
        /// <summary>
        /// The value as an int; def when the file, the key or a number is missing.
        /// </summary>
        public static int ReadIni(string section, string key, int def, string path)
        {
            int result;
            if (int.TryParse(ReadIni(section, key, path).Trim(), out result))
            {
                return result;
            }
            return def;
        }

        /// <summary>
        /// The value, or "" when the file or the key is missing.
        /// </summary>
        public static string ReadIni(string section, string key, string path)
        {
            try
            {
                if (!File.Exists(path))
                {
                    return "";
                }
                string current = null;
                foreach (string raw in File.ReadAllLines(path))
                {
                    string line = raw.Trim();
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        current = line.Substring(1, line.Length - 2).Trim();
                    }
                    else if (current != null && current.Equals(section, StringComparison.OrdinalIgnoreCase))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0 && !IsComment(line) && line.Substring(0, eq).Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                        {
                            return line.Substring(eq + 1).Trim();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.UserErr("ReadIni - [" + section + "] " + key + " in " + path + " failed.  " + e.Message);
            }
            return "";
        }

        public static void WriteIni(string section, string key, int value, string path)
        {
            WriteIni(section, key, value.ToString(), path);
        }

        /// <summary>
        /// Sets key=value in the section, replacing the key's line, or adding the key at the end
        /// of the section, or adding the section at the end of the file. Creates the file.
        /// </summary>
        public static void WriteIni(string section, string key, string value, string path)
        {
            try
            {
                List<string> lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path)) : new List<string>();
                string entry = key + "=" + value;
                string current = null;
                int sectionEnd = -1;     // index after the last line of the section
                for (int i = 0; i < lines.Count; i++)
                {
                    string line = lines[i].Trim();
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        current = line.Substring(1, line.Length - 2).Trim();
                        if (current.Equals(section, StringComparison.OrdinalIgnoreCase))
                        {
                            sectionEnd = i + 1;
                        }
                        continue;
                    }
                    if (current == null || !current.Equals(section, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    int eq = line.IndexOf('=');
                    if (eq > 0 && !IsComment(line) && line.Substring(0, eq).Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                    {
                        lines[i] = entry;
                        File.WriteAllLines(path, lines, new UTF8Encoding(false));
                        return;
                    }
                    if (line.Length > 0)
                    {
                        sectionEnd = i + 1;
                    }
                }
                if (sectionEnd < 0)
                {
                    lines.Add("[" + section + "]");
                    lines.Add(entry);
                }
                else
                {
                    lines.Insert(sectionEnd, entry);
                }
                File.WriteAllLines(path, lines, new UTF8Encoding(false));
            }
            catch (Exception e)
            {
                Log.UserErr("WriteIni - [" + section + "] " + key + " in " + path + " failed.  " + e.Message);
            }
        }

        private static bool IsComment(string line)
        {
            return line.StartsWith(";") || line.StartsWith("#");
        }
    }
}
