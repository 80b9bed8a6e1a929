/*
 * Relays two reel animation events to the scene's GamblingRoomUI, passing this reel's tier as an
 * int index. The UI is looked up once, in Awake.
 */
using UnityEngine;

public class GamblingReelAnimationEventHandler : MonoBehaviour
{
    public GamblingTierData.Tier gamblingTier;

    private GamblingRoomUI gamblingRoomUI;

    void Awake()
    {
        gamblingRoomUI = FindObjectOfType<GamblingRoomUI>();
    }

    public void OnGamblingRewardTextShown()
    {
        gamblingRoomUI.OnGamblingRewardTextShown((int)gamblingTier);
    }

    public void OnGamblingReelStopped()
    {
        gamblingRoomUI.OnGamblingReelAnimationStopped((int)gamblingTier);
    }
}
