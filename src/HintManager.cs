/*
 * Shows a hint message over an embattle screen and decides where to go when it closes. Hint hides
 * the heroes, shows this object with the text and stores a jump type, and Close acts on whichever
 * type the latest Hint stored.
 */
using System;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

// 提示信息管理器
public class HintManager : MonoBehaviour
{
    public UiEmbattle UiEmbattle;
    public UIPanel UIPanel;
    public UILabel UILabel;
    public JumpType ClosJumpType;



    public void Hint(String str, JumpType type = JumpType.None)
    {
        // The parent UiEmbattle is looked up once and cached; Close repeats the lookup in case
        // Hint never ran.
        if (!UiEmbattle)
        {
            UiEmbattle = transform.GetComponentInParent<UiEmbattle>();
        }
        UiEmbattle.Heros_Close();
        gameObject.SetActive(true);
        UILabel.text = str;
        ClosJumpType = type;
    }

    public void Close()
    {
        if (!UiEmbattle)
        {
            UiEmbattle = transform.GetComponentInParent<UiEmbattle>();
        }

        // None returns to the heroes; Shop and Bag hide the whole embattle screen and send a
        // notification naming the tab to open; undefined values throw.
        switch (ClosJumpType)
        {
            case JumpType.None:
                UiEmbattle.Heros_Open();
                gameObject.SetActive(false);
                break;
            case JumpType.Shop:
                UiEmbattle.gameObject.SetActive(false);
                gameObject.SetActive(false);
                Facade.Instance.SendNotification("OPEN_STORE", StoreView.Tab.Prop);
                break;
            case JumpType.Bag:
                UiEmbattle.gameObject.SetActive(false);
                gameObject.SetActive(false);
                Facade.Instance.SendNotification("OPEN_CHARACTAR", CharactarView.Tab.Bag);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public enum JumpType
    {
        None,
        Shop,
        Bag
    }

}
