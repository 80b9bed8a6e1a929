using System.Collections;
using UnityEngine;

/// <summary>
/// Pool of effect objects kept as this object's children. A child handed out is switched on, which
/// restarts its effect, and is switched off again after objectLifetime seconds, which returns it
/// to the pool.
/// </summary>
public class ObjectPool : MonoBehaviour {
	public float objectLifetime = 1.5f;

	/// <summary>
	/// Hands out the first inactive child; with every child in use it gives null and returns false.
	/// </summary>
	public bool TryGetNextObject(out GameObject nextObject) {
		for (int i = 0; i < transform.childCount; i++) {
			GameObject child = transform.GetChild(i).gameObject;
			if (!child.activeSelf) {
				child.SetActive(true);
				StartCoroutine(ReturnAfterLifetime(child));
				nextObject = child;
				return true;
			}
		}

		nextObject = null;
		return false;
	}

	public int ActiveObjectCount() {
		int count = 0;
		for (int i = 0; i < transform.childCount; i++) {
			if (transform.GetChild(i).gameObject.activeSelf) {
				count++;
			}
		}
		return count;
	}

	private IEnumerator ReturnAfterLifetime(GameObject pooledObject) {
		yield return new WaitForSeconds(objectLifetime);
		pooledObject.SetActive(false);
	}
}
