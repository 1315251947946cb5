/*
 * Reads the pointer each frame. Swipe mode: a press on the touch area (layer InputArea) and a
 * release at least minDistanceForSwipe pixels away raise OnSwipe with the main direction (screen y
 * up is Up). Click mode: a press on a tile's collider (layer Pan) raises OnClick with its CPanObject.
 * A disabled detector raises nothing.
 */
using System;
using UnityEngine;

public enum SwipeDirection
{
	Up,
	Down,
	Left,
	Right,
}

public struct SwipeData
{
	public SwipeDirection Direction;
}

public class SwipeDetector : MonoBehaviour
{
	public static event Action<SwipeData> OnSwipe;
	public static event Action<CPanObject> OnClick;

	public EDETECTOR_MODE detecorMode = EDETECTOR_MODE.Swipe;
	public float minDistanceForSwipe = 20f;

	private bool m_Pressed;
	private Vector2 m_DownPosition;

	void OnDisable()
	{
		m_Pressed = false;
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			OnPress(Input.mousePosition);
		}

		if (Input.GetMouseButtonUp(0) && m_Pressed)
		{
			m_Pressed = false;
			if (detecorMode == EDETECTOR_MODE.Swipe)
			{
				OnRelease(Input.mousePosition);
			}
		}
	}

	void OnPress(Vector3 position)
	{
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(position);
		if (detecorMode == EDETECTOR_MODE.Swipe)
		{
			m_Pressed = Physics.Raycast(ray, out hit, Mathf.Infinity, GlobalValue.MaskInputArea);
			m_DownPosition = position;
			return;
		}

		if (Physics.Raycast(ray, out hit, Mathf.Infinity, GlobalValue.MaskPan))
		{
			CPanObject panObject = hit.collider.GetComponentInParent<CPanObject>();
			if (panObject != null && OnClick != null)
			{
				OnClick(panObject);
			}
		}
	}

	void OnRelease(Vector2 position)
	{
		float dx = position.x - m_DownPosition.x;
		float dy = position.y - m_DownPosition.y;
		if (Mathf.Max(Mathf.Abs(dx), Mathf.Abs(dy)) < minDistanceForSwipe || OnSwipe == null)
		{
			return;
		}

		SwipeData swipeData = new SwipeData();
		if (Mathf.Abs(dx) > Mathf.Abs(dy))
		{
			swipeData.Direction = dx > 0 ? SwipeDirection.Right : SwipeDirection.Left;
		}
		else
		{
			swipeData.Direction = dy > 0 ? SwipeDirection.Up : SwipeDirection.Down;
		}
		OnSwipe(swipeData);
	}
}
