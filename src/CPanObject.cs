/*
 * One board cell: it stores its grid indices and value, exposes its position and current model,
 * and switches selection mode on or off.
 */
using UnityEngine;

public class CPanObject : MonoBehaviour
{
	Transform mTransform;

	public CDecoControl decoControl;

	public int numTableIdx;
	public int indexY;
	public int indexX;

	public bool sum = false;

	void Awake()
	{
		mTransform = transform;
	}

	public Vector3 GetPos()
	{
		return mTransform.position;
	}

	public Transform GetModel()
	{
		if (decoControl.model != null)
		{
			return decoControl.model.transform;
		}

		return null;
	}

	GameObject m_SelectMagic = null;
	/// <summary>
	/// Enabling spawns the highlight only once and moves it onto this cell; disabling returns it to
	/// the pool.
	/// </summary>
	public void SelectMode(bool enable)
	{
		decoControl.SetClickArea(enable);
		if (enable)
		{
			if (m_SelectMagic == null)
			{
				m_SelectMagic = Global.PoolMgr.Spawn("main_base_up");
			}
			m_SelectMagic.transform.position = mTransform.position;
		}
		else
		{
			if (m_SelectMagic != null)
			{
				Global.PoolMgr.Despawn(m_SelectMagic);
				m_SelectMagic = null;
			}
		}
	}
}
