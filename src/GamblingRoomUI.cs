/*
 * Runs the gambling room's screen elements: a token counter with a chip pile that grows and
 * shrinks with the token count, three slot reels with their handles, and a luck bonus label. Reel
 * clicks and animation events go to the GamblingRoomController set through SetController. That
 * controller then calls back StartGamblingReel with a reward text. StartGamblingReel starts the
 * reel and the handle and plays a sound, and a coroutine stops the reel after two seconds. Awake
 * must build the per-reel arrays before any reel method is used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GamblingRoomUI : MonoBehaviour
{
    /// <summary>
    /// Together these scale the pile so that 1000 tokens or more show 55 chips.
    /// </summary>
    private const int MAX_CHIPS_COUNT = 55;
    private const int MAX_CHIPS_TOKEN_VALUE = 1000;
    private const float GAMBLING_REEL_ANIMATION_LENGTH = 2f;

    public RectTransform chipsImagePrefab;
    public RectTransform chipsImagePile;
    public RectTransform chipsImageWithText;

    public Text tokenText;
    public Text allLuckBonusText;

    public GameObject[] gamblingReels;
    /// <summary>
    /// These three arrays run parallel to gamblingReels, indexed by tier index 0 to 2.
    /// </summary>
    private Text[] gamblingReelTexts;
    private Animator[] gamblingReelAnimators;
    private Animator[] gamblingReelHandleAnimators;

    public AudioClip gamblingReelSFX;
    private GamblingRoomController gamblingRoomController;

    public void SetController(GamblingRoomController controller)
    {
        gamblingRoomController = controller;
    }
    
    void Awake()
    {
        // Allocation comes first because loading writes into these arrays.
        InitChildrenContainers();
        LoadChildrenContainers();
    }

    private void InitChildrenContainers()
    {
        gamblingReelTexts = new Text[gamblingReels.Length];
        gamblingReelAnimators = new Animator[gamblingReels.Length];
        gamblingReelHandleAnimators = new Animator[gamblingReels.Length];
    }

    private void LoadChildrenContainers()
    {
        for (int i = 0; i < gamblingReels.Length; i++)
        {
            // Inactive children are searched too. A reel with no child of an expected exact name
            // leaves a null entry for that reel.
            var children = gamblingReels[i].GetComponentsInChildren<Transform>(true);

            foreach (var child in children)
            {
                if (child.name == "MovingThingsPanel")
                {
                    gamblingReelAnimators[i] = child.GetComponent<Animator>();
                }
                if (child.name == "Handle")
                {
                    gamblingReelHandleAnimators[i] = child.GetComponent<Animator>();
                }
                else if (child.name == "SpinnerText (3)")
                {
                    gamblingReelTexts[i] = child.GetComponent<Text>();
                }
            }
        }
    }

    public void UpdateTokenPile(int tokenValue)
    {
        tokenText.text = tokenValue.ToString();

        // Example: 500 tokens gives 500/1000*55 = 27.5, truncated to 27 chips. 2000 tokens gives
        // 110, capped at 55.
        var chipsNeededCount = Mathf.Min((int)((tokenValue * 1f / MAX_CHIPS_TOKEN_VALUE) * MAX_CHIPS_COUNT), MAX_CHIPS_COUNT);
        // One child of the pile is the labelled top chip, so it is left out of the count. With 11
        // children and 27 needed, the change is -17, so 17 chips are added.
        var childsChange = (chipsImagePile.childCount - 1) - chipsNeededCount;
        if (childsChange > 0)
        {
            RemoveChips(childsChange);
        }
        else if (childsChange < 0)
        {
            AddChips(Mathf.Abs(childsChange));
        }
    }

    public void StartGamblingReel(int tierIndex, string rewardText)
    {
        // The handle animator is switched on here and off again when the reel reports it has
        // stopped.
        gamblingReelAnimators[tierIndex].SetTrigger("Start");

        // Enable and trigger gambling handle animation
        gamblingReelHandleAnimators[tierIndex].enabled = true;
        gamblingReelHandleAnimators[tierIndex].SetTrigger("Start");

        gamblingReelTexts[tierIndex].text = rewardText;
        AudioManager.PlayClip(gamblingReelSFX);

        // The "Stop" trigger fires after GAMBLING_REEL_ANIMATION_LENGTH seconds, whatever the
        // animation is doing by then.
        StartCoroutine(StopGamblingReel(tierIndex));
    }

    public void ResetGamblingReel(int tierIndex)
    {
        gamblingReelAnimators[tierIndex].SetTrigger("Exit");
    }

    /// <summary>
    /// The three reel buttons map to tier indexes 0, 1 and 2.
    /// </summary>
    public void OnGambling1Clicked()
    {
        gamblingRoomController.OnGambling(0);
    }

    public void OnGambling2Clicked()
    {
        gamblingRoomController.OnGambling(1);
    }

    public void OnGambling3Clicked()
    {
        gamblingRoomController.OnGambling(2);
    }

    public void OnGamblingRewardTextShown(int tierIndex)
    {
        gamblingRoomController.OnGamblingReelRewardTextShown(tierIndex);
    }

    public void OnGamblingReelAnimationStopped(int tierIndex)
    {
        gamblingRoomController.OnGamblingReelStopped(tierIndex);

        // Disable gambling handle animation
        gamblingReelHandleAnimators[tierIndex].enabled = false;
    }

    /// <summary>
    /// Unlike GetGamblingReelPosition, this converts the canvas element to a world position through
    /// Utils.
    /// </summary>
    public Vector3 GetGamblingReelWorldPosition(int tierIndex)
    {
        return Utils.GetWorldPositionOfCanvasElement(gamblingReels[tierIndex]);
    }

    public Vector3 GetGamblingReelPosition(int tierIndex)
    {
        return gamblingReels[tierIndex].transform.position;
    }

    private IEnumerator StopGamblingReel(int tierIndex)
    {
        yield return new WaitForSeconds(GAMBLING_REEL_ANIMATION_LENGTH);
        gamblingReelAnimators[tierIndex].SetTrigger("Stop");
    }

    private void RemoveChips(int childNumToRemove)
    {
        // Children are taken in sibling order. The counter advances on every child visited, label
        // included, and the loop stops once it reaches childNumToRemove.
        var childrenToDestroy = new List<Transform>();
        var i = 0;

        //Calculate this children to destroy
        foreach (RectTransform child in chipsImagePile)
        {
            if (child.name != "ChipsImageWithText")
            {
                childrenToDestroy.Add(child);
            }

            i++;

            if (i >= childNumToRemove)
            {
                break;
            }
        }

        //Destroy specific number of child
        var translationDiff = 0f;
        foreach (var childToDestroy in childrenToDestroy)
        {
            // Each chip is 4 units tall, the same step AddChips uses, so the survivors drop by 4
            // per removed chip.
            translationDiff += 4f;
            Destroy(childToDestroy.gameObject);
        }

        //Move all the other children down by the destroyed elements' height
        foreach (RectTransform child in chipsImagePile)
        {
            child.Translate(0, -translationDiff, 0);
        }
    }

    private void AddChips(int childNumToAdd)
    {
        for (var i = 0; i < childNumToAdd; i++)
        {
            //Add new chips
            var chipsImageInstance = Instantiate(chipsImagePrefab);
            // A new chip takes the label's current spot, and then the label moves up 4 units, so
            // the pile grows upward under the label.
            chipsImageInstance.position = chipsImageWithText.position;
            chipsImageInstance.SetParent(chipsImagePile);
			chipsImageInstance.localScale = Vector3.one; //RectTransforms can get terrible localScale after this

            chipsImageWithText.Translate(0, 4f, 0);
        }

        // Keeping the label as the last sibling draws it over the chips and keeps it out of the
        // first children that RemoveChips takes.
        chipsImageWithText.SetAsLastSibling();
    }

    public void UpdateAllLuckBonus(float allLuckBonus)
    {
        // Values at or above 100 show as "100%". Otherwise "####0.00" gives two decimals, so 37.5
        // shows as "37.50%" and 0.5 as "0.50%".
        if (Mathf.Approximately(allLuckBonus, 100f) || 100f < allLuckBonus)
        {
            allLuckBonusText.text = "100%";
        }
        else
        {
            allLuckBonusText.text = allLuckBonus.ToString("####0.00") + "%";
        }
    }
}
