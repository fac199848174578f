/*
 * Protobuf enemy entry; EnemyToHero copies its id, Name, Level, Quality and SkillKillLevel into a
 * HeroSimpleConfig and builds a HeroConfig from it.
 */
using ProtoBuf;

[ProtoContract]
public class EnemyConfig : ConfigBaseItem
{
    [ProtoMember(2)]
    public string Name;

    [ProtoMember(3)]
    public int Level;

    [ProtoMember(4)]
    public int Quality;

    [ProtoMember(5)]
    public int SkillKillLevel;

    public HeroConfig EnemyToHero()
    {
        HeroSimpleConfig simple = new HeroSimpleConfig();
        simple._id = _id;
        simple.Name = Name;
        simple.Level = Level;
        simple.Quality = Quality;
        simple.SkillKillLevel = SkillKillLevel;
        return simple.GetHeroConfigFromSimple(false, 0);
    }
}
