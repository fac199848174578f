/*
 * Captain skill row: SkillConfig plus a level under its own tag 9.
 */
using UnityEngine;
using ProtoBuf;
[ProtoContract]
public class SkillCaptainConfig : SkillConfig
{
    [ProtoMember(9)]
    public int Level;
}
