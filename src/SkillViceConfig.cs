/*
 * Vice skill row that adds nothing to SkillConfig beyond its subtype identity.
 */
using UnityEngine;
using ProtoBuf;
[ProtoContract]
public class SkillViceConfig : SkillConfig
{
}
