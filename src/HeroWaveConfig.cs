/*
 * One enemy wave, with EnemyConfig entries keyed by string. The test variant holds HeroConfig
 * directly and has no protobuf contract.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class HeroWaveConfig
{
    [ProtoMember(1)]
    public Dictionary<string, EnemyConfig> Heros;
}

public class TestHeroWaveConfig
{
    /// <summary>
    /// 测试关卡卡牌ID，HeroConfig
    /// </summary>
    public Dictionary<string, HeroConfig> Heros;
}
