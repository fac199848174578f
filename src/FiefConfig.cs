using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The fief table (Fief.json): PrivateFief rows by plot Num and Level, NeutralFief rows by Num.
/// After Init, PrivateFief[num][level] and NeutralFief[num].
/// </summary>
public class FiefConfig
{
    public List<PrivateFiefInfo> PrivateFiefList;
    public List<NeutralFiefInfo> NeutralFiefList;

    public Dictionary<int, List<PrivateFiefInfo>> PrivateFief;
    public Dictionary<int, NeutralFiefInfo> NeutralFief;

    public void Init()
    {
        PrivateFief = new Dictionary<int, List<PrivateFiefInfo>>();
        NeutralFief = new Dictionary<int, NeutralFiefInfo>();
        if (PrivateFiefList != null)
        {
            foreach (var group in PrivateFiefList.GroupBy(a => a.Num))
            {
                PrivateFief[group.Key] = group.OrderBy(a => a.Level).ToList();
            }
        }
        if (NeutralFiefList != null)
        {
            NeutralFiefList.ForEach(a => NeutralFief[a.Num] = a);
        }
    }
}
