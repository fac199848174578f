/*
 * Relays a click on this frame to ChooseTeamManager's Rest method.
 */
using UnityEngine;

public class TeamFrame : MonoBehaviour
{
    public ChooseTeamManager ChooseTeamManager;

    public void OnClick()
    {
        ChooseTeamManager.Rest();

    }

}
