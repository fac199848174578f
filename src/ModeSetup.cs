/*
 * Holds a RoleData reference and three per-class methods (fighter, wizard, archer) that each
 * switch on a mode number. Mode 0 is the only listed case, so no other value matches.
 */
using UnityEngine;

public class ModeSetup : MonoBehaviour
{
    //角色数据
    public RoleData RoleData;
    // Use this for initialization
    void Start ()
    {
	
	}

    void DataSetup()
    {
        
    }

    void FighterSetData(int _mode)
    {
        switch (_mode)
        {
            case 0:
            {
            }
            break;
        }

    }

    void WizardSetData(int _mode)
    {
        switch (_mode)
        {
            case 0:
            {
            }
                break;
        }
    }

    void ArcherSetData(int _mode)
    {
        switch (_mode)
        {
            case 0:
            {
            }
            break;
        }
    }

}
