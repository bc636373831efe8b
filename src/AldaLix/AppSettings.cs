using System;
using System.Collections.Generic;
using System.IO;

namespace AldaLix
{
    /// <summary>
    /// The settings file in the files folder: one "key=value" a line. Read once, when built.
    /// </summary>
    public class AppSettings
    {
        private Dictionary<string, string> m_Settings;

        public AppSettings(string SettingsFile)
        {
            m_Settings = new Dictionary<string, string>();

            if (File.Exists(SettingsFile))
            {
                foreach (string Line in File.ReadAllLines(SettingsFile))
                {
                    int Split = Line.IndexOf('=');
                    if (Split > 0)
                    {
                        m_Settings[Line.Substring(0, Split).Trim()] = Line.Substring(Split + 1).Trim();
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for a key that is not in the file.
        /// </summary>
        public string GetSetting(string Key)
        {
            string Value;
            return m_Settings.TryGetValue(Key, out Value) ? Value : null;
        }
    }
}
