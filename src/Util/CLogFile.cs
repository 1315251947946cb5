/*
 * Appends lines stamped with the local time to a log file at the path CFilePath resolves, creating
 * the file on the first write.
 */
using UnityEngine;
using System;
using System.IO;

namespace Util
{
    public class CLogFile
    {
        protected string m_FileName;

        public CLogFile(string FileName)
        {
            m_FileName = FileName;
        }

        public void WriteStringToFile( string Str )
        {
            using(var LogFileSt = new FileStream(CFilePath.GetApplicationPathForFile(m_FileName), FileMode.OpenOrCreate, FileAccess.ReadWrite)) 
            {
                // Seeking to the end before the writer starts makes each call add to the file
                // rather than overwrite earlier lines.
                LogFileSt.Seek( 0, SeekOrigin.End );
                using(var LogFileSw = new StreamWriter(LogFileSt)) {
                    LogFileSw.WriteLine("[" + System.DateTime.Now.ToString( "yyyy-MM-dd HH:mm:ss" )+ "]" + Str );
                }
            }
        }
    }
}
