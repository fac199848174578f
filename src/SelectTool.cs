using UnityEngine;

/// <summary>
/// 选择工具: finds heroes on the battlefield by name.
/// </summary>
public class SelectTool : MonoBehaviour
{
    /// <summary>
    /// How many of the named heroes (null slots are skipped) stand in the owner's own team, the
    /// owner not counted.
    /// </summary>
    public int ExistHeros(GameObject owner, string name1, string name2, string name3, string name4, string name5)
    {
        RoleData roleData = owner.GetComponent<RoleData>();
        if (roleData == null || roleData.Team == null)
        {
            return 0;
        }
        string[] names = new string[] { name1, name2, name3, name4, name5 };
        int num = 0;
        foreach (string name in names)
        {
            if (string.IsNullOrEmpty(name) || name == roleData.Name)
            {
                continue;
            }
            foreach (HeroManager hero in roleData.Team.MyHeros)
            {
                if (hero != null && hero.RoleData != null && hero.RoleData.Name == name)
                {
                    num++;
                    break;
                }
            }
        }
        return num;
    }
}
