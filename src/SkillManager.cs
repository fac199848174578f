/*
 * Drives one hero's BiSha skill. Awake caches sibling components, and Setup then reads anchors
 * from the main camera and preloads a Breed pool of the skill's effect prefab, keyed by the hero
 * id. MakeEffect dispatches on SkillType: most branches spawn pooled effects, wait
 * MySkillDelayTime, then call MySkillHit. MySkillHit walks DataManager.SkillList, asks
 * TargetSelect for targets per entry and calls that entry's delegate with RoleData.SkillTarget
 * set. Transformation swaps the visible model, WeaponReplace swaps a skeleton attachment, and
 * TrySkillHit gates casts with a one-second lockout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SkillManager : MonoBehaviour
{
    public RoleData RoleData;
    public DataManager DataManager;
    [HideInInspector]
    public HeroManager HeroManager;
    [HideInInspector]
    public AttackEffectCreator AttackEffectCreator;
    [HideInInspector]
    public MainCameraManager MainCa;

    public MySkillType SkillType;            //技能类型枚举
    public GameObject PreEffect;             //技能效果
    public int PreReLordNum;                 //技能重载数量
    public float MySkillDelayTime;           //技能时机（动画播放到预定时间时， 机制启动）
    public string WeapSlotName;              //武器槽名
    public string WeapNewName;               //替换武器名
    public string WeaponOldName;             //武器的原始名   
    public bool ShotIsAll;                   //射击是否全体
    public bool RowEffectIsCreat;            //单体全场英雄是否创建 


    /// <summary>
    /// Chooses the branch MakeEffect takes.
    /// </summary>
    public enum MySkillType
    {
        Immediate,         //立即型
        FullScreen,        //全屏型
        HalfScreen,        //半屏型
        SingleOnceAll,     //单体一次全体
        SingleRow,         //单体排
        Shot,              //射击型
        Transformation,    //变身
        WeaponReplace,     //武器替换型
        PassiveSkill,      //被动技能
    }

    private Transform _leftPoint;
    private Transform _rightPoint;
    private Transform _MiddlePoint;

    /// <summary>
    /// "E" plus the hero id; used both to look up the Breed pool and as EffectItem.MyPoolName, so
    /// spawned effects know which pool they belong to.
    /// </summary>
    private string _poolName;

    private bool _needSkillSpace;           //是否启动技能机制屏蔽

    private string _partner;
    private string _enemy;

    /// <summary>
    /// Stays null when there is no PreEffect or the pool lookup fails; RemovePool checks for that.
    /// </summary>
    private BreedPool _preEffectPool;

    //在Awake中加载此脚本的引用，由于脚本之间的执行顺序问题，要预先缓存引用
    private void Awake()
    {
        RoleData = GetComponent<RoleData>();
        DataManager = GetComponent<DataManager>();
        HeroManager = GetComponent<HeroManager>();

        AttackEffectCreator = GetComponent<AttackEffectCreator>();
    }

    /// <summary>
    /// Needs Awake to have run and Camera.main to carry a MainCameraManager; SetValue must come
    /// before ReLord, which uses the pool name and MainCa.
    /// </summary>
    public void Setup()
    {
        SetValue();
        ReLord();
    }

    /// <summary>
    /// 对象赋值
    /// </summary>
    private void SetValue()
    {
        MainCa = Camera.main.GetComponent<MainCameraManager>();
        _poolName = "E" + RoleData.HeroId;
        _leftPoint = MainCa.HalfLeft.transform;
        _rightPoint = MainCa.HalfRight.transform;
        _MiddlePoint = MainCa.FullScreen.transform;
        _partner = gameObject.tag;
        // Any tag other than "Player" makes the enemy tag "Player".
        _enemy = _partner == "Player" ? "Enemy" : "Player";
    }

    /// <summary>
    /// 特效重载
    /// </summary>
    private void ReLord()
    {
        // Without a PreEffect no pool is created, so _preEffectPool stays null.
        if (PreEffect == null)
        {
            return;
        }
        Breed.Instance().Create(_poolName, PreEffect);
        _preEffectPool = Breed.Instance().Get(_poolName);
        if (_preEffectPool == null)
        {
            return;
        }
        // A count of zero is raised to one so at least one effect is preloaded.
        if (PreReLordNum == 0)
        {
            PreReLordNum = 1;
        }
        var targets = _preEffectPool.Preload(PreReLordNum, MainCa.EffectPool, new Vector3());
        if (targets == null || targets.Length == 0)
        {
            Debug.LogError("对象池物体为空:" + PreReLordNum + "  hero:" + RoleData.HeroId);
            return;
        }
        // Each preloaded effect is told its pool name so it can be returned to this pool.
        foreach (var target1 in targets)
        {
            var e = target1.GetComponent<EffectItem>();
            if (e != null)
            { 
                e.MyPoolName = _poolName; 
            }
        }
    }

    /// <summary>
    /// 关闭时移除池子
    /// </summary>
    public void RemovePool()
    {
        if (_preEffectPool != null)
        {
            _preEffectPool.Clear();
        }
    }

    /// <summary>
    /// Returns false while the lockout is on, when there are no skill targets, or when BiSha data
    /// or its delegate is missing; otherwise it starts a one-second lockout. Invoke finds
    /// SkillSpaceFree by its name string, so renaming that method would leave the lockout on.
    /// </summary>
    bool TrySkillHit()
    {
        if (_needSkillSpace || HeroManager.SkillTargets.Count == 0)  //没有攻击目标是返回
        {
            return false;
        }
        if (RoleData.SkillDataBiSha.Count == 0 || DataManager.MySkillBiSha == null)
        {
            return false;
        }
        _needSkillSpace = true;
        Invoke("SkillSpaceFree", 1f);
        return true;
    }

    public void BeSelected(int i = 0)
    {
        RoleData.BeSelect = true;
        Vector3 pos = MainCa.PosList[RoleData.Seat];
        if (tag == "Player")
        {
            pos = new Vector3(-pos.x, pos.y, pos.z);
        }
        switch (i)
        {
            case 0:
                break;
            case 1:
                break;
        }
    }

    public void CancelSelect()
    {


    }

    /// <summary>
    /// Each SkillList key is an int array: elements 0 and 1 choose targets, and element 3, clamped
    /// to 0..2, picks the SkillDataBiSha entry (5 becomes 2, -1 becomes 0), so SkillDataBiSha needs
    /// that many entries. SkillTarget is rewritten before each call because the delegate itself
    /// gets only the caster and skill data.
    /// </summary>
    public void MySkillHit()
    {
        foreach (var skillInfo in DataManager.SkillList)
        {
            var info = skillInfo.Key;
            var dele = skillInfo.Value;
            var targets = HeroManager.TargetSelect.GetBiShaSkillTargets(info[0],info[1]);
            foreach (var target in targets)
            {
                if (target == null)
                {
                    continue;
                }
                RoleData.SkillTarget = target;
                var skillIndex = Mathf.Clamp(info[3], 0, 2);
                dele(HeroManager, RoleData.SkillDataBiSha[skillIndex]);
            }
        }
    }
    /// <summary>
    /// Prefers the given target: if an entry's target list contains it, only it is hit; otherwise
    /// every non-null target in that list is hit. A null target skips every entry.
    /// </summary>
    public void MySkillHit(HeroManager target)
    {
        foreach (var skillInfo in DataManager.SkillList)
        {
            var info = skillInfo.Key;
            var dele = skillInfo.Value;
            if (target == null)
            {
                continue;
            }
            var targets = HeroManager.TargetSelect.GetBiShaSkillTargets(info[0], info[1]);
            if (targets.Contains(target))
            {
                RoleData.SkillTarget = target;
                var skillIndex = Mathf.Clamp(info[3], 0, 2);
                dele(HeroManager, RoleData.SkillDataBiSha[skillIndex]);
            }else
            foreach (var target2 in targets)
            {
                if (target2 == null)
                {
                    continue;
                }
                RoleData.SkillTarget = target2;
                var skillIndex = Mathf.Clamp(info[3], 0, 2);
                dele(HeroManager, RoleData.SkillDataBiSha[skillIndex]);
            }
        }
    }

    private void SkillSpaceFree()
    {
        _needSkillSpace = false;
    }

    /// <summary>
    /// Immediate and PassiveSkill apply hits at once, the coroutine types wait for their effects
    /// first, and a value outside the enum throws.
    /// </summary>
    public void MakeEffect()
    {
        switch (SkillType)
        {
            case MySkillType.Immediate:
                MySkillHit();
                break;
            case MySkillType.FullScreen:
                StartCoroutine(ScreenEffect());
                break;
            case MySkillType.HalfScreen:
                StartCoroutine(HalfScreen());
                break;
            case MySkillType.SingleOnceAll:
                StartCoroutine(TargetOnceAll());
                break;
            case MySkillType.SingleRow:
                StartCoroutine(RowEffct());
                break;
            case MySkillType.Shot:
                StartCoroutine(ShotEffect());
                break;
            case MySkillType.Transformation:
                Transformation();
                break;
            case MySkillType.WeaponReplace:
                WeaponReplace();
                break;
            case MySkillType.PassiveSkill:
                MySkillHit();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Effects are spawned only for the first SkillList entry's targets, one per non-null target at
    /// z minus 1 under the camera's EffectPool; after the delay, hits run for every entry. Without
    /// PreEffect it returns before any hit.
    /// </summary>
    private IEnumerator TargetOnceAll()
    {
        if (PreEffect == null)
        {
            yield break;
        }
        foreach (var skillInfo in DataManager.SkillList)
        {
            var info = skillInfo.Key; 
            var targets = HeroManager.TargetSelect.GetBiShaSkillTargets(info[0], info[1]);
            foreach (var target in targets)
            {
                if (target == null)
                {
                    continue;
                }
                var position = target.transform.position + new Vector3(0, 0, -1);
                var skillEffect = Breed.Instance().Get(_poolName).Spawn(position, Quaternion.Euler(Vector3.zero),
                    MainCa.EffectPool.transform, false);
                var effectItem = skillEffect.GetComponent<EffectItem>();
                effectItem.MyPoolName = _poolName;
                effectItem.EffectGo(HeroManager, true, target);
            }
            break;
        }
        yield return new WaitForSeconds(MySkillDelayTime);
        MySkillHit();
    }

    /// <summary>
    /// Without a PreEffect the hit still happens after the delay. The effect sits half a unit below
    /// the full-screen anchor and is returned to the pool right after the hit.
    /// </summary>
    private IEnumerator ScreenEffect()
    {
        if (PreEffect == null)
        {
            yield return new WaitForSeconds(MySkillDelayTime);
            MySkillHit();
            yield break;
        }
        var position = _MiddlePoint.position + new Vector3(0, -0.5f, 0);
        var skillEffect = Breed.Instance().Get(_poolName).Spawn(position, Quaternion.Euler(Vector3.zero), null, false);
        skillEffect.GetComponent<EffectItem>().EffectGo(HeroManager, false, null);
        yield return new WaitForSeconds(MySkillDelayTime);
        MySkillHit();
        Breed.Instance().Get(_poolName).Unspawn(skillEffect);
    }

    /// <summary>
    /// The effect goes at the first non-null target of the first entry, or at the origin if none
    /// exists; non-Player heroes get a mirrored x scale. The effect is returned one second after
    /// the hit.
    /// </summary>
    private IEnumerator HalfScreen()
    {
        if (PreEffect == null)
        {
            yield break;
        }
        var position = new Vector3();
        var rotation = Vector3.zero;

        foreach (var skillInfo in DataManager.SkillList)
        {
            var info = skillInfo.Key;
            var targets = HeroManager.TargetSelect.GetBiShaSkillTargets(info[0], info[1]);
            foreach (var target in targets)
            {
                if (target == null)
                {
                    continue;
                }
                position = target.transform.position;
                break;
            }
            break;
        }
        var skillEffect = Breed.Instance().Get(_poolName).Spawn(position, Quaternion.Euler(rotation), null, false);
        skillEffect.transform.localScale = tag.Equals("Player") ? new Vector3(1, 1, 1) : new Vector3(-1, 1, 1);
        skillEffect.GetComponent<EffectItem>().EffectGo(HeroManager, false, null);
        yield return new WaitForSeconds(MySkillDelayTime);
        MySkillHit();
        yield return new WaitForSeconds(1f);
        Breed.Instance().Get(_poolName).Unspawn(skillEffect);
    }

    /// <summary>
    /// Needs at least one skill target; the row effect spawns at the first one only when
    /// RowEffectIsCreat is set, while the delayed hit runs either way.
    /// </summary>
    IEnumerator RowEffct()
    {
        if (PreEffect == null)
        {
            yield break;
        }
        if (HeroManager.SkillTargets.Count == 0)
        {
            yield break;
        }
        var position = HeroManager.SkillTargets[0].transform.position;
        if (RowEffectIsCreat)
        {
            var skillEffect = Breed.Instance().Get(_poolName).Spawn(position, Quaternion.Euler(Vector3.zero), null, false);
            skillEffect.GetComponent<EffectItem>().EffectGo(HeroManager, true, null);
            yield return new WaitForSeconds(MySkillDelayTime);
            MySkillHit();
        }
        else
        {
            yield return new WaitForSeconds(MySkillDelayTime);
            MySkillHit();
        }
    }

    /// <summary>
    /// For each SkillList entry the target list is walked from the end, and one projectile is fired
    /// at the last non-null target before the loop stops; nothing here calls MySkillHit.
    /// </summary>
    IEnumerator ShotEffect()
    {
        if (PreEffect == null)
        {
            yield break;
        }
        if (HeroManager.SkillTargets == null || HeroManager.SkillTargets.Count == 0)
        {
            yield break;
        }
        if (AttackEffectCreator.ShotPoint == null)
        {
            yield break;
        }
        foreach (var skillInfo in DataManager.SkillList)
        {
            var info = skillInfo.Key;
            var targets = HeroManager.TargetSelect.GetBiShaSkillTargets(info[0], info[1]);
            for (var i = targets.Count - 1; i >= 0; i--)
            {
                if (targets[i] == null)
                {
                    continue;
                }
                var skillEffect = Breed.Instance().Get(_poolName).Spawn(AttackEffectCreator.ShotPoint.transform.position, Quaternion.Euler(Vector3.zero), null, false);
                var effectItem = skillEffect.GetComponent<EffectItem>();
                effectItem.MyPoolName = _poolName;
                effectItem.EffectShot(HeroManager, true, targets[i]);
                break;
            }
        }
    }

    /// <summary>
    /// The aim angle is atan2(|dy|, |dx|) in degrees (57.29578 is 180/pi), so dy 1 and dx 1 give
    /// 45. It is negated when the arrow's local y rotation is not near zero. A higher target gets
    /// +tag on z; otherwise z is 0 when the height gap is under 1, else -tag. The local tag hides
    /// Component.tag.
    /// </summary>
    private void Shot(HeroManager target)
    {
        var MyArrow = SetPosition(target);
        var dis = transform.position.y - target.transform.position.y;
        var disA = transform.position.x - target.transform.position.x;
        var tag = Mathf.Atan2(Mathf.Abs(dis), Mathf.Abs(disA)) * 57.29578f;
        if (Math.Abs(MyArrow.transform.localEulerAngles.y)>1)
        {
            tag = -tag;
        }
        if (dis < 0)
        {
            MyArrow.transform.localEulerAngles = new Vector3(0f, MyArrow.transform.rotation.eulerAngles.y, tag);
        }
        else
        {
            MyArrow.transform.localEulerAngles = Mathf.Abs(dis) < 1f ? new Vector3(0f, MyArrow.transform.rotation.eulerAngles.y, 0f) : new Vector3(0f, MyArrow.transform.rotation.eulerAngles.y, -tag);
        }
        MyArrow.GetComponent<EffectItem>().EffectShot(null, false, null);
    }

    /// <summary>
    /// Spawns the arrow as a child of ShotPoint, turned 45 degrees on z from the hero's rotation,
    /// then zeroes its local position so it sits exactly on ShotPoint.
    /// </summary>
    GameObject SetPosition(HeroManager target)
    {
        Vector3 rotation = transform.rotation.eulerAngles + new Vector3(0f, 0f, 45f);
        var position = Vector3.zero;
        var skillEffect = Breed.Instance().Get(_poolName).Spawn(position, Quaternion.Euler(rotation), AttackEffectCreator.ShotPoint.transform, false);

        skillEffect.transform.localPosition = Vector3.zero;
        var effectItem = skillEffect.GetComponent<EffectItem>();
        effectItem.Target = target;
        effectItem.MyPoolName = _poolName;
        effectItem.SourceObj = HeroManager;
        return skillEffect;
    }

    /// <summary>
    /// 变身技能
    /// </summary>
    void Transformation()
    {
        // Hits come first with the hero itself as preferred target: if the hero is among the
        // selected targets only it is hit, otherwise all of them are.
        MySkillHit(HeroManager);
        // The x scale sign, which holds the facing, is read before the model is hidden and carried
        // over to the skill model.
        var scaleSymbol = HeroManager.MyModel.transform.localScale.x;
        HeroManager.MyModel.SetActive(false);
        // Needs a child named SkillModel; every cast moves it another 0.1 lower on local z.
        var myGo = transform.FindChild("SkillModel").gameObject;
        myGo.SetActive(true);
        var myTransform = myGo.transform;
        myTransform.localPosition = new Vector3(myTransform.localPosition.x, myTransform.localPosition.y, myTransform.localPosition.z - 0.1f);
        myTransform.localScale = new Vector3(1.2f * scaleSymbol, 1.2f * Math.Abs(scaleSymbol), 1);
        var myModelAnimation = myGo.GetComponent<SkeletonAnimation>();
        // Animation events are rebound to the new skeleton, and hurt is allowed without the hurt
        // animation before the state check runs.
        HeroManager.MySkeletonAnimation = myModelAnimation;
        HeroManager.SetupSetAnimationEvent(myModelAnimation);
        RoleData.CanHurt = true;
        RoleData.CanHurtAnimation = false;
        HeroManager.StateChangeCheck();
    }


    /// <summary>
    /// 武器替换
    /// </summary>
    void WeaponReplace()
    {
        // All three names must be set, or the skill only prints a message and returns.
        if (string.IsNullOrEmpty(WeapNewName) || string.IsNullOrEmpty(WeapSlotName) || string.IsNullOrEmpty(WeaponOldName))
        {
            print("换武器的技能没有数据");
            return;
        }
        // Resets the slots to the setup pose before the attachment is set.
        HeroManager.MyModel.GetComponent<SkeletonAnimation>().skeleton.SetSlotsToSetupPose();
        HeroManager.MyModel.GetComponent<SkeletonAnimation>().skeleton.SetAttachment(WeapSlotName, WeapNewName);
    }
}
