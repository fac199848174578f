/*
 * Holds a hero icon texture and front and back effect objects; of its methods only Clear acts,
 * hiding the object.
 */
using UnityEngine;


/// <summary>
/// 英雄头像进退场吸入效果
/// </summary>
public class ImageEfIcon : MonoBehaviour
{
    public UITexture Icon;
    public GameObject EfFront;
    public GameObject EfBack;
    public TeamManager PlayerTeamManager;

    public void Setup()
    {

    }

    public void Clear()
    {
        gameObject.SetActive(false);
    }

    public void Test()
    {

    }
}
