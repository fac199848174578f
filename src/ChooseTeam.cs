/*
 * One team button: Select loads its team into UiEmbattle and collapses the team list, while Update
 * springs the button toward a target set by StartSpringPos.
 */
using UnityEngine;

public class ChooseTeam : MonoBehaviour
{
    public UiEmbattle UiEmbattle;
    public int TeamNum;
    public UILabel UILabel;
    public ChooseTeamManager ChooseTeamManager;
    private Vector3 _targetVector3;
	private float _strength;
    bool _flag ;
    /// <summary>
    /// The team number is also stored in PlayerPrefs under "TeamNum"; the manager resets last,
    /// which reopens the heroes.
    /// </summary>
    public void Select()
    {
        UiEmbattle.Heros_Open();
        UiEmbattle.ChooseTeamNum = TeamNum;

        PlayerPrefs.SetInt("TeamNum",TeamNum);

        UiEmbattle.Setup(TeamNum);
        ChooseTeamManager.ChooseNum(TeamNum);
        ChooseTeamManager.Rest();
    }

    void Update()
    {
        if (_flag)
        {
            // The step ends with a snap once the remaining local distance is at most a thousandth
            // of the distance measured from the world position before this frame's lerp.
            float num = (_targetVector3 - transform.position).magnitude * 0.001f;
            this.transform.localPosition = NGUIMath.SpringLerp(transform.localPosition, _targetVector3, _strength, Time.deltaTime);
            if (num >= (_targetVector3 - transform.localPosition).magnitude)
            {
                this.transform.localPosition = this._targetVector3;
                this._flag = false;
            }
        }
    }

    public void StartSpringPos(Vector3 pos, float strength)
    {
        _targetVector3 = pos;
        _strength = strength;
        _flag = true;
    }
}
