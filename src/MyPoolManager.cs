/*
 * Preloads object pools for effects and labels. Setup stores this transform in
 * DataSource.PoolTransform, then calls SetPool once per entry of MyPreGameObjects. Each call pairs
 * that entry with the same index of MyPrePoolNames, MyNums, MyParents and MyScale. SetPool skips a
 * null prefab; otherwise it registers the prefab by name with the Breed singleton, then clears and
 * preloads that pool. Setup reads only those five parallel lists, not the separate prefab and
 * count fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class MyPoolManager : MonoBehaviour
{
    public GameObject PoolParent;
    public GameObject FlashLableParent;
    public GameObject MainCamere;
    //前缀
    //==========================Buff==================================//  
    // 冰冻
    public GameObject PreBuffIce;
    public int NumBuffIce;
    //中毒
    public GameObject PreBuffPoison;
    public int NumBuffPoison;
    //雷
    public GameObject PreBuffElectricity;
    public int NumBuffElectricity;
    //火
    public GameObject PreBuffFire;
    public int NumBuffFire;
    //伤害
    public GameObject PreHurt1;
    public int NumBuffHrut1;
    public GameObject PreHurt2;
    public int NumBuffHrut2;
    public GameObject PreHurt3;
    public int NumBuffHrut3;

    //闪现指定lable池
    public GameObject PreFlashLabel;
    public int NumFlashLabel;
    // 血量回复
    public GameObject PreHpRecover;
    public int NumHpRecover;

    //有益Buff加载
    public GameObject PreAddBuffEf;
    public int NumAddBuffEf;

    //有害Buff加载
    public GameObject PreAddDeBuffEf;
    public int NumAddDeBuffEf;

    //冰Buff击打动作
    public GameObject PreIceHit;
    public int NumIceHit;
    //火Buff击打动作
    public GameObject PreFireHit;
    public int NumFireHit;
    //毒Buff击打动作
    public GameObject PrePoisonHit;
    public int NumPoisonHit;
    //雷Buff击打动作
    public GameObject PreThunderHit;
    public int NumThunderHit;

    //暴击表现
    public GameObject PreCriLabel;
    public int NumCriLabel;
    //攻击加成表现
    public GameObject PreAtkUp;
    public int NumAtkUp;
    //Hp变化表现
    public GameObject PreHpCurrent;
    public int NumHpCurrent;
    //暴击提升
    public GameObject PreCritical;
    public int NumCritical;
    //伤害减免
    public GameObject PreCurtailDamage;
    public int NumCurtailDamage;
    //冰冻被动 暂留
    public GameObject PreIceBuff;
    public int NumIceBuff;
    public GameObject PreDeath;
    /// <summary>
    /// The default of 6 applies only until the Inspector serializes another value.
    /// </summary>
    public int NumDeath=6;

    public GameObject PreAtkSpeed;
    public int NumAtkSpeed=6;
    public GameObject HunDunBuff;
    public int NumHunDunBuff;
    public GameObject QiLinBuff;
    public int NumQiLinBuff;
    public GameObject QingLongBuff;
    public int NumQingLongBuff;
    public GameObject QiongQiBuff;
    public int NumQiongQiBuff;
    public GameObject TaoTieBuff;
    public int NumTaoTieBuff;
    public GameObject XuanWuBuff;
    public int NumXuanWuBuff;

    public GameObject BossRing;
    public int NumBossRingBuff;
    /// <summary>
    /// These five lists are parallel. Each must have at least as many entries as MyPreGameObjects,
    /// or Setup throws an out-of-range error.
    /// </summary>
    public List<GameObject> MyPreGameObjects = new List<GameObject>();
    public List<int> MyNums = new List<int>();
    public List<string> MyPrePoolNames = new List<string>();
    public List<Vector3> MyScale = new List<Vector3>();
    public List<GameObject> MyParents =new List<GameObject>();

    public void Setup()
    {
        // Set before any pool is built.
        DataSource.PoolTransform = transform;
        for (int i = 0; i < MyPreGameObjects.Count; i++)
        {
            SetPool(MyPreGameObjects[i], MyPrePoolNames[i], MyNums[i], MyParents[i],MyScale[i]);
        }
    }

    /// <summary>
    /// scale falls back to the zero vector when omitted; Setup always passes one.
    /// </summary>
    void SetPool(GameObject go, string goname, int num, GameObject parent, Vector3 scale=new Vector3())
    {
        if (go == null)
        {
            return;
        }
        // The pool is created and then fetched under the same name. It is cleared before num
        // instances are preloaded under parent with the given scale.
        Breed.Instance().Create(goname, go);
        BreedPool bp = Breed.Instance().Get(goname);
        bp.Clear();
        bp.Preload(num, parent, scale);
    }
}
