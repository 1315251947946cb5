/// <summary>
/// Plain value records for rows loaded from tables. Each is keyed by an integer Id and describes
/// atlas sprites, model files, texts with optional links, or theme settings such as reward ranges.
/// </summary>
public struct SAtlasFileList
{
    public int      Id;
    public ushort   Type;
    public string   AtlasPrefab;
    public string   SpriteName;
}

public struct SFileList
{
    public int Id;
    public ushort PathType;
    public string FileName;
    public string FilePath;
}

public struct SModelFileList
{
    public int Id;
    public string FileName;
}

public struct SText
{
    public int Id;
    public string Text;
}

public struct STextList
{
    public int Id;
    public string Text;
    public int LinkId;
}

public struct SThemaInfo
{
    public int Id;
    public int Max;
    public int ADRewardMin;
    public int ADRewardMax;
    public int BGThemaIdx;
    public int NameId;
}
