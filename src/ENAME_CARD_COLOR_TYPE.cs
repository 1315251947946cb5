/// <summary>
/// Two five-value groups start at 0 and 5, then MP 10, DamageOrHP 11, Max 12; the two aliases equal
/// the group starts, 5 and 0.
/// </summary>
public enum ENAME_CARD_COLOR_TYPE
{
	MissOrSuccess,
	Block,
	Critical,
	Dot,
	Reflect,
	MissOrSuccess1,
	Block1,
	Critical1,
	Dot1,
	Reflect1,
	MP,
	DamageOrHP,
	Max,
	AttackResultTypeAttack = 5,
	AttackResultTypeTarget = 0
}
