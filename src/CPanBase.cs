/*
 * Holds the board as rows of cells, indexed pans[v][h] in CBackupPan.
 */
using UnityEngine;

public class CPanBase : MonoBehaviour
{
	public CPanArray[] pans;
}
