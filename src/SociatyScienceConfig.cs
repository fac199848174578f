/*
 * Protobuf guild science config with a Name, a Desc and a list of per-level parameters. The list
 * can be read by level through a map built on first use.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class SociatyScienceConfig : ConfigBaseItem
{
    [ProtoContract]
    public class Parame
    {
        [ProtoMember(1)]
        public int Level;
        [ProtoMember(2)]
        public double Per;
        [ProtoMember(3)]
        public int NeedContribution;
    }

    [ProtoMember(2)]
    public string Name;
    [ProtoMember(3)]
    public string Desc;
    [ProtoMember(4)]
    public List<Parame> ParameList;

    /// <summary>
    /// Not a ProtoMember, so it is not serialized. Once built it is kept, so later changes to
    /// ParameList do not show.
    /// </summary>
    private Dictionary<int, Parame> sociatyParame;

    /// <summary>
    /// Science level (1 and up) to its bonus and the contribution it costs.
    /// </summary>
    public Dictionary<int, Parame> SociatyParame
    {
        get
        {
            if (sociatyParame == null)
            {
                sociatyParame = new Dictionary<int, Parame>();
                if (ParameList != null)
                {
                    // Keyed by Level: a repeated level keeps the last entry, and a null list gives
                    // an empty map.
                    ParameList.ForEach(a => sociatyParame[a.Level] = a);
                }
            }
            return sociatyParame;
        }
    }
}
