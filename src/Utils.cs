using System;
using UnityEngine;

public static class Utils {
	/// <summary>
	/// World point under a UI element of a screen-space canvas, on the z = 0 plane where the game's
	/// sprites are.
	/// </summary>
	public static Vector3 GetWorldPositionOfCanvasElement(GameObject element) {
		Vector3 worldPosition = Camera.main.ScreenToWorldPoint(element.transform.position);
		worldPosition.z = 0;
		return worldPosition;
	}

	/// <summary>
	/// Any member of the enum, each equally likely.
	/// </summary>
	public static T GetRandomEnum<T>() {
		Array values = Enum.GetValues(typeof(T));
		return (T)values.GetValue(UnityEngine.Random.Range(0, values.Length));
	}
}
