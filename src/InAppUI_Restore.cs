/*
 * Button target that forwards a restore request to the InAppUI instance.
 */
using UnityEngine;

public class InAppUI_Restore : MonoBehaviour
{
    public void Restore_InApp_Purchases()
    {
        InAppUI.instance.restorePrevPurchases();
    }
}
