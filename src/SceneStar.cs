/*
 * Scene behaviour that looks up UI_Root and Root in Awake and logs when Root is found.
 */
using UnityEngine;

public class SceneStar : MonoBehaviour {

    GameObject UIroot;
    GameObject Root;
    MyUIWrap clipView;

    protected void Awake()
    {
        UIroot = GameObject.Find("UI_Root");
        Root = GameObject.Find("Root");
        if (Root!=null)
        {
            Log.Fatlin("find");
        }
    }

	void Start ()
    {
        

	}
	
	void Update ()
    {

	}


    /// <summary>
    /// Spawns a hero prefab from Resources at Root's position and rotation; Root must have been
    /// found in Awake.
    /// </summary>
    void testResourcesLoad()
    {
        GameObject go = Resources.Load("Heros/10322/10322") as GameObject;
        GameObject.Instantiate(go, Root.transform.position, Root.transform.rotation);
    }

}
