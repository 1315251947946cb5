/*
 * Builds a storage path for a named file from Unity's platform paths, chosen by
 * Application.platform. On iOS it is the Documents folder beside the persistent data folder's
 * parent. On Android it is the parent of the persistent data folder. Elsewhere it is the parent of
 * the application's data folder.
 */
using UnityEngine;
using System.IO;

namespace Util
{
    public class CFilePath
    {
        /// <summary>
        /// Return the parent folder of the application's data folder, combined with [filename]
        /// </summary>
        public static string GetApplicationPathForFile(string FileName)
        {
            string FilePath;

            switch(Application.platform){
                #region IOS
                case RuntimePlatform.IPhonePlayer :
                {
                        FilePath = Application.persistentDataPath;

                        // Drops the last five characters and then cuts at the last remaining
                        // slash, so /a/b/Documents becomes /a/b/Docu and then /a/b, and Documents
                        // is added back below.
                        FilePath = FilePath.Substring( 0, FilePath.Length - 5 );
                        FilePath = FilePath.Substring(0, FilePath.LastIndexOf('/')) ;

                        //return Documents / Filename
                        return Path.Combine(Path.Combine(FilePath,"Documents"),FileName);
                }
                #endregion
                #region Android
                case RuntimePlatform.Android :
                {
                        FilePath = Application.persistentDataPath;

                        //Android/data/ [Package name/files
                        FilePath = FilePath.Substring(0, FilePath.LastIndexOf('/'));

                        // With a persistent data path such as /a/b/files, the file resolves to
                        // /a/b/FileName.
                        return Path.Combine(FilePath, FileName);

                }
                #endregion
                #region  Other
                default :
                {
                        // The data folder is cut at its last slash, so /a/App/Data gives
                        // /a/App/FileName.
                        FilePath = Application.dataPath;

                        //App / hoge.app / Data
                        FilePath = FilePath.Substring(0, FilePath.LastIndexOf('/'));

                        return Path.Combine( FilePath, FileName);
                }
                #endregion
            }
        }
    }
}
