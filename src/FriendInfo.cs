/*
 * Protobuf contract of a friend entry, plus a converter that builds a helper Role from it with a
 * fresh RoleInfo and a bag holding at most the head hero.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class FriendInfo
{
    [ProtoMember(1)]
    public string PlayID;

    [ProtoMember(2)]
    public string Nick;

    [ProtoMember(3)]
    public int Level;

    [ProtoMember(4)]
    public int JjcRank;

    [ProtoMember(5)]
    public HeroSimpleConfig HeadHero;

    [ProtoMember(6)]
    public int TalentLevel;

    /// <summary>
    /// It has no ProtoMember, so it is not serialized; FriendInfoToRole copies it onto the Role.
    /// </summary>
    public int relation;

    /// <summary>
    /// The friend as a helper role: its head hero is its whole bag.
    /// </summary>
    public static Role FriendInfoToRole(FriendInfo info)
    {
        if (info == null)
        {
            return null;
        }
        Role role = new Role();
        role._id = info.PlayID;
        role.Nick = info.Nick;
        role.relation = info.relation;
        role.Bag = new List<HeroSimpleConfig>();
        role.RoleInfo = new RoleInfo();
        role.RoleInfo.Level = info.Level;
        role.RoleInfo.TalentLevel = info.TalentLevel;
        // Without a head hero the bag stays empty and HeadCardId is left unset.
        if (info.HeadHero != null)
        {
            role.Bag.Add(info.HeadHero);
            role.RoleInfo.HeadCardId = info.HeadHero._id;
        }
        return role;
    }
}
