/*
 * When B is set, Start puts each child except the last one into the HeroManager Win state.
 */
using UnityEngine;

public class AnimationShow : MonoBehaviour
{
    public bool B = false; 

	void Start ()
    {
	    if (B)
	    {
	        Go();
	    }
        
       
	}
    private void Go()
    {
        for (int i = 0; i < this.transform.childCount - 1; i++)
        {
            transform.GetChild(i).GetComponent<HeroManager>().State = HeroManager.MyState.Win;

        }
    }

}
