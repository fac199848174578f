// 装备部位: six slots 0..5, cast from the slot index
public enum EquipmentType
{
    FEI_BIAO = 0,
}
