/*
 * Writes a string to a plain file and reads it back, resolving a folder for each platform in
 * pathForDocumentsFile.
 */
using System.IO;
using UnityEngine;

public static class GlobalIO
{
    //=============================================================
    #region Public Methods
    //=============================================================
    /// <summary>
    /// 서식 없는 파일에 문자열 쓰기
    /// </summary>
    public static void writeStringToFile(string str, string filename)
    {
        // FileMode.Create replaces any existing file, and WriteLine appends a newline after the
        // string.
        FileStream fs = new FileStream(pathForDocumentsFile(filename), FileMode.Create, FileAccess.Write);
        StreamWriter writer = new StreamWriter(fs);
        writer.WriteLine(str);
        writer.Close();
        fs.Close();
    }

    /// <summary>
    /// 서식 없는 파일에 문자열 읽기
    /// </summary>
    public static string readStringFromFile(string filename)
    {
        string filepath = pathForDocumentsFile(filename);
        if (File.Exists(filepath))
        {
            FileStream fs = new FileStream(filepath, FileMode.Open, FileAccess.Read);
            StreamReader reader = new StreamReader(fs);

            // Only the first line is returned, so a string containing newlines comes back cut at
            // the first one; an empty file yields null.
            string str = reader.ReadLine();

            reader.Close();
            fs.Close();

            return str;
        }

        // 파일이 없을 경우 null을 리턴한다.
        return null;
    }

    /// <summary>
    /// 데이터 파일 패스 지정하기
    /// </summary>
    public static string pathForDocumentsFile(string filename)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Drops the last five characters of dataPath and then the last path segment:
            // /root/App/Data becomes /root/App, then /root, giving /root/Documents/filename.
            string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(Path.Combine(path, "Documents"), filename);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            string path = Application.persistentDataPath;
            // On Android the file goes in the parent of persistentDataPath. Other platforms use
            // the parent of dataPath, which in the editor is the project folder above Assets.
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(path, filename);
        }
        else
        {
            string path = Application.dataPath;
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(path, filename);
        }
    }
    #endregion
}
