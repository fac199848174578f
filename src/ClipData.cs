/*
 * Holds a title and a card id as two settable strings.
 */
using UnityEngine;
using PureMVC.Patterns;

public class ClipData
{

    public string Title
    {
        get;
        set;
    }

    public string CardId
    {
        get;
        set;
    }

}
