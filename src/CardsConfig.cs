/*
 * Protobuf config for one kind of card: its id, base data and a list of per-quality data, with one
 * lookup by quality and one builder for a fresh hero record.
 */
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;

[ProtoContract]
public class CardsConfig : ConfigBaseItem
{
    [ProtoMember(2)]
    public string CardId { get; set; }

    [ProtoMember(3)]
    public CardsBaseDataConfig BaseData { get; set; }

    [ProtoMember(4)]
    public List<CardsQualityDataConfig> LvData { get; set; }

    public CardsQualityDataConfig GetLvDataByQuality(int quality)
    {
        // Gives null when no entry has that quality, and the first match if qualities repeat.
        return LvData.FirstOrDefault(o => o.Quality == quality);
    }

    /// <summary>
    /// A new card of this kind at its lowest quality, level 1.
    /// </summary>
    public HeroSimpleConfig CardsToSimple()
    {
        HeroSimpleConfig simple = new HeroSimpleConfig();
        simple._id = _id;
        simple.Name = BaseData.Name;
        simple.Level = 1;
        // Min throws on an empty LvData, so each card needs at least one quality entry.
        simple.Quality = LvData.Min(o => o.Quality);
        simple.UseEquipment = new Dictionary<EquipmentType, EquipmentUse>();
        return simple;
    }
}
