/*
 * Holds flat and percentage stat bonuses as doubles and adds two sets together field by field, so
 * bonuses from several sources can be summed into one.
 */
using System.Reflection;

public class AddEffectConfig
{
    public double AddAttack;
    public double AddMethod;
    public double AddLife;
    public double AddDefense;
    public double AddSunderArmor;
    public double AddCrit;
    public double AddAntiknock;
    public double AddHit;
    public double AddDodge;
    public double AddAbsorption;
    public double AddAttackPpercentage;
    public double AddMethodPpercentage;
    public double AddLifePpercentage;
    public double AddDefensePpercentage;
    public double AddSunderArmorPpercentage;
    public double AddCritPpercentagePpercentage;
    public double AddAntiknockPpercentage;
    public double AddHitPpercentage;
    public double AddDodgePpercentage;
    public double AddAbsorptionPpercentage;
    public double AddRecoveryPpercentage;

    /// <summary>
    /// Builds a new object and leaves both operands unchanged; a null operand counts as all zeros,
    /// so null + b gives a copy of b's values.
    /// </summary>
    public static AddEffectConfig operator +(AddEffectConfig a, AddEffectConfig b)
    {
        AddEffectConfig ret = new AddEffectConfig();
        // Reflection visits every public instance field, so a new field is summed with no change
        // here, but the cast requires each public field to be a double.
        foreach (FieldInfo f in typeof(AddEffectConfig).GetFields())
        {
            double va = a == null ? 0 : (double)f.GetValue(a);
            double vb = b == null ? 0 : (double)f.GetValue(b);
            f.SetValue(ret, va + vb);
        }
        return ret;
    }
}
