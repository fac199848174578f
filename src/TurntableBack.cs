/*
 * Pairs a list of turntable entries with a single integer price.
 */
using System.Collections.Generic;
using ProtoBuf;


[ProtoContract]
public partial class TurntableBack
{

    /// <summary>
    /// The list is created here, so TurntableList starts non-null and empty.
    /// </summary>
    public TurntableBack() {
		TurntableList = new List<TurntableConfig>();
	}

	[ProtoMember(1)]
	public List<TurntableConfig> TurntableList { get; set; }

	[ProtoMember(2)]
	public int Price { get; set; }
}
