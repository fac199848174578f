/*
 * Shows and hides a vertical list of team buttons. Sort hides the heroes, highlights the current
 * team and springs each child button to its slot; Rest snaps every child back to zero, hides it
 * and reopens the heroes. A tip arrow bobs while this object is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChooseTeamManager : MonoBehaviour
{
    public GameObject TeamFrame,Tip;
    public UiEmbattle UiEmbattle;
    public UILabel UILabel;

    public List<GameObject> Selecteds;
    public float cellHeight = 200;

    public GameObject TeamSelect;

    /// <summary>
    /// Children stack downward, cellHeight apart, in sibling order: with 200, child 0 goes to y 0,
    /// child 1 to -200, child 2 to -400; each keeps its own z.
    /// </summary>
    [ContextMenu("Execute")]
    public void Sort()
    {
        UiEmbattle.Heros_Close();

        TeamFrame.SetActive(true);
        TeamSelect.SetActive(false);
        SetSelectedTeam();

        int i = 0;

        for (int index = 0; index < transform.childCount; index++)
        {
            Transform child = transform.GetChild(index);
            child.gameObject.SetActive(true);
            float z = child.localPosition.z;
            Vector3 pos = new Vector3(0, cellHeight * i, z);
            child.GetComponent<ChooseTeam>().StartSpringPos(pos, 15);
            i--;
        }
    }

    public void ChooseNum(int val)
    {
        // Builds the label by wrapping the number in fixed prefix and suffix text.
        string s = "第" + val + "军团";
        UILabel.text = s;
    }

    public void Rest()
    {
       
        TeamFrame.SetActive(false);
        TeamSelect.SetActive(true);

        // Children are placed instantly here, not sprung, so the next Sort starts each button from
        // zero.
        for (int index = 0; index < transform.childCount; index++)
        {
            Transform child = transform.GetChild(index);
            child.transform.localPosition = Vector3.zero;
            child.gameObject.SetActive(false);
        }



        UiEmbattle.Heros_Open();
    }

    private void SetSelectedTeam()
    {
        foreach (GameObject go in Selecteds)
        {
            go.SetActive(false);
        }

        // A team number of 1 or less is stored back as 1, so the first marker is shown; larger
        // numbers index Selecteds directly.
        if (UiEmbattle.ChooseTeamNum - 1 <= 0)
        {
            UiEmbattle.ChooseTeamNum = 1;
        }
        Selecteds[UiEmbattle.ChooseTeamNum - 1].SetActive(true);
    }

    void OnEnable()
    {
        NGUITools.SetActive(Tip,true);
        Tip.transform.localPosition = new Vector3(0, -35, 0);
        // The tip loops between y -35 and -50, 0.7 seconds each way, until OnDisable cancels it.
        LeanTween.moveLocalY(Tip, -50, 0.7f).setLoopPingPong();
    }

    void OnDisable()
    {
        // Cancels tweens on this object and the tip's tween on Tip.
        LeanTween.cancel(gameObject);
        LeanTween.cancel(Tip);
    }

}
