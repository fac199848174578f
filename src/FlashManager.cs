/*
 * Caches the HeroManager and RoleData on the same object and finds the "TeamAll" panel; the
 * highlight-line methods have empty bodies.
 */
using UnityEngine;

public class FlashManager : MonoBehaviour
{
    [HideInInspector]
    public RoleData RoleData;

    public HeroManager HeroManager;

    private UnityEngine.Transform _panel;

    private int[] _x;

    private float _y;

    void Awake()
    {
        HeroManager = GetComponent<HeroManager>();
        RoleData = GetComponent<RoleData>();
    }


    public void Setup()
    {
        // If no object named "TeamAll" exists, Find returns null and the next line throws.
        GameObject obj = GameObject.Find("TeamAll");
        _panel = obj.transform;
    }


    public void StartYellowLine()
    {
    }


    public void StartRedLine()
    {
    }


    public void StartGreenLine()
    {
    }


    public void EndHightLine()
    {
    }

}
