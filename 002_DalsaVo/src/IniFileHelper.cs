/*
 * Ini-file access built on plain text lines. Reading scans line by line, tracks the current
 * section header, and returns the trimmed text after the first '=' of the first matching key.
 * Writing rewrites the whole file. It replaces the first matching line, or inserts the key after
 * the section's last non-blank line, or appends the section when it is absent.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace DalsaVo
{
    /// <summary>
    /// Reads and writes "key=value" lines under "[section]" headers of an ini file; names compare
    /// case-insensitively.
    /// </summary>
    public static class IniFileHelper
    {
        public static string GetString(string section, string key, string def, string file)
        {
            // A missing file gives the default, and reading never creates it.
            if (!File.Exists(file))
                return def;
            string current = null;
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                // Lines before any header have a null section, which matches only a null section
                // argument.
                if (line.StartsWith("[") && line.EndsWith("]"))
                    current = line.Substring(1, line.Length - 2).Trim();
                else if (isKey(current, section, line, key))
                    return line.Substring(line.IndexOf('=') + 1).Trim();
            }
            return def;
        }

        public static int GetInt(string section, string key, int def, string file)
        {
            int value;
            // The default goes through GetString as text, so a missing key and a value that is not
            // an integer both give def.
            return int.TryParse(GetString(section, key, def.ToString(), file), out value) ? value : def;
        }

        public static void WriteString(string section, string key, string value, string file)
        {
            List<string> lines = File.Exists(file) ? new List<string>(File.ReadAllLines(file)) : new List<string>();
            string current = null;
            // sectionEnd becomes the index just after the matching header or its last non-blank
            // line; if the section appears twice, the later one wins.
            int sectionEnd = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = line.Substring(1, line.Length - 2).Trim();
                    if (string.Equals(current, section, StringComparison.OrdinalIgnoreCase))
                        sectionEnd = i + 1;
                }
                else if (isKey(current, section, line, key))
                {
                    // The whole line is rewritten, so its old spacing and the key's old letter
                    // case are replaced by key as passed.
                    lines[i] = key + "=" + value;
                    File.WriteAllLines(file, lines);
                    return;
                }
                else if (line.Length > 0 && string.Equals(current, section, StringComparison.OrdinalIgnoreCase))
                {
                    sectionEnd = i + 1;
                }
            }
            if (sectionEnd < 0)
            {
                lines.Add("[" + section + "]");
                // A new section goes at the end; for example, a 3-line file gets the header at
                // index 3 and the key at index 4.
                sectionEnd = lines.Count;
            }
            lines.Insert(sectionEnd, key + "=" + value);
            File.WriteAllLines(file, lines);
        }

        public static void WriteInt(string section, string key, int value, string file)
        {
            WriteString(section, key, value.ToString(), file);
        }

        private static bool isKey(string current, string section, string line, string key)
        {
            int eq = line.IndexOf('=');
            // eq > 0 skips lines that have no '=' or that start with it.
            return eq > 0 && string.Equals(current, section, StringComparison.OrdinalIgnoreCase)
                && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase);
        }
    }
}
