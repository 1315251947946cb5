/*
 * Parses delimited text into rows of named columns. The first line that is not a comment supplies
 * the column names, and each later non-comment line becomes a CCols that maps those names to its
 * cells. CTxtParser collects the rows in a CRows list; callers index a row by number and read a
 * cell by column name through CCols, whose To* helpers convert cell text to numbers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Util
{
    public class CCols
    {
        Dictionary<string, string> m_Dictionary = new Dictionary<string, string>();


        public string this[string key]
        {
            get
            {
                // A missing key is only logged here, and the lookup that follows still throws
                // KeyNotFoundException.
                if (!m_Dictionary.ContainsKey(key))
                {
                    UnityEngine.Debug.Log("CCols Key err: " + key);
                    UnityEngine.Debug.Log("Key Value == null. Remove to Comment or check -> Key Value ");
                }
                if (m_Dictionary[key] == null)
                {
                    UnityEngine.Debug.Log("CCols Value err: " + key);
                }
                return m_Dictionary[key];
            }
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
		{
			return m_Dictionary.GetEnumerator();
		}

        public void Add(string key, string value)
        {
            // For a repeated key the first value is kept and later values are dropped without
            // notice.
            if (!m_Dictionary.ContainsKey(key))
            {
                m_Dictionary.Add(key, value);
            }
        }

        public string ToS(string key)
        {
            return this[key];
        }

        public UInt16 ToUI16(string key)
        {
            UInt16 data = 0;
            // If TryParse fails, the fallback parses as UInt32 and casts with overflow checking,
            // so "70000" throws OverflowException and non-numeric text throws FormatException.
            if (UInt16.TryParse(this[key], out data))
            {
                return data;
            }
            UnityEngine.Debug.LogWarning(string.Format("failed conversion Key:{0} Value:{1}", key, this[key]));
            return checked((UInt16)UInt32.Parse(this[key]));
        }

        public UInt32 ToUI32(string key)
        {
            // Convert.ToUInt32 returns 0 for a null string and throws FormatException for text
            // that is not a number; the other Convert helpers below behave the same way for their
            // types.
            return Convert.ToUInt32(this[key]);
        }

        public byte ToByte(string key)
        {
            return Convert.ToByte(this[key]);
        }

        public int ToI(string key)
        {
            return Convert.ToInt32(this[key]);
        }

        public Int16 ToI16(string key)
        {
            return Convert.ToInt16(this[key]);
        }

        public Int32 ToI32(string key)
        {
            return Convert.ToInt32(this[key]);
        }

        public Int64 ToI64(string key)
        {
            return Convert.ToInt64(this[key]);
        }

        public float ToF(string key)
        {
            // Parsing uses the current culture, so the decimal separator in the text has to match
            // it.
            return Convert.ToSingle(this[key]);
        }

        public double ToD(string key)
        {
            return Convert.ToDouble(this[key]);
        }

    }



    public class CRows
    {
        List<CCols> m_List = new List<CCols>();

        public CCols this[int index]
        {
            get
            {
                return m_List[index];
            }
        }

        public IEnumerator<CCols> GetEnumerator()
        {
            return m_List.GetEnumerator();
        }

        public void Add(CCols Cols)
        {
            m_List.Add(Cols);
        }

        public int Count
        {
            get
            {
                return m_List.Count;
            }
        }

    }

    public class CTxtParser
    {
        protected CRows m_Rows = new CRows();

        public CTxtParser()
        {
        }

        public CTxtParser(String FileName, params char[] ColDelim)
        {
            Open(FileName, ColDelim);
        }

        public CTxtParser(StreamReader Reader, params char[] ColDelim)
        {
            Open(Reader, ColDelim);
        }

        public CRows Open(string FileName, params char[] ColDelim)
        {
            // Text is read as UTF-16 unless a byte order mark names another encoding.
            using (var Reader = new StreamReader(CFilePath.GetApplicationPathForFile(FileName), System.Text.Encoding.Unicode, true))
            {
                // Rows are appended to m_Rows, so opening a second file with the same parser adds
                // to the rows already there, with headers taken from the new file.
                return Open(Reader, ColDelim);
            }
        }

        public CRows Open(StreamReader Reader, params char[] ColDelim)
        {
            bool IsFirst = true;
            List<string> CName = new List<string>();
            string[] Cells = null;
            while (Reader.Peek() >= 0)
            {
				Cells = Reader.ReadLine().Split(ColDelim);
                // A first cell shorter than two characters never matches, so an empty line is not
                // skipped and is read as a header or a row.
                if (String.Compare("//", 0, Cells[0], 0, 2) != 0) //判定記号になっていなければ
                {
                    CCols Cols = null;
                    // The header line creates no row; Cols stays null on that pass and is used
                    // only for later lines.
                    if (!IsFirst)
                    {
                        Cols = new CCols();
                        m_Rows.Add(Cols);
                    }
                    for (var i = 0; i < Cells.Length; i++)
                    {
                        var str  = Cells[i];
                        if (IsFirst)
						{
							CName.Add(str);
						}
						else if (i < CName.Count)
						{
							// Cells beyond the header width are dropped, and a short row lacks the
							// later names: with header id,name,hp and row 1,foo, reading hp logs
							// an error and throws.
							Cols.Add(CName[i], str);
						}
                    }
                    // IsFirst is cleared only after a line that is not a comment, so comment lines
                    // may come before the header.
                    IsFirst = false;
                }
            }
            return m_Rows;
        }

        public int Count
        {
            get
            {
                return m_Rows.Count;
            }
        }

        public CCols this[int i]
        {
            get
            {
                return m_Rows[i];
            }
        }
    }
}
