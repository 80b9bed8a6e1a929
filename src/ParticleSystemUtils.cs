using UnityEngine;

public static class ParticleSystemUtils {
	/// <summary>
	/// Seconds an effect made here lives before it is destroyed.
	/// </summary>
	private const float EFFECT_LIFETIME = 5f;

	/// <summary>
	/// Makes a copy of the prefab under parent, plays its particle system and destroys the copy
	/// after EFFECT_LIFETIME seconds. worldPositionStays as in Transform.SetParent.
	/// </summary>
	public static ParticleSystem InstantiateEffectUnder(GameObject effectPrefab, Transform parent, bool worldPositionStays) {
		GameObject effect = Object.Instantiate(effectPrefab);
		effect.transform.SetParent(parent, worldPositionStays);
		ParticleSystem ps = effect.GetComponentInChildren<ParticleSystem>();
		ps.Play();
		Object.Destroy(effect, EFFECT_LIFETIME);
		return ps;
	}
}
