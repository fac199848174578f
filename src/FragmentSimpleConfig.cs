/*
 * Carries Name and Count on the wire; SimpleToTotailFragment writes Count onto the table's shared
 * FragmentConfig for that Name and returns that same object.
 */
using ProtoBuf;

[ProtoContract]
public class FragmentSimpleConfig
{
    [ProtoMember(1)]
    public string Name;

    [ProtoMember(2)]
    public int Count;

    public FragmentConfig SimpleToTotailFragment()
    {
        FragmentConfig cfg = DataReader.fragmentConfigNameDic[Name];
        cfg.count = Count;
        return cfg;
    }
}
