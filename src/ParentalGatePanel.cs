/*
 * Runs a parental check: a random item name is shown, and the user must pick that item's option
 * twice. A wrong pick closes the panel. On success the onSuccess delegates run and the panel
 * hides, and hiding always empties that list. DoParentalCheck chooses the item, so it must be
 * called before any option is selected.
 */
using UnityEngine;

using System.Collections.Generic;

public class ParentalGatePanel : MonoBehaviour {
    public UILabel itemLabel;
    public List<EventDelegate> onSuccess = new List<EventDelegate>();

    public enum Item
    {
        apple,
        grape,
        cherry
    }

    private Item correctItem;

    private int correctItemSelectedTimes;

    public void DoParentalCheck()
    {
        SetupNewItem();
        gameObject.SetActive(true);
    }

    private void SetupNewItem()
    {
        correctItem = Utils.GetRandomEnum<Item>();

        itemLabel.text = System.Enum.GetName(typeof(Item), correctItem);
        itemLabel.MarkAsChanged();

        // Resets the tally so correct picks from an earlier round do not count.
        correctItemSelectedTimes = 0;
    }

    public void OnOption1Selected()
    {
        OnItemSelected(Item.apple);
    }

    public void OnOption2Selected()
    {
        OnItemSelected(Item.grape);
    }

    public void OnOption3Selected()
    {
        OnItemSelected(Item.cherry);
    }

    private void OnItemSelected(Item selectedItem)
    {
        if (selectedItem == correctItem)
        {
            correctItemSelectedTimes++;
            // Any wrong pick hides the panel first, so the counter only reaches 2 through two
            // correct picks in a row.
            if (correctItemSelectedTimes >= 2)
            {
                OnSuccess();
            }
        }
        else
        {
            Hide();
        }
    }

    private void OnSuccess()
    {
        EventDelegate.Execute(onSuccess);
        Hide();
    }

    public void Hide()
    {
        // Clearing here drops the delegates added by ParentalGateAction, so a failed or finished
        // check leaves nothing pending.
        onSuccess.Clear();
        gameObject.SetActive(false);
    }
}
