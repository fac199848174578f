/*
 * Protobuf contract of a ranked role; InitTeamConfig expands its DefaultZhen line-up into
 * HeroConfig objects in teamConfigs.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class JjcRole
{
    [ProtoMember(1)]
    public string _id;

    [ProtoMember(2)]
    public string Nick;

    [ProtoMember(3)]
    public int Level;

    [ProtoMember(4)]
    public int jjcRank;

    [ProtoMember(5)]
    public int Fighting;

    [ProtoMember(6)]
    public int TalentLevel;

    [ProtoMember(7)]
    public string SociatyName;

    [ProtoMember(8)]
    public HeroSimpleConfig headCard;

    /// <summary>
    /// Seat to hero of the defence line-up.
    /// </summary>
    [ProtoMember(9)]
    public Dictionary<int, HeroSimpleConfig> DefaultZhen;

    /// <summary>
    /// Not serialized, and null until InitTeamConfig fills it.
    /// </summary>
    public List<HeroConfig> teamConfigs;

    public void InitTeamConfig()
    {
        teamConfigs = new List<HeroConfig>();
        if (DefaultZhen == null)
        {
            return;
        }
        foreach (HeroSimpleConfig simple in DefaultZhen.Values)
        {
            if (simple != null)
            {
                // Passing false with TalentLevel builds each hero as another role's, at this
                // role's talent level. Null seats are skipped, and the order follows the
                // dictionary, not necessarily the seat order.
                teamConfigs.Add(simple.GetHeroConfigFromSimple(false, TalentLevel));
            }
        }
    }
}
