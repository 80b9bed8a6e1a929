/*
 * Shows a floating value text for each coin reward from the gambling room, using a pooled effect
 * object. The effect's spot comes from effectPositions, indexed by how many pool objects are
 * active. Every Text under the effect gets the formatted reward value.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamblingRoomUIEffects : MonoBehaviour
{
    public ObjectPool gamblingCoinRewardValueEffectPool;
    public Transform[] effectPositions;

    private void Start()
    {
        GamblingRoomController.onCoinRewardEarned += OnCoinRewardEarned;
    }

    private void OnDestroy()
    {
        GamblingRoomController.onCoinRewardEarned -= OnCoinRewardEarned;
    }

    public void OnCoinRewardEarned(BigInteger value)
    {
        GameObject effect;
        // While every pooled effect is still showing, this reward shows none.
        if (!gamblingCoinRewardValueEffectPool.TryGetNextObject(out effect))
        {
            return;
        }

        // Index = active count minus one, clamped to the array. With 3 positions, 1 active gives
        // index 0, and 5 active are clamped to index 2.
        int activePoolPosition = Mathf.Clamp(gamblingCoinRewardValueEffectPool.ActiveObjectCount() - 1, 0,  effectPositions.Length - 1);

        effect.transform.localPosition = effectPositions[activePoolPosition].localPosition;

        var texts = effect.GetComponentsInChildren<Text>();
        var valueStr = value.ToStringFormatted();

        for (var i = 0; i < texts.Length; i++)
        {
            texts[i].text = valueStr;
        }
    }
}
