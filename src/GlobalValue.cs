/*
 * Holds shared game constants and lookup helpers: score bonuses and display strings per tile
 * index, id formulas for theme models and reward objects, weighted random draws for rewards and
 * balloon items, and layer masks. The random helpers call UnityEngine.Random.Range with int
 * arguments, whose upper bound is exclusive, so Range(1, 101) yields 1 to 100.
 */
using UnityEngine;

public class GlobalValue
{
    public static float AppVersion;

	public static readonly int INVALID_VALUE = -1;
	public static int MaxHorizontalLine = 4;
	public static int MaxVerticalLine = 4;
	public static readonly int MaxRestoreCnt = 5;
    public static int PanMax = 16;

    /// <summary>
    /// Index i stands for the tile value 2^(i+1), and -1 means no tile. Any index outside -1 to 14
    /// logs a warning and returns 0.
    /// </summary>
    public static int GetScoreBonusTable(int PanNumIdx)
    {
        switch(PanNumIdx)
        {
            case -1:    return 0;       //None
            case 0:     return 0;       //2
            case 1:     return 0;       //4
            case 2:     return 0;       //8
            case 3:     return 0;       //16
            case 4:     return 0;       //32
            case 5:     return 0;       //64
            case 6:     return 0;       //128
            case 7:     return 80;      //256
            case 8:     return 160;     //512
            case 9:     return 320;     //1024
            case 10:    return 1000;    //2048
            case 11:    return 2500;    //4096
            case 12:    return 5000;    //8192
            case 13:    return 7500;    //16384
            case 14:    return 10000;   //32768

            default:
                Debug.LogWarningFormat("out of range:{0}",PanNumIdx);
                return 0;
        }
    }

    public static string GameServiceUserName { get; set; }
    /// <summary>
    /// Entry i is the decimal text of 2^(i+1). GetNumTableString does no bounds check, so idx must
    /// be 0 to 14.
    /// </summary>
    private static string[] numTable = new string[] { "2", "4", "8", "16", "32", "64", "128", "256", "512", "1024", "2048", "4096", "8192", "16384", "32768" };
    public static string GetNumTableString(int idx)
    {
        return numTable[idx];
    }

    public static readonly int DefRewardCoin = 50;

    //Thema:11種類
    public static int MaxThema = 11;
    public static int ThemaMissionObjectMax = 7; //選択出来るオブジェクト正解 7種類(パンダ以外)

    //Thema Object Model Id:7種類
    public static int GetThemaModelId(int ThemaIdx)
    {
        // For example, theme 3 gives 10300.
        return ThemaIdx * 100 + 10000;
    }

    //ご褒美たま
    public static readonly int RewardADCoinMin = 500;
    public static readonly int RewardADCoinMax = 1000;

    /// <summary>
    /// Rolls 1 to 100. Rolls 1-23, 24-46, 47-69 and 70-92 give types 0 to 3; the fourth test is
    /// only reached for values above 69. Rolls 93-97 give type 4, 98-99 give type 5, and 100 gives
    /// type 6. The id is type + theme*10 + 100, so theme 2 with type 4 gives 124.
    /// </summary>
    public static int GetRewardRandomThemaObjectId(int ThemaIdx)
    {
        int RandomValue = Random.Range(1, 101);
        int RandomType = 0;
        if (RandomValue <= 23)          //23%
        {
            RandomType = 0;
        }
        else if (RandomValue > 23 && RandomValue <= 46) //23%
        {
            RandomType = 1;
        }
        else if (RandomValue > 46 && RandomValue <= 69)//23%
        {
            RandomType = 2;
        }
        else if (RandomValue > 46 && RandomValue <= 92) //23%
        {
            RandomType = 3;
        }
        else if (RandomValue > 92 && RandomValue <= 97) //5%
        {
            RandomType = 4;
        }
        else if (RandomValue > 97 && RandomValue <= 99) //2%
        {
            RandomType = 5;
        }
        else //1%
        {
            RandomType = 6;
        }

        return RandomType + ThemaIdx * 10 + 100;
    }

    //BOXアイテム
    public static int GetRewardRandomBoxThemaObjectId(out int themaIdx)
    {
        // Rolls 1 to 1000 and never yields type 0. Rolls 1-275, 276-550 and 551-825 give types 1
        // to 3, 826-913 gives type 4, 914-968 gives type 5, and 969-1000 gives type 6.
        int RandomValue = Random.Range(1, 1001);
        int RandomType = 0;
        if (RandomValue <= 275)          //27.5%
        {
            RandomType = 1;
        }
        else if (RandomValue > 275 && RandomValue <= 550) //27.5%
        {
            RandomType = 2;
        }
        else if (RandomValue > 550 && RandomValue <= 825)//27.5%
        {
            RandomType = 3;
        }
        else if (RandomValue > 825 && RandomValue <= 913) //8.8%
        {
            RandomType = 4;
        }
        else if (RandomValue > 913 && RandomValue <= 968) //5.5%
        {
            RandomType = 5;
        }
        else //3.2%
        {
            RandomType = 6;
        }

        //Thema
        themaIdx = Random.Range(0, MaxThema);
        // The theme is drawn separately, from 0 to MaxThema-1, and combined with the same id
        // formula used above.
        return RandomType + themaIdx * 10 + 100;
    }


    //風船シャッフル
    public static int GetBalloonRandomItem(out EITEM_TYPE itemType)
    {
        // Each item type comes with a count of 1 at 30%. A count of 2 comes at 4% for Clean and 3%
        // each for Upgrade and Undo. The return value is that count.
        int nRand = Random.Range(1, 101);
        if (nRand <= 30)        //30%
        {
            itemType = EITEM_TYPE.Clean;
            return 1;
        }
        else if(nRand > 30 && nRand <= 60) //30%
        {
            itemType = EITEM_TYPE.Upgrade;
            return 1;
        }
        else if(nRand > 60 && nRand <= 90) //30%
        {
            itemType = EITEM_TYPE.Undo;
            return 1;
        }
        else if(nRand > 90 && nRand <= 94) //4%
        {
            itemType = EITEM_TYPE.Clean;
            return 2;
        }
        else if(nRand > 94 && nRand <= 97) //3%
        {
            itemType = EITEM_TYPE.Upgrade;
            return 2;
        }
        else //3%
        {
            itemType = EITEM_TYPE.Undo;
            return 2;
        }
    }
    //レイヤーマスク取得
    public static int MaskInputArea { get; protected set; }
    public static int MaskPan { get; protected set; }

    /// <summary>
    /// Each mask is a single bit at the layer's index. Call this before reading the masks, because
    /// they are 0 until then.
    /// </summary>
    public static void InitCommonLayerMaskField()
    {
        MaskInputArea = 1 << LayerMask.NameToLayer(ELayerName.InputArea.ToString());
        MaskPan = 1 << LayerMask.NameToLayer(ELayerName.Pan.ToString());
    }
}
