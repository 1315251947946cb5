/*
 * Two values, Global as 0 and default, and Korea as 1.
 */
using UnityEngine;
public enum ELOCAL
{
	Global,
	Korea
}
