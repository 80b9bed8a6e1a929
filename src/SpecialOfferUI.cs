/*
 * Reveals the special offer button on a percentage roll, through a scene instance that is found
 * lazily and cached.
 */
using UnityEngine;

public class SpecialOfferUI : MonoBehaviour {

    [Tooltip("Uniqe Special Offer chance, in percentage")]
    public float specialOfferChance;

    public Transform specialOfferButton;


    private static SpecialOfferUI _instance;

    public static SpecialOfferUI instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (SpecialOfferUI)FindObjectOfType(typeof(SpecialOfferUI));
            }

            return _instance;
        }
    }

    public void GenerateSpecialOffer()
    {
        // With specialOfferChance 25, about a quarter of calls reveal the button. With 0, none do.
        // Nothing here hides it again.
        float chance = Random.Range(0f, 100f);

        if (chance < specialOfferChance)
        {
            specialOfferButton.gameObject.SetActive(true);
        }
    }
}
