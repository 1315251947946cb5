/*
 * Reads, writes and deletes a single-line text file stored at the location CFilePath resolves for
 * its name, and looks up that path again on every call.
 */
using UnityEngine;
using System.IO;

namespace Util
{
    public class CConfigFile
    {
        protected string m_FileName;

        public CConfigFile(string FileName)
        {
            m_FileName = FileName;
        }

        public void WriteStringToFile(string Str)
        {
            using (var ConfigFileSt = File.OpenWrite(CFilePath.GetApplicationPathForFile(m_FileName)))
            {
                using (var ConfigFileSw = new StreamWriter(ConfigFileSt))
                {
                    // Disposing the writer before the stream flushes the line into the file.
                    ConfigFileSw.WriteLine(Str);
                }
            }
        }

        public string ReadStringFromFile()
        {
            var ConfigFilePath = CFilePath.GetApplicationPathForFile(m_FileName);
            if ( File.Exists(ConfigFilePath) )
            {
                using (var ConfigFileSt = File.OpenRead(ConfigFilePath))
                {
                    using (var ConfigFileSr = new StreamReader(ConfigFileSt))
                    {
                        // Only the first line is returned, so any later lines are ignored; an
                        // empty file yields null, the same as a missing file.
                        return ConfigFileSr.ReadLine();
                    }
                }
            }

            return null;
        }

        public void DeleteFile()
        {
            var ConfigFilePath = CFilePath.GetApplicationPathForFile(m_FileName);
            // A missing file is skipped, so calling DeleteFile repeatedly does not throw.
            if (File.Exists(ConfigFilePath))
            {
                File.Delete(ConfigFilePath);
            }
        }
    }
}
