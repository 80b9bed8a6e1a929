/*
 * Sets the particle system renderer's sorting order every time the object is enabled, so it draws
 * above renderers with lower orders.
 */
using UnityEngine;

public class ForegroundParticleSystem : MonoBehaviour {
    public int sortingOrder = 2;

	void OnEnable () 
	{
        BringToForeground();
	}

    void BringToForeground()
    {
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = sortingOrder;
    }
}
