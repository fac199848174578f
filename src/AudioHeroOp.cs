using UnityEngine;

/// <summary>
/// 武将音效: the sound a hero's skill makes when its effect goes off
/// </summary>
public class AudioHeroOp : MonoBehaviour
{
    private RoleData _roleData;

    public void Setup(RoleData roleData)
    {
        _roleData = roleData;
    }

    public void Go_SkillSfx()
    {
        if (_roleData == null)
        {
            return;
        }
        AudioController.Play("Skill_" + _roleData.HeroId, AudioTool.soundVolume);
    }
}
