/// <summary>
/// Five values numbered 0 to 4; GameOption is zero and the default.
/// </summary>
public enum EGAMEOPTION_TAB_KIND
{
	GameOption,
	Account,
	Music,
	Restore,
	PaymentLog
}
