/*
 * Accepts UI raycast hits only in the centre of this RectTransform and rejects points within
 * Margin of any edge, where Margin is a fraction of width and height.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CustomUIImageCollision : MonoBehaviour, ICanvasRaycastFilter 
{
	public float Margin = 0.2f;

	RectTransform rectTransform;

	void Awake()
	{
		rectTransform = transform as RectTransform;
	}

	void Update()
	{
	}

	public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
	{
		Vector2 localPosition;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, screenPoint, eventCamera, out localPosition);
		
		// Maps the local point to 0..1 across the rect. With Margin 0.2, a point 10 units in from
		// the left of a 100-wide rect gives 0.1 and is rejected.
		Vector2 normalized = localPosition - rectTransform.rect.min;
		normalized.x /= rectTransform.rect.width;
		normalized.y /= rectTransform.rect.height;
	 
		return normalized.x > Margin && 
				normalized.y > Margin && 
				normalized.x < 1.0f - Margin && 
				normalized.y < 1.0f - Margin;
	}
}
