/*
 * Each time the object is enabled, picks one string at random from the pool and writes it into
 * every child Text found at Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomText : MonoBehaviour {
    public string[] randomTextPool;

    private Text[] randomTexts;

	void Awake () {
        randomTexts = GetComponentsInChildren<Text>();
	}

    void OnEnable()
    {
        // The int overload of Random.Range excludes the upper bound, so the index stays in range;
        // the pool must hold at least one entry.
        string randomText = randomTextPool[Random.Range(0, randomTextPool.Length)];
        for (int i = 0; i < randomTexts.Length; i++)
        {
            randomTexts[i].text = randomText;
        }
    }
}
