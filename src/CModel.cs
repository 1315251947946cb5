/*
 * Moves a model over several frames by coroutine, then invokes the completion callback. The target
 * is either a fixed point or a Transform whose position is re-read every frame. SetTweenScale
 * replays the child scale tween.
 */
using UnityEngine;
using System.Collections;

public class CModel : MonoBehaviour
{
	float closeDistance = 0.02f;

	Transform mTransform;
	TweenScale tweenScale;

	public Transform transEffect { get; set; }
	void Awake()
	{
		mTransform = transform;

		if (tweenScale == null)
		{
			tweenScale = mTransform.GetComponentInChildren<TweenScale>();
		}
	}

	public void MoveTarget(EDirection dir, Transform target, System.Action callback)
	{
		StartCoroutine(SmoothMovementTarget(target, callback));
	}

	IEnumerator SmoothMovementTarget(Transform target, System.Action callback)
	{
		float sqrRemainingDistance = (mTransform.position - target.position).sqrMagnitude;

		// Each frame closes the fraction deltaTime * inverseMoveTime of the remaining gap, which
		// Lerp clamps to 1, so the motion eases out; at 0.25 the gap shrinks by a quarter per
		// frame. The loop stops once the squared distance is at most 0.02, about 0.14 units,
		// without snapping onto the end point.
		while (sqrRemainingDistance > closeDistance)
		{
			mTransform.position = Vector3.Lerp(mTransform.position, target.position, Time.deltaTime * Global.PanMgr.inverseMoveTime);
			sqrRemainingDistance = (mTransform.position - target.position).sqrMagnitude;

			yield return null;
		}

		callback?.Invoke();
	}


	public void Move(EDirection dir, Vector3 end, System.Action callback)
	{
		StartCoroutine(SmoothMovement(end, callback));
	}

	IEnumerator SmoothMovement(Vector3 end, System.Action callback)
	{
		float sqrRemainingDistance = (mTransform.position - end).sqrMagnitude;

		while (sqrRemainingDistance > closeDistance)
		{
			mTransform.position = Vector3.Lerp(mTransform.position, end, Time.deltaTime * Global.PanMgr.inverseMoveTime);
			sqrRemainingDistance = (mTransform.position - end).sqrMagnitude;

			yield return null;
		}

		callback?.Invoke();
	}

	public void SetTweenScale()
	{
		tweenScale.ResetToBeginning();
		tweenScale.PlayForward();
	}
}
