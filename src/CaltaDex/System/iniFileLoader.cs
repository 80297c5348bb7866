using System.Collections.Generic;
using System.IO;

namespace CaltaDex.System
{
    /// <summary>
    /// iniファイル読み込みクラス
    /// Reads a text file of "[Section]" lines and "key=value" lines.
    /// </summary>
    public class iniFileLoader
    {
        /// <summary>
        /// Values by section, then by key.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> profile = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// ファイルを開く
        /// Reads the whole file. Keys before the first section and lines without "=" are skipped;
        /// a repeated key keeps its last value.
        /// </summary>
        /// <param name="path">Path of the ini file.</param>
        public void Open(string path)
        {
            profile.Clear();
            Dictionary<string, string> section = null;

            foreach (string rawLine in File.ReadAllLines(path))
            {
                string line = rawLine.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    string name = line.Substring(1, line.Length - 2).Trim();
                    if (!profile.ContainsKey(name))
                    {
                        profile.Add(name, new Dictionary<string, string>());
                    }
                    section = profile[name];
                    continue;
                }

                int separator = line.IndexOf('=');
                if (section == null || separator < 0)
                {
                    continue;
                }
                section[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
            }
        }

        /// <summary>
        /// 値を取得
        /// </summary>
        /// <param name="section">Section name.</param>
        /// <param name="key">Key name.</param>
        /// <returns>The value, or null when the section or the key is missing.</returns>
        public string GetProfileValue(string section, string key)
        {
            if (!profile.ContainsKey(section) || !profile[section].ContainsKey(key))
            {
                return null;
            }
            return profile[section][key];
        }
    }
}
