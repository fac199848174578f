/*
 * Each public handler clears openLastView and reloads the UI level. Its callback then sends a
 * PureMVC notification that opens either the store's card tab or the character view's bag tab.
 */
using UnityEngine;

public class BackToPlace : MonoBehaviour
{

    public void ToChouQU()
    {
        SceneControl.Instance.openLastView = false;
        SceneControl.Instance.LoadUILevel(CallBackToChouKa);

    }

    public void ToQianghua()
    {

        SceneControl.Instance.openLastView = false;
        SceneControl.Instance.LoadUILevel(CallBackToQiangHua);

    }
    private void CallBackToQiangHua()
    {

        PureMVC.Patterns.Facade.Instance.SendNotification("OPEN_CHARACTAR", CharactarView.Tab.Bag);
        
    }


    private void CallBackToChouKa()
    {
        PureMVC.Patterns.Facade.Instance.SendNotification("OPEN_STORE", StoreView.Tab.GetCard);
    }
}
