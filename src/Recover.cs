/*
 * Shows a revive prompt with a countdown from 5. Commit reports a revive to GameManager. Cancel,
 * or the count dropping below 0, reports game over. Every path closes the prompt.
 */
using System;
using UnityEngine;

public class Recover : MonoBehaviour
{
    public GameManager GameManager;

    public GameObject Cancel;
    public GameObject Commit;
    public UILabel CountLabel;

    GameObject _gameObject;

   
    void Awake()
    {
        UIEventListener.Get(Commit).onClick = On_ClickRecover;
        UIEventListener.Get(Cancel).onClick = On_ClickCancel;
        _gameObject = gameObject;
        // The countdown starts as soon as the component wakes.
        this.StartCount();

    }

    public void StartCount()
    {
        _gameObject.SetActive(true);
        CountLabel.text = "5";
        InvokeRepeating("Count",1,1);
    }

    void On_ClickRecover(GameObject ob)
    {
        CloseUi();
        SendPlayerTeamRecoverMs();
    }

    void On_ClickCancel(GameObject ob)
    {
        CloseUi();
        SendGameOverMs();
    }

    void Count()
    {
        // The label text is the only counter state. Example: it goes 5, 4, …, 0, and on the sixth
        // tick, about six seconds after StartCount, the count reaches -1 and game over is sent.
        short count = Convert.ToInt16(CountLabel.text);
        count--;
        if (count < 0)
        {
            CloseUi();
            SendGameOverMs();
            return;
        }

        CountLabel.text = count.ToString();
    }

    void SendGameOverMs()
    {
         GameManager.GetReviveMs(false);
    }

    void SendPlayerTeamRecoverMs()
    {
        GameManager.GetReviveMs(true);
    }

    void CloseUi()
    {
        // Cancels every pending Invoke on this component, which stops the countdown.
        CancelInvoke();
        _gameObject.SetActive(false);
    }


}
