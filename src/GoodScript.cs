/*
 * Keeps a distance-ordered list of target objects and runs methods chosen by a code from three
 * on-screen buttons. OnGUI passes codes 0, 1 and 2 to BtnClicked. BtnClicked uses reflection to
 * find the first public method whose TargetFilterAttribute has a matching FilterTypeCode, then
 * invokes it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public class GoodScript : MonoBehaviour
{
    public List<GameObject> TargetList = new List<GameObject>();

    public void TargetAdd(GameObject o)
    {
        // Objects already in the list are ignored, so each appears at most once.
        if (!TargetList.Contains(o))
        {
            TargetList.Add(o);
            // Each new addition re-sorts the list nearest-first by distance from this object's
            // current position, e.g. targets 5 and 2 units away end up ordered 2, then 5.
            if (TargetList.Count > 1)
                TargetList.Sort((GameObject a, GameObject b) =>
                {
                    return
                        Vector3.Distance(a.transform.position, transform.position)
                            .CompareTo(Vector3.Distance(b.transform.position, transform.position));
                });
        }
    }

    private void TestPrefas()
    {
        PlayerPrefs.SetInt("DALNOTOR is SB", 304);
        string y = "dsfsfsd|sdfsfds";

        string[] xx = y.Split('|');
    }

    [TargetFilter(0)]
    public void FindSingle()
    {
        Debug.Log("FindSingle");
    }

    /// <summary>
    /// Has no TargetFilter attribute, so BtnClicked never selects it.
    /// </summary>
    public void Shit()
    {
        Debug.Log("Shit");
    }

    [TargetFilter(1)]
    public void FindCouple()
    {
        Debug.Log("FindCouple");
    }

    [TargetFilter(2)]
    public void FindMultiply()
    {
        Debug.Log("FindMultiply");
    }

    /// <summary>
    /// The lookup reads the attribute through Attribute.GetCustomAttribute and compares its code
    /// with type, so button 0 runs FindSingle, 1 runs FindCouple and 2 runs FindMultiply.
    /// </summary>
    private void BtnClicked(int type)
    {
        var method =
            GetType()
                .GetMethods()
                    .First((o) =>
                    {
                        return
                            Attribute.GetCustomAttribute(o, typeof (TargetFilterAttribute)) != null &&
                            ((TargetFilterAttribute)Attribute.GetCustomAttribute(o, typeof(TargetFilterAttribute))).FilterTypeCode == type;
                    });
        if(method != null)
            method.Invoke(this,null);
    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(0, 0, 100, 45), "Single"))
        {
            BtnClicked(0);
        }
        if (GUI.Button(new Rect(0, 50, 100, 45), "Couple"))
        {
            BtnClicked(1);
        }
        if (GUI.Button(new Rect(0, 100, 100, 45), "Multiply"))
        {
            BtnClicked(2);
        }
    }
}
