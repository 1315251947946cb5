/// <summary>
/// Identifier enumerations for the game client, covering notice categories, ranking windows,
/// resource folders, revival and user states, window IDs and more. Several keep a trailing Max or
/// paired Begin/End members so code can count or classify by integer range. Member order and
/// explicit numbers are part of their meaning, and inserting a member shifts every implicit value
/// after it.
/// </summary>
public enum EPointNoticType
{
    Cristal,
    Money,
    Ian,
    Skill,
    Action,
    Achieve,
    Guild,
    Arena,
    Chaos,
    Mileage,
    Boost,
    Time,
    Exp,
    GuildTotal,

    // 마지막 항상 여기 둘 것
    Max,
}

public enum ERANKWIN_TYPE
{ 
    LEV = 0,
    GEARSCORE,

    INDUN_4000,
    INDUN_4300,
    INDUN_4100,
}

/// <summary>
/// Values are spaced in bands: data 1–3, windows 10, texture 20, prefabs 39–43, sounds 60–62 and
/// atlas 70. A new folder can go into its band without renumbering the others.
/// </summary>
public enum ERESOURCE_PATH
{
    ERESOURCE_PATH_NONE = 0,

    ERESOURCE_PATH_DATA_BINARY = 1,
    ERESOURCE_PATH_DATA_COMMON = 2,
    ERESOURCE_PATH_DATA_LANGUAGE = 3,

    ERESOURCE_PATH_WINDOWS = 10,
    ERESOURCE_PATH_TEXTURE = 20,

    ERESOURCE_PATH_PREFABS_EFFECT_POOL = 39,
    ERESOURCE_PATH_PREFABS_EFFECT = 40,
    ERESOURCE_PATH_PREFABS = 41,
    ERESOURCE_PATH_PREFABS_SYSTEM = 42,
    ERESOURCE_PATH_PREFABS_MAPOBJECT = 43,

    ERESOURCE_PATH_SOUNDS = 60,
    ERESOURCE_PATH_SOUNDS_BGM = 61,
    ERESOURCE_PATH_SOUNDS_SFX = 62,

    ERESOURCE_PATH_ALTAS = 70,
    ERESOURCE_PATH_NGUI_ATLAS_MOBILE = 71,

    ERESOURCE_PATH_MATERIAL_INGAME = 80,
    ERESOURCE_PATH_MATERIAL_UI = 81,

}

public enum ERESTEXP_UI_STATE
{
    ERESTEXP_UI_STATE_REQ = 0,
    ERESTEXP_UI_STATE_ANS = 1,
}

public enum EREVIVAL_TYPE
{
    TOWN,
    SAFE, //현재 마지막 세이프존 (콜로세오, 사새)
    INDUN_LOGOUT,
    NO_REVIVAL
}

public enum EREVIVAL_TYPE_UI
{
    Back_0,
    Back_1
}

public enum ESKILLLEARN_TYPE
{
    ESKILLLEARN_TYPE_NONE = 0,

    ESKILLLEARN_TYPE_ACTIVE = 1,
    ESKILLLEARN_TYPE_PASSIVE = 2,
}

public enum ESYSTEMNOTICE_UI_TYPE
{
    ESYSTEMSKILL_NOTICE_TYPE_LEVREWARD_ACHIEVE = 0,
    ESYSTEMSKILL_NOTICE_TYPE_SKILL = 1,
    ESYSTEMSKILL_NOTICE_TYPE_CHALLANGE_DUNGEON = 2,
    ESYSTEMSKILL_NOTICE_TYPE_SYSTEM = 3,
    ESYSTEMSKILL_NOTICE_TYPE_QUEST = 4,
}

public enum ESpriteType
{
    /// <summary>
    /// None is -1, so Sprite implicitly becomes 0 and Sprite_2D becomes 1.
    /// </summary>
    None = -1,
    Sprite,
    Sprite_2D
}

public enum ETERRITORY_INVEN_STATE 
{
    Close = 0,
    Open  = 1,
}

public enum ETIMERWIN_TYPE
{
    Normal,
    Top,
}

public enum ETOSPOPUP_TYPE
{
    ETOSPOPUP_TYPE_WITHDRAW = 0,
    ETOSPOPUP_TYPE_MILEAGE = 1,
}

public enum EUPDATE_UI_TYPE
{
    None,
    Coin,
    ItemCount
};

public enum EUSER_STATE
{
    USER_STATE_NORMAL = 0,
    USER_STATE_BANCHAT,
    USER_STATE_BLOCK,
}

public enum EUSER_TYPE
{
    USER_TYPE_UNKNOWN = 0,
    USER_TYPE_NORMAL = 1,
    USER_TYPE_GM = 99,
    USER_TYPE_ADMIN = 100,
}

public enum EWAREHOUSE_TAB
{
    ETAB_0 = 0,
    ETAB_1 = 1,
    ETAB_2 = 2,
    ETAB_3 = 3,
    ETAB_4 = 4,
    ETAB_5 = 5,
    ETAB_6 = 6,
    ETAB_7 = 7,

    /// <summary>
    /// MAX is 8, one past the last tab, which equals the number of tabs.
    /// </summary>
    MAX
}

public enum EWEB_TYPE
{
    Start = 0,
    Notice = 1,
    URL = 2,
    Patch = 3
}

/// <summary>
/// Each group sits strictly between its Begin and End markers; for example, Main_UI_Begin 1 and
/// Main_UI_End 6 enclose windows 2 to 5.
/// </summary>
public enum EWINDOW_ID
{
	NONE = 0,

	Main_UI_Begin = 1,

	LoadingWindow = 2,
	PlayGameWindow = 3,
	MainMenuWindow = 4,
    ThemaWindow = 5,

	Main_UI_End = 6,

    Base_UI_Begin = 7,

    ShopWindow = 8,
    ThemaStepWindow = 9,
    PrivacyPolicyWindow = 10,
    TermsOfServiceWindow = 11,
    
    Base_UI_End = 12,

    PopUp_Base_UI_Begin = 13,

    OptionWindow = 14,
    TutorialWindow = 15,
    ADWindow = 16,

    PopUp_Base_UI_End = 17,

	/// <summary>
	/// Max implicitly gets 18, one past PopUp_Base_UI_End 17, so the message-box IDs 19 to 22 lie
	/// above it.
	/// </summary>
	Max,

	MsgBox_UI_Begin = 19,
	MsgBox = 20,
    MsgBoxCash = 21,

    MsgBox_UI_End = 22,
}

public enum EWING_TAB_KIND
{
    Wing = 0,
    Costume = 1
};

public enum EWINOW_ACTIVE_ANIMATION_TYPE
{
    None,

    ScaleHV,
    ScaleHorizontal,
    ScaleVertical,
    FadeIn,
    FadeOut,

    ScaleHV_FadeIn,
    ScaleHorizontal_FadeIn,
    ScaleVertical_FadeIn
}
