/*
 * Appends points to the UILineRenderer on the same object, which Awake fetches, or clears it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions;

[RequireComponent(typeof(UILineRenderer))]
[DisallowMultipleComponent]
public class UILineRendererHelper : MonoBehaviour
{
    private UILineRenderer lineRenderer;

	void Awake() {
		lineRenderer = GetComponent<UILineRenderer>();
	}

	public void AddPoint(int x, int y) {
		Vector2 point = new Vector2() {
			x = x,
			y = y,
		};
		// Copies the current points, appends one and assigns a new array, so each call costs time
		// in proportion to the point count.
		List<Vector2> points = new List<Vector2>(lineRenderer.Points);
		points.Add(point);
		lineRenderer.Points = points.ToArray();
	}

	public void AddPoint(Vector2 pos) {
		List<Vector2> points = new List<Vector2>(lineRenderer.Points);
		points.Add(pos);
		lineRenderer.Points = points.ToArray();
	}

	public void Clear() {
		lineRenderer.Clear();
	}
}
