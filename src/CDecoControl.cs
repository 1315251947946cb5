/*
 * Shows the pooled model for one cell's numTableIdx, plus a pooled effect for indices above 11,
 * and can play a scale and number-text animation when the model changes. ChangeModel and
 * ResetModel spawn the model from DynamicPoolMgr by a name built from the index. DespawnModel
 * returns the model and its effect to their pools and resets the stored index.
 */
using UnityEngine;

public class CDecoControl : MonoBehaviour
{
	/// <summary>
	/// Index of the shown model. It is INVALID_VALUE when no model is shown, and DespawnModel
	/// restores that value.
	/// </summary>
	int imageNumTableIdx = GlobalValue.INVALID_VALUE;

	private BoxCollider clickArea
	{
		get;
		set;
	}

	public int NextMovePosX = -1;
	public int NextMovePosY = -1;

	public TextMesh textNumber;
	public TweenPosition textTweenPos;

	public CModel model;
	public Transform target;

	/// <summary>
	/// The click collider starts disabled, and only SetClickArea turns it on.
	/// </summary>
	void Awake()
	{
		clickArea = GetComponent<BoxCollider>();
		if(clickArea.enabled)
		{
			clickArea.enabled = false;
		}
	}

	/// <summary>
	/// Despawns the current model first, so passing INVALID_VALUE just empties the cell.
	/// </summary>
	public void ChangeModel(int numTableIdx, bool tweenScale = false)
	{
		if(model != null)
		{
			DespawnModel();
		}

		if(numTableIdx == GlobalValue.INVALID_VALUE)
		{
			return;
		}

		if (imageNumTableIdx == numTableIdx)
		{
			return;
		}

		imageNumTableIdx = numTableIdx;
		string name = GetModelName(numTableIdx);
		GameObject go = Global.DynamicPoolMgr.Spawn(name);
		go.transform.parent = this.transform;
		go.transform.localPosition = Vector3.zero;
		model = go.GetComponent<CModel>();

		if (numTableIdx > 11)
		{
			CreateAttachEffect(go.transform);
		}

		if (tweenScale)
		{
			model.SetTweenScale();
			// The number text animates only if the caller has set it, and OnEndTween clears it
			// again.
			if (!string.IsNullOrEmpty(textNumber.text))
			{
				if (!textTweenPos.gameObject.activeSelf)
				{
					textTweenPos.gameObject.SetActive(true);
				}
				textTweenPos.ResetToBeginning();
				textTweenPos.PlayForward();
			}
		}
	}

	void CreateAttachEffect(Transform poolObj)
	{
		GameObject eff = Global.PoolMgr.Spawn("FX_eff");
		if (eff != null)
		{
			eff.transform.parent = poolObj;
			eff.transform.localPosition = Vector3.zero;
			model.transEffect = eff.transform;
		}
	}

	public void OnEndTween()
	{
		textTweenPos.gameObject.SetActive(false);
		textNumber.text = "";
	}

	public void DespawnModel()
	{
		if(model == null)
		{
			return;
		}

		if (model.transEffect != null)
		{
			model.transEffect.parent = Global.PoolMgr.BaseTransform;
			Global.PoolMgr.Despawn(model.transEffect.gameObject);
			model.transEffect = null;
		}

		Global.DynamicPoolMgr.Despawn(model.gameObject);
		imageNumTableIdx = GlobalValue.INVALID_VALUE;
		model = null;
	}

	/// <summary>
	/// Rebuilds the model from the stored index. If a model is still present, it logs an error and
	/// does nothing.
	/// </summary>
	public void ResetModel()
	{
		if (model != null)
		{
			Debug.LogError("model != null check");
			return;
		}

		string name = GetModelName(imageNumTableIdx);
		GameObject go = Global.DynamicPoolMgr.Spawn(name);
		go.transform.parent = this.transform;
		go.transform.localPosition = Vector3.zero;
		model = go.GetComponent<CModel>();

		if (imageNumTableIdx > 11)
		{
			CreateAttachEffect(go.transform);
		}
	}

	static string GetModelName(int numTableIdx)
	{
		return string.Format("deco_model_{0}", numTableIdx);
	}

	public void SetClickArea(bool bEnable)
	{
		clickArea.enabled = bEnable;
	}
}
