/*
 * Drives one battle unit through a state machine that ties Spine animation, movement, targeting
 * and skill use together. Setup must run after Awake: it prepares the sibling components, sets
 * facing, speed, attack range, health bar, animation mixes and event hooks, picks the target
 * selectors, and last registers the unit in a static list by side and wave. Every change of state
 * goes through the State setter, which stops all coroutines, asks a Try guard and then runs a
 * State_ method that plays an animation and a Detail_ method that starts the polling coroutines
 * for that state. Those coroutines, and the Spine Event and Complete callbacks, feed back into the
 * setter or StateChangeCheck to choose the next state. Death unregisters the unit, fades it out
 * and deactivates it, and Revive registers it again and resets it to Idle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///     角色方塊的腳本主體
/// </summary>
public class HeroManager : MonoBehaviour
{
    /// <summary>
    /// Static registries shared by every instance. Setup_Register adds this unit by tag and wave
    /// and Die_UnRegistered removes it, so a unit is listed only between Setup or Revive and its
    /// death.
    /// </summary>
    public static List<HeroManager> PlayerHeros = new List<HeroManager>();
    public static List<HeroManager> Enemy1Heros = new List<HeroManager>();
    public static List<HeroManager> Enemy2Heros = new List<HeroManager>();
    public static List<HeroManager> Enemy3Heros = new List<HeroManager>();

    /// <summary>
    /// Filled by Detail_Skill from the selector chosen in Setup_SetSkillSelectMode, or from the ray
    /// target when the skill type is 14.
    /// </summary>
    public List<HeroManager> SkillTargets = new List<HeroManager>();
    public GameObject GameObject;
    public Transform Transform;
    public DataManager DataManager;
    public RoleData RoleData;
    public AttackEffectCreator AttackEffectCreator;
    public SkillManager SkillManager;
    public ModelManager ModelManager;
    public SkeletonAnimation MySkeletonAnimation;
    public GameManager GameManager;
    public AudioHeroOp AudioHeroOp;
    public TargetSelect TargetSelect;
    public GameObject MyModel;
    public HeroAiManager HeroAiManager;

    /// <summary>
    /// Backing field for State. ResetData writes it directly because the setter refuses any change
    /// once this is Die.
    /// </summary>
    public MyState _state;
    public Action AttackAudio;

    /// <summary>
    /// Assigned in Setup_SetGetTargetMode by tag and row. Every guard and coroutine calls it again,
    /// so the target is read afresh at each poll and never cached between polls.
    /// </summary>
    public Func<HeroManager> SelectAttackTarget; //選攻擊目標
    public Func<List<HeroManager>> SelectSkillTargets; //選技能目標

    private SkeletonAnimation _myIconAnimation;

    private GameObject _shadow;
    private GameObject _dropCard;
    private bool _isDie1;
    /// <summary>
    /// Local-space walking velocity per second. Players use DataSource.GoFightSpeed and enemies use
    /// its negation, so by default the two sides walk toward each other.
    /// </summary>
    private Vector3 _speed;

    /// <summary>
    ///     怪物分居陣法左右側用的變數
    /// </summary>
    private Vector3 _myScale;

    /// <summary>
    /// Multiplier from DataSource.SkillScale applied to the model while a skill plays. Ani_SkillEnd
    /// undoes it by restoring the recorded resting scale, not by dividing.
    /// </summary>
    private float _skillScale;

    /// <summary>
    ///     主動有技能的物件放血條的地方
    /// </summary>
    public GameObject BloodBarOp;

    /// <summary>
    ///     角色是否已經打贏
    /// </summary>
    public bool HasWinFight;

    /// <summary>
    ///     關於設置好方塊位置後會自己往敵方移動的相關設定 可暫時無視
    /// </summary>
    public HeroManager TargetFrontOne;

    /// <summary>
    ///     用於陣仗的移動判斷，該通過的佇長位置如果有調整，移動時一樣可以記憶陣仗
    /// </summary>
    private float _storeMyAnimationTime;

    public bool CanGoFight; //是否可以前進

    /// <summary>
    /// Distance below which the unit attacks. Setup_AttackRange chooses it from the character value
    /// and the seat, and RangeIn_Target and RangeOut_Target compare against it strictly.
    /// </summary>
    public float MyAttackRange;
    public SkeletonDataAsset SubSkeletonDataAsset;

    /// <summary>
    /// Next unit in the formation-adjust chain. GetAdjustTarget sets it and Updata_AdjustPos
    /// consumes it.
    /// </summary>
    public HeroManager AdjuestTarget;
    private bool _needMove;
    public bool NeedMove;

    private MyAnimation _myAnimation;

    public MyState State
    {
        get { return _state; }
        set
        {
            // Once the unit is dead, no transition is accepted. Revive gets past this by writing
            // _state before it calls the setter.
            if (_state == MyState.Die) return;

            // Every request, accepted or not, resets playback speed to AnimationSpeed_Use. This
            // also lifts the zero speed set by ice or TeamStopAnimation. Detail_Walk then
            // overrides it with the walk speed.
            MySkeletonAnimation.timeScale = RoleData.AnimationSpeed_Use;

            // Coroutines end before the guard is checked, so even a rejected request stops the
            // loops of the current state. A coroutine that sets State itself is stopped in this
            // way, and then it yields break.
            StopAllCoroutines();

            // Each case runs its Try guard and, only when the guard passes, the matching State_
            // method.
            switch (value)
            {
                case MyState.Idle:
                    if (TryIdle()) State_Idle();
                    break;
                case MyState.Attack:
                    if (TryAttack()) State_Attack();
                    break;
                case MyState.Win:
                    if (TryWin()) State_Win();
                    break;
                case MyState.Hurt:
                    if (TryHurt()) State_Hurt();
                    break;
                case MyState.Die:
                    if (TryDie()) State_Die();
                    break;
                case MyState.Skill:
                    if (TrySkill()) State_Skill();
                    break;
                case MyState.Walk:
                    if (TyrWalk()) State_Walk();
                    break;
                case MyState.AdjustPos:
                    if (TryAdjust()) State_AdjuestPos();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }
    }

    /// <summary>
    /// Caches the sibling components and the child named Model, which must exist. AudioHeroOp is
    /// added here as a new component rather than looked up.
    /// </summary>
    private void Awake()
    {
        GameObject = gameObject;
        Transform = transform;
        TargetSelect = GetComponent<TargetSelect>();
        DataManager = GetComponent<DataManager>();
        RoleData = GetComponent<RoleData>();
        SkillManager = GetComponent<SkillManager>();
        MyModel = transform.FindChild("Model").gameObject;
        ModelManager = MyModel.GetComponent<ModelManager>();
        AttackEffectCreator = GetComponent<AttackEffectCreator>();
        HeroAiManager = GetComponent<HeroAiManager>();
        MySkeletonAnimation = MyModel.GetComponent<SkeletonAnimation>();
        AudioHeroOp = gameObject.AddComponent<AudioHeroOp>();
    }

    /// <summary>
    /// Order matters here. The related components are set up first. Setup_SetValue must come before
    /// Setup_SetAnimationInfo so that the recorded resting scale includes the enemy mirror.
    /// Registration comes last, so the unit is listed only once it is fully configured.
    /// </summary>
    public void Setup()
    {
        Setup_SetupRelate();
        Setup_SetValue();
        Setup_AttackRange();
        Setup_SetBloodBar();
        Setup_SetAnimationInfo();
        Setup_Modle();
        Setup_SetIsDropCard();
        Setup_SetAudio();
        Setup_SetSkillSelectMode();
        Setup_SetGetTargetMode();
        Setup_Register();
    }

    private void OnDisable()
    {
        // In INFINITI mode, a player unit that has won keeps its effect and skill pools when
        // disabled. In every other case the pools are removed.
        if (GameManager.GAMEMODE == GameManager.GameMODE.INFINITI && RoleData.tag == "Player" &&
            GameManager.GameWin)
            return;

        AttackEffectCreator.RemoveAllPrePool();
        SkillManager.RemovePool();
    }

    /// <summary>
    /// Clears the same pools as OnDisable but without its INFINITI exception.
    /// </summary>
    public void ForceRemovePool()
    {
        AttackEffectCreator.RemoveAllPrePool();
        SkillManager.RemovePool();
    }

    private void Setup_Register()
    {
        // Players go to PlayerHeros and enemies go by Wave. An enemy whose Wave is not 1, 2 or 3
        // is not registered anywhere.
        if (GameObject.CompareTag("Player"))
            PlayerHeros.Add(this);
        else
            switch (RoleData.Wave)
            {
                case 1:
                    Enemy1Heros.Add(this);
                    break;
                case 2:
                    Enemy2Heros.Add(this);
                    break;
                case 3:
                    Enemy3Heros.Add(this);
                    break;
            }
    }

    #region Setup 區域

    private void Setup_SetupRelate()
    {
        // Prepares the sibling components before this class's own setup reads from them.
        DataManager.Setup();
        ModelManager.Setup();
        AttackEffectCreator.Setup();
        SkillManager.Setup();
        HeroAiManager.Setup();
    }

    private void Setup_SetValue()
    {
        // The base and working animation speeds both start from the speed the skeleton currently
        // has.
        RoleData.AnimationSpeed_Base = MySkeletonAnimation.timeScale;
        RoleData.AnimationSpeed_Use = MySkeletonAnimation.timeScale;
        RoleData.CanHurtAnimation = true;
        // Enemies are mirrored on x and walk in the negative direction.
        if (GameObject.CompareTag("Enemy"))
        {
            _speed = -DataSource.GoFightSpeed;
            MyModel.transform.localScale = new Vector3(-1, 1, 1);

            // BOSS mode raises the unit by 1, shifts the model right by 3 and turns off hurt
            // animations.
            if (GameManager.GAMEMODE == GameManager.GameMODE.BOSS)
            {
                transform.localPosition += new Vector3(0f, 1f, 0f);
                MyModel.transform.localPosition += new Vector3(3f, 0f, 0f);
                RoleData.CanHurtAnimation = false;
            }

            // SHOWGAME mode enlarges the mirrored model to 1.5, lowers the unit by 2.5 and also
            // turns off hurt animations.
            if (GameManager.GAMEMODE == GameManager.GameMODE.SHOWGAME)
            {
                MyModel.transform.localScale = new Vector3(-1.5f, 1.5f, 1);
                transform.localPosition += new Vector3(0f, -2.5f, 0f);
                RoleData.CanHurtAnimation = false;
            }

            // In every other mode, the enemy's skeleton data asset is given a scale of 0.052.
            if (GameManager.GAMEMODE != GameManager.GameMODE.SHOWGAME &&
                GameManager.GAMEMODE != GameManager.GameMODE.BOSS)
                MySkeletonAnimation.skeletonDataAsset.scale = 0.052f;
        }
        else
        {
            // Players face the default direction and walk in the positive direction.
            MyModel.transform.localScale = new Vector3(1, 1, 1);
            _speed = DataSource.GoFightSpeed;
        }

        _skillScale = DataSource.SkillScale;

        CanGoFight = true;
    }

    private void Setup_AttackRange()
    {
        // Character 0 always uses the front distance, whatever its seat.
        if (RoleData.Character == 0)
        {
            MyAttackRange = DataSource.Dis_Front;
            return;
        }

        // Other characters start from the middle distance and keep it in the fight seat.
        MyAttackRange = DataSource.Dis_Middle;

        if (RoleData.SeatManager.FightSeat) return;

        // In the middle seat the range grows by 6 unless the head-seat partner is character 0. For
        // example, a middle unit behind a partner whose character is not 0 gets Dis_Middle + 6.
        // Returning early here skips the Back check.
        if (RoleData.SeatManager.Middle)
        {
            MyAttackRange = DataSource.Dis_Middle;
            var partner = RoleData.SeatManager.HeadSeat.MyHero;
            if (partner.RoleData.Character == 0) return;
            MyAttackRange += 6f;
        }

        // The back seat overrides the range with the back distance.
        if (RoleData.SeatManager.Back)
            MyAttackRange = DataSource.Dis_Back;
    }

    private void Setup_SetBloodBar()
    {
        // Enemies in BOSS mode, and in SHOWGAME when GameSetup.BBoss is set, get no bar.
        // RoleData.BloodBarOp then stays unset, and later code checks it before use.
        if (GameManager.GAMEMODE == GameManager.GameMODE.BOSS && tag == "Enemy") return;


        if (GameManager.GAMEMODE == GameManager.GameMODE.SHOWGAME && GameSetup.BBoss && tag == "Enemy")
            return;

        // Instantiates the BloodBar prefab under GameManager.BloodBarManager and links it both
        // ways with RoleData.
        BloodBarOp = (GameObject) Instantiate(Resources.Load("BloodBar"));
        BloodBarOp.transform.parent = GameManager.BloodBarManager;
        BloodBarOp.transform.localScale = new Vector3(0.0137f, 0.0227f, 1);

        BloodBarOp.GetComponent<BloodBarOp>().Setup(RoleData, this);
        RoleData.BloodBarOp = BloodBarOp.GetComponent<BloodBarOp>();
    }

    private void Setup_SetAnimationInfo()
    {
        // The integer form of Range excludes the upper bound, so ss is from -10 to 9. It is handed
        // to SkillTool.ATKS_Change.
        var ss = UnityEngine.Random.Range(-10, 10);

        SkillTool.ATKS_Change(this, ss);

        Setup_SetAnimationMix();

        // Hooks up Animation_Event and Animation_Complete, which drive attack hits, skill phases
        // and skill ends.
        SetupSetAnimationEvent(MySkeletonAnimation);

        // Forces the z scale to 1 and keeps the x sign set by Setup_SetValue.
        MyModel.transform.localScale = new Vector3(MyModel.transform.localScale.x, MyModel.transform.localScale.y, 1);

        // Records the resting scale, including the enemy mirror and any SHOWGAME enlargement.
        // Idle, the walk checks, the skill end and the facing changes all restore the model to
        // this scale.
        _myScale = MyModel.transform.localScale;
    }

    void Setup_SetAnimationMix()
    {
        // Crossfade seconds between pairs of animations. The Walk to Idle pair is set twice, and
        // the later call, 0.75 seconds, is the value that holds.
        MySkeletonAnimation.state.Data.SetMix("Attack", "Idle", 0.5f);
        MySkeletonAnimation.state.Data.SetMix("Walk", "Idle", 0.5f);
        MySkeletonAnimation.state.Data.SetMix("Skill", "Idle", 0.35f);
        MySkeletonAnimation.state.Data.SetMix("Attack", "Walk", 0.2f);
        MySkeletonAnimation.state.Data.SetMix("Attack", "Win", 0.75f);
        MySkeletonAnimation.state.Data.SetMix("Idle", "Walk", 0f);
        MySkeletonAnimation.state.Data.SetMix("Walk", "Idle", 0.75f);
        MySkeletonAnimation.state.Data.SetMix("Skill", "Die", 0.3f);
        MySkeletonAnimation.state.Data.SetMix("Die", "Idle", 0f);
    }

    /// <summary>
    /// Public, so another skeleton can route its events here as well. Subscribing the same skeleton
    /// twice would make each callback fire twice.
    /// </summary>
    public void SetupSetAnimationEvent(SkeletonAnimation skeletonAnimation)
    {
        skeletonAnimation.state.Event += Animation_Event;
        skeletonAnimation.state.Complete += Animation_Complete;
    }

    void Setup_SetIsDropCard()
    {
        // Only units flagged to drop an item get a DropCard, which is parented under the object
        // tagged Team. CardShow checks that the card exists before using it.
        if (!RoleData.IsDropItem)
            return;

        _dropCard = (GameObject) Instantiate(Resources.Load("DropCard"));

        _dropCard.transform.parent = GameObject.FindWithTag("Team").transform;

        _dropCard.GetComponent<DropCard>().Setup(GameObject);
    }

    private void Setup_SetSkillSelectMode()
    {
        // Maps RoleData.SkillType values 0 to 13 onto TargetSelect methods. Any other value, such
        // as 14, leaves SelectSkillTargets as it was, and Detail_Skill handles 14 on its own.
        switch (RoleData.SkillType)
        {
            case 0:
                SelectSkillTargets = TargetSelect.Owner;
                break;
            case 1:
                SelectSkillTargets = TargetSelect.Random1;
                break;
            case 2:
                SelectSkillTargets = TargetSelect.Random2;
                break;
            case 3:
                SelectSkillTargets = TargetSelect.Random3;
                break;
            case 4:
                SelectSkillTargets = TargetSelect.Horizontal;
                break;
            case 5:
                SelectSkillTargets = TargetSelect.All;
                break;
            case 6:
                SelectSkillTargets = TargetSelect.VerticalFront;
                break;
            case 7:
                SelectSkillTargets = TargetSelect.VerticalBack;
                break;
            case 8:
                SelectSkillTargets = TargetSelect.HpHight;
                break;
            case 9:
                SelectSkillTargets = TargetSelect.Hplow;
                break;
            case 10:
                SelectSkillTargets = TargetSelect.HightAtk;
                break;
            case 11:
                SelectSkillTargets = TargetSelect.HpMaxHight;
                break;
            case 12:
                SelectSkillTargets = TargetSelect.CurrentEnemy;
                break;
            case 13:
                SelectSkillTargets = TargetSelect.VerticalBackBoth;
                break;
        }
    }

    void Setup_SetAudio()
    {
        // The closure reads RoleData.Sound each time it plays, so a later change to Sound is
        // picked up.
        AttackAudio = () =>
        {
            AudioController.Play(RoleData.Sound, AudioTool.soundVolume);
        };
        AudioHeroOp.Setup(RoleData);
    }

    void Setup_Modle()
    {
        // Shifts the model 0.1 along negative z relative to its parent.
        MyModel.transform.localPosition -= new Vector3(0f, 0f, 0.1f);
    }



    private void Setup_SetGetTargetMode()
    {
        // Players target enemy rows and enemies target player rows. Row 1 prefers row 1, and any
        // other row prefers row 2. Each falls back to the other row when the preferred target is
        // null.
        if (GameObject.CompareTag("Player"))
        {
            if (RoleData.Row == 1)
                SelectAttackTarget = TargetIsEnemyRow1;
            else
                SelectAttackTarget = TargetIsEnemyRow2;
        }
        else
        {
            if (RoleData.Row == 1)
                SelectAttackTarget = TargetIsPlayerRow1;
            else
                SelectAttackTarget = TargetIsPlayerRow2;
        }
    }





    private void Setup_Delegate_AudioFighterAttack()
    {
    }


    private void Setup_Delegate_AudioAncherAttack()
    {
    }

    private void Setup_Delegate_AudioWizardAttack()
    {
    }

    #endregion Setup 區域

    #region 基礎動作

    private void AnimationChange(MyAnimation type)
    {
        // Slots are reset to the setup pose before each change, except for WeaponReplace skills,
        // whose swapped attachments must stay.
        ClearSlots();

        // Idle, Walk and Win loop on track 0, while Attack, Hurt, Skill and Die play once. The end
        // of these one-shot animations is what Animation_Complete reacts to.
        switch (type)
        {
            case MyAnimation.Idle:
                AnimateIdle();
                break;
            case MyAnimation.Attack:
                AnimateAttack();
                break;
            case MyAnimation.Win:
                AnimateWin();
                break;
            case MyAnimation.Die:
                AnimateDie();
                break;
            case MyAnimation.Walk:
                AnimateWalk();
                break;
            case MyAnimation.Hurt:
                AnimateHurt();
                break;
            case MyAnimation.Skill:
                AnimateSkill();
                break;
            default:
                throw new ArgumentOutOfRangeException("type");
        }
    }

    private void SetAnimtionTimeScale(float val)
    {
        MySkeletonAnimation.timeScale = val;
    }

    #endregion 動作部份

    #region 動畫相關

    private void ClearSlots()
    {
        if (SkillManager.SkillType == SkillManager.MySkillType.WeaponReplace) return;
        MySkeletonAnimation.skeleton.SetSlotsToSetupPose();
    }

    private void AnimateIdle()
    {
        MySkeletonAnimation.state.SetAnimation(0, "Idle", true);
    }

    private void AnimateWalk()
    {
        MySkeletonAnimation.state.SetAnimation(0, "Walk", true);
    }

    private void AnimateAttack()
    {
        MySkeletonAnimation.state.SetAnimation(0, "Attack", false);
    }

    private void AnimateWin()
    {
        MySkeletonAnimation.state.SetAnimation(0, "Win", true);
    }

    private void AnimateHurt()
    {
        MySkeletonAnimation.state.SetAnimation(0, "Hurt", false);
    }

    private void AnimateSkill()
    {
        MySkeletonAnimation.state.SetAnimation(0, "Skill", false);
    }

    private void AnimateDie()
    {
        MySkeletonAnimation.state.SetAnimation(0, "Die", false);
    }

    #endregion 動畫相關

    #region 狀態函式們 詞態轉變

    void State_Idle()
    {
        // Each State_ method sets _state before its animation and detail steps, so code running
        // inside them already sees the new state.
        _state = MyState.Idle;

        AnimationChange(MyAnimation.Idle);

        Detail_Idle();
    }

    void State_Attack()
    {
        _state = MyState.Attack;
        AnimationChange(MyAnimation.Attack);
        Detail_Attack();
    }

    void State_Win()
    {
        _state = MyState.Win;
        AnimationChange(MyAnimation.Win);
        Detail_Win();
    }

    void State_Die()
    {
        _state = MyState.Die;
        AnimationChange(MyAnimation.Die);
        Detail_Die();
    }

    void State_Skill()
    {
        _state = MyState.Skill;
        AnimationChange(MyAnimation.Skill);
        Detail_Skill();
    }

    void State_Walk()
    {
        _state = MyState.Walk;
        AnimationChange(MyAnimation.Walk);
        Detail_Walk();
    }

    void State_AdjuestPos()
    {
        // Adjusting has no animation of its own and plays Walk.
        _state = MyState.AdjustPos;
        AnimationChange(MyAnimation.Walk);
        Detail_AdjustPos();
    }

    void State_Hurt()
    {
        _state = MyState.Hurt;
        AnimationChange(MyAnimation.Hurt);
        Detail_Hurt();
    }

    #endregion 狀態函數們

    #region if 判斷式

    bool TryIdle()
    {
        return true;
    }

    /// <summary>
    /// </summary>
    /// <returns></returns>
    bool TryAdjust()
    {
        return true;
    }

    /// <summary>
    ///     是否能往前走
    /// </summary>
    /// <returns></returns>
    bool TyrWalk()
    {
        // Frozen units cannot start walking.
        if (RoleData.HasDebuffIce) return false;
        return true;
    }

    bool TryAttack()
    {
        // Assigns RoleData.Target as a side effect even when the attack is refused. The null check
        // comes before the range check because the range check reads the target's position.
        RoleData.Target = SelectAttackTarget();

        if (RoleData.Target == null || !RangeIn_Target() || GameManager.HasTimeOver || GameManager.GameOver)
            return false;

        return true;
    }

    bool TryWin()
    {
        return true;
    }

    bool TrySkill()
    {
        if (RoleData.HasDebuffIce) return false;
        // Skills wait while DataSource.AnimationTimeNor is false and while GameManager.SkillCanUse
        // is off.
        if (!DataSource.AnimationTimeNor) return false;
        if (!GameManager.SkillCanUse) return false;

        return true;
    }

    bool TryHurt()
    {
        // Hurt is skipped when hurt animations are turned off (BOSS and SHOWGAME enemies), while a
        // skill plays, or while the unit is frozen.
        if (!RoleData.CanHurtAnimation || _state == MyState.Skill || RoleData.HasDebuffIce) return false;
        return true;
    }

    bool TryDie()
    {
        if (!RoleData.CanDie) return false;
        return true;
    }


    private bool TryEscape()
    {
        return true;
    }

    #endregion if 判斷式

    #region 細節們 

    void Detail_Die()
    {
        Die_UnRegistered();
        Die_SetCantHurt();
        Die_MakeFarAway();
        Die_ClearPool();
        Die_DieSendMsToUiSeat();
        // Resets speed to 1 so the Die animation plays at its normal rate even if the unit was
        // frozen or slowed.
        SetAnimtionTimeScale(1f);
        Die_SetDisable();
        Die_SendDieMs();
        // Runs the optional MySpeciaSkill hook with a null last argument.
        DieSetupFuJiang();
        DieShowSoul();
        DieDropTreasure();
    }

    private void DieDropTreasure()
    {
        // DropAction is optional and receives the dying unit.
        if (RoleData.DropAction != null) RoleData.DropAction(this);
    }

    private void DieShowSoul()
    {
        BuffSystem.AddDeath(this, 3);
    }

    private void DieSetupFuJiang()
    {
        if (DataManager.MySpeciaSkill != null) DataManager.MySpeciaSkill(this, DataManager, RoleData, null);
    }

    void Detail_Idle()
    {
        // Restores the resting scale, undoing any flip made while walking or attacking.
        MyModel.transform.localScale = _myScale;
    }

    void Die_ClearPool()
    {
        AttackEffectCreator.RemoveAllPrePool();
        SkillManager.RemovePool();
    }

    void Detail_Walk()
    {
        // Walking uses DataSource.WalkSpeedAdd as its playback speed instead of
        // AnimationSpeed_Use.
        MySkeletonAnimation.timeScale = DataSource.WalkSpeedAdd;
        if (State == MyState.Die)
            return;
        StartCoroutine(Updata_Walk()); //客讓移動


        // Character 0 also polls for its formation partner. Both pollers run together, and the
        // first one to change state stops the other through the setter.
        if (RoleData.Character == 0)
        {
            StartCoroutine(Updata_CheckParterPosIn());
            StartCoroutine(Updata_CheckTargetPosIn_Walk());
        }
        else
            StartCoroutine(Updata_CheckTargetPosIn_Walk());
    }

    /// <summary>
    ///     此函式是專門給陣法調整用的，攻擊時間間隔中 他會用這個狀態稍微移動
    /// </summary>
    void Detail_AdjustPos()
    {
        // Hides the health bar while the formation is adjusted.
        if (RoleData.BloodBarOp)
            RoleData.BloodBarOp.BarDisappear();
        // Moves with the same walker as normal walking while Updata_AdjustPos watches the distance
        // to the next unit.
        StartCoroutine(Updata_Walk());
        StartCoroutine(Updata_AdjustPos());
    }

    void Detail_Attack()
    {
        // TryAttack already picked the target; this reads it again, turns to face it and starts
        // the range watcher. The hit itself happens on the Attack animation event.
        RoleData.Target = SelectAttackTarget();
        SetAttackDirect(RoleData.Target);
        StartCoroutine(Updata_Updata_CheckTargetPosIn_Attack());
    }

    void Detail_Hurt()
    {
    }

    void Detail_Win()
    {
    }

    void Detail_Skill()
    {
        // Skill type 14 aims at TargetSelect.MyRayHeros when it is set and otherwise at one random
        // unit. Setup_SetSkillSelectMode maps no selector for 14, so the assignment below replaces
        // this only if a selector was set before.
        if (RoleData.SkillType == 14) //貫穿特別處理
            SkillTargets = TargetSelect.MyRayHeros == null
                ? TargetSelect.Random1()
                : new List<HeroManager> {TargetSelect.MyRayHeros};


        if (SelectSkillTargets != null)
            SkillTargets = SelectSkillTargets();
        RoleData.Team.TeamGetSkillMs();


        // Damage stays blocked until RestDefense runs, which happens from skill event 0, from
        // MakeSureCanHurt, or from the talent timer in DetailSkillRest.
        RoleData.CanHurt = false; // 在技能階段不受到傷害

        // When IsBeiDongSkill is 1, HasJueXing is on for 8 seconds, and then ResetJueXing clears
        // it and the damage counters.
        if (RoleData.IsBeiDongSkill == 1)
        {
            RoleData.HasJueXing = true;
            Invoke("ResetJueXing", 8f);
        }

        AudioController.Play(RoleData.HeroId, AudioTool.soundVolume);

        // Elemental statuses are blocked during the skill and turned back on by DetailSkillRest.
        CanBeBuff(false);
        // Enlarges the model by _skillScale. Ani_SkillEnd restores the resting scale afterward.
        MyModel.transform.localScale *= _skillScale;
        RoleData.Team.TeamMainManager.SkillShowOn();
        GameManager.EffectImageManager.Setup(RoleData);
        GameManager.EffectImageManager.UiAnimation(this);
        SkillAnimationShow();


        // These two hero IDs also get RestDefense two seconds after the skill starts.
        if (RoleData.HeroId == "10506" || RoleData.HeroId == "40506")
            MakeSureCanHurt();
    }

    /// <summary>
    ///     Resets the ju xing.
    /// </summary>
    public void ResetJueXing()
    {
        // For hero 40506, the awakening flag and counters are left as they are.
        if (RoleData.HeroId == "40506") return;
        RoleData.AllDamage = 0;
        RoleData.HurtDamageAll = 0;
        RoleData.HasJueXing = false;
        RoleData.JueXingCount = 0;
    }

    public void DetailSkillRest()
    {
        // Runs when a skill completes and from ImmediateResetSkill. It turns statuses back on and
        // runs the optional CheckSkillEnd hook.
        CanBeBuff(true);

        if (DataManager.CheckSkillEnd != null)
            DataManager.CheckSkillEnd(this, DataManager, RoleData, null);


        // Talent skills restore damage only after the team's JiGaoYiChou seconds have passed.
        if (RoleData.TalentSkill)
        {
            var wudiTime = RoleData.Team.TalentSkillManager.JiGaoYiChou;
            Invoke("RestDefense", wudiTime);
        }
    }

    #endregion 細節們

    #region 協程們 自己的函數的小函數 通常是並行計算 才需要協程

    /// <summary>
    ///     用於照正常行走時的觸發事件 通過判斷有沒有進入攻擊範圍 移動向目標至目标一定距離後開始攻擊
    /// </summary>
    /// <returns>The check target position in_ walk.</returns>
    IEnumerator Updata_CheckTargetPosIn_Walk()
    {
        //修正一下模型
        MyModel.transform.localScale = _myScale;

        // Polls every 0.1 seconds. The loop skips work while the animation speed is at or below
        // 0.2 in magnitude or AnimationTimeNor is false, so freezes and team pauses also pause
        // these checks.
        while (true)
        {
            yield return new WaitForSeconds(0.1f);

            if (Math.Abs(MySkeletonAnimation.timeScale) <= 0.2f || !DataSource.AnimationTimeNor)
                continue;

            RoleData.Target = SelectAttackTarget();

            // If neither row has a target, the unit goes idle.
            if (!RoleData.Target) //如果目標隊伍全掛了
            {
                State = MyState.Idle;
                yield break;
            }

            // Being strictly inside MyAttackRange switches to Attack. At exactly the range, the
            // unit keeps walking.
            if (RangeIn_Target())
            {
                State = MyState.Attack;
                yield break;
            }
        }
    }

    /// <summary>
    /// </summary>
    /// <returns>The check parter position in.</returns>
    IEnumerator Updata_CheckParterPosIn()
    {
        //修正一下模型
        MyModel.transform.localScale = _myScale;

        while (true)
        {
            yield return new WaitForSeconds(0.1f);

            if (Math.Abs(MySkeletonAnimation.timeScale) <= 0.2f || !DataSource.AnimationTimeNor)
                continue;

            RoleData.Target = SelectAttackTarget();

            if (!RoleData.Target) //如果目標隊伍全掛了
            {
                State = MyState.Idle;
                yield break;
            }

            // Stops as Idle when close behind its partner, then starts the exit watcher after the
            // state change, because the setter's StopAllCoroutines would otherwise end it.
            if (RangeIn_Partner())
            {
                State = MyState.Idle;
                var partner = GetNearPartner();
                StartCoroutine(Updata_CheckParterPosOut(partner));
                yield break;
            }
        }
    }

    /// <summary>
    /// </summary>
    /// <returns>The check parter position in.</returns>
    IEnumerator Updata_CheckParterPosOut(HeroManager partner)
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);

            if (Math.Abs(MySkeletonAnimation.timeScale) <= 0.2f || !DataSource.AnimationTimeNor)
                continue;


            // Walking resumes once the partner is more than 6.5 units away.
            if (RangeOut_Partner(partner))
            {
                State = MyState.Walk;
                yield break;
            }
        }
    }

    /// <summary>
    ///     攻擊間隔
    /// </summary>
    /// <returns>The attack rate.</returns>
    private IEnumerator Updata_AttackRate()
    {
        // Counts only unpaused 0.2-second ticks. With an AttackRate_Use of 0.5, the third tick
        // (0.6) ends the wait, so the real interval rounds up to a multiple of 0.2.
        var timecount = 0f;
        while (true)
        {
            yield return new WaitForSeconds(0.2f);

            if (Math.Abs(MySkeletonAnimation.timeScale) <= 0.2f || !DataSource.AnimationTimeNor)
                continue;

            timecount += 0.2f;

            if (timecount >= RoleData.AttackRate_Use)
            {
                // After the interval, the next state is chosen from scratch.
                StateChangeCheck();
                yield break;
            }
        }
    }

    /// <summary>
    ///     攻擊中檢查目標是否離開攻擊範圍，離開後稍等再前進
    /// </summary>
    /// <returns></returns>
    IEnumerator Updata_Updata_CheckTargetPosIn_Attack()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);

            if (Math.Abs(MySkeletonAnimation.timeScale) <= 0.2f || !DataSource.AnimationTimeNor)
                continue;

            RoleData.Target = SelectAttackTarget();

            if (!RoleData.Target) //如果目標隊伍全掛了
            {
                State = MyState.Idle;
                yield break;
            }

            // When the target is strictly outside the range, the unit waits a random 0.3 to 0.7
            // seconds, a wait the pause check does not affect, and then walks after it.
            if (RangeOut_Target())
            {
                var waitTime = UnityEngine.Random.Range(0.3f, 0.7f);
                yield return new WaitForSeconds(waitTime);
                State = MyState.Walk;
                yield break;
            }
        }
    }

    public void StateChangeCheck()
    {
        // Dead units stay dead here.
        if (State == MyState.Die) return;

        // Units without seat data are left as they are. Units in the fight seat, and any unit
        // whose character is not 0, attack at once if TryAttack passes; TryAttack also stores the
        // target.
        if (RoleData == null || RoleData.SeatManager == null) return;
        //齊頭陣法
        if (RoleData.SeatManager.FightSeat && TryAttack())
        {
            State = MyState.Attack;
            return;
        }

        //遠方角色旋風陣 再次檢查
        if (RoleData.Character != 0 && TryAttack())
        {
            State = MyState.Attack;
            return;
        }

        // Otherwise the unit walks toward a target if one exists and idles if none does.
        RoleData.Target = SelectAttackTarget();

        if (RoleData.Target == null)
        {
            State = MyState.Idle;
        }
        else
        {
            State = MyState.Walk;
        }
    }

    /// <summary>
    ///     Updata_ s the adjust position.
    /// </summary>
    /// <returns>The updata_ s adjust position.</returns>
    private IEnumerator Updata_AdjustPos()
    {
        while (true)
        {
            // Runs every frame rather than every 0.1 seconds.
            yield return null;

            if (Math.Abs(MySkeletonAnimation.timeScale) <= 0.2f || !DataSource.AnimationTimeNor)
                continue;
            // End of the chain: with no next unit, this unit walks and tells GameManager the
            // formation is done.
            if (!AdjuestTarget)
            {
                State = MyState.Walk;
                SendMsToGameManager();
                yield break;
            }
            var dis = (AdjuestTarget.Transform.position - Transform.position).magnitude;
            // Within 9 units of the next unit, this unit hands the AdjustPos state on to it and
            // resumes walking. This passes along the chain one unit at a time.
            if (dis < 9.0f)
            {
                AdjuestTarget.State = MyState.AdjustPos;
                State = MyState.Walk;
                yield break;
            }
        }
    }

    public void GetAdjustTarget(HeroManager target = null)
    {
        AdjuestTarget = target;
    }

    bool RangeIn_Target()
    {
        // The caller must make sure RoleData.Target is not null. The test is strictly less than
        // MyAttackRange.
        var dis = (RoleData.Target.Transform.position - Transform.position).magnitude;
        if (dis < MyAttackRange)
            return true;

        return false;
    }

    private void SendMsToGameManager()
    {
        // The camera coroutine runs on this unit, so it stops whenever this unit's coroutines are
        // stopped.
        StartCoroutine(GameManager.MoveCamera());
        GameManager.FinishAdjustTeam();
    }

    bool RangeOut_Partner(HeroManager partner)
    {
        // The same 6.5 threshold applies for both seat kinds.
        var dis = (Transform.position - partner.Transform.position).magnitude;
        if (dis > 6.5f)
            return true;

        return false;
    }

    bool RangeOut_Target()
    {
        var dis = (RoleData.Target.Transform.position - Transform.position).magnitude;

        if (dis > MyAttackRange)
            return true;

        return false;
    }

    bool RangeIn_Partner()
    {
        // The back seat compares against the middle-seat unit with a threshold of 8.0, and the
        // middle seat compares against the head-seat unit with 6.5. An empty seat skips that test.
        if (RoleData.SeatManager.Back && RoleData.SeatManager.MiddleSeat.MyHero)
        {
            var partner = RoleData.SeatManager.MiddleSeat.MyHero;
            var dis = (Transform.position - partner.Transform.position).magnitude;


            if (dis < 8.0f)
                return true;
        }


        if (RoleData.SeatManager.Middle && RoleData.SeatManager.HeadSeat.MyHero)
        {
            var partner = RoleData.SeatManager.HeadSeat.MyHero;
            var dis = (Transform.position - partner.Transform.position).magnitude;

            if (dis < 6.5f)
                return true;
        }

        return false;
    }

    /// <summary>
    /// The back seat's partner is the middle unit, and any other seat's partner is the head unit,
    /// which matches RangeIn_Partner.
    /// </summary>
    HeroManager GetNearPartner()
    {
        if (RoleData.SeatManager.Back)
            return RoleData.SeatManager.MiddleSeat.MyHero;
        return RoleData.SeatManager.HeadSeat.MyHero;
    }

    /// <summary>
    /// 攻擊移動到指定位置.
    /// </summary>
    /// <returns>The move.</returns>
    IEnumerator Updata_Walk()
    {
        // GetMoveSpeed fixes the direction and facing once, when the walk begins. Later changes of
        // target do not steer this walk.
        RoleData.Target = SelectAttackTarget();

        var speed = GetMoveSpeed();

        while (true)
        {
            yield return null;

            if (Math.Abs(MySkeletonAnimation.timeScale) <= 0.2f || !DataSource.AnimationTimeNor)
                continue;

            // Translate works in local space by default, and the step is scaled by frame time.
            Transform.Translate(speed * Time.deltaTime);

            //保持走路速度不變
        }
    }

    Vector3 GetMoveSpeed()
    {
        var speed = _speed;

        RoleData.Target = SelectAttackTarget();

        // With no target, the unit keeps its default direction and facing.
        if (!RoleData.Target)
            return speed;

        // Players reverse when the target is at or to the left of them. Enemies, whose base speed
        // is negative, reverse when the target is at or to the right of them. For example, a
        // player at x 5 with a target at x 2 walks at -GoFightSpeed with the model's x scale
        // negated.
        if (GameObject.CompareTag("Player"))
        {
            if (RoleData.Target.Transform.position.x <= Transform.position.x)
            {
                speed *= -1;
                MyModel.transform.localScale = new Vector3(-1 * MyModel.transform.localScale.x,
                    MyModel.transform.localScale.y,
                    MyModel.transform.localScale.z);
            }
            else
            {
                MyModel.transform.localScale = _myScale;
            }
        }
        else
        {
            if (RoleData.Target.Transform.position.x >= Transform.position.x)
            {
                speed *= -1;
                MyModel.transform.localScale = new Vector3(-1 * MyModel.transform.localScale.x,
                    MyModel.transform.localScale.y,
                    MyModel.transform.localScale.z);
            }
            else
            {
                MyModel.transform.localScale = _myScale;
            }
        }

        return speed;
    }

    void SetAttackDirect(HeroManager target)
    {
        // Unlike GetMoveSpeed, this flips the model only when it faces the wrong way, so repeated
        // calls do not toggle it. When the target is on the usual side, the resting scale is
        // restored.
        if (GameObject.CompareTag("Player"))
        {
            if (target.Transform.position.x <= Transform.position.x)
            {
                if (MyModel.transform.localScale.x > 0)
                    MyModel.transform.localScale = new Vector3(-1f * MyModel.transform.localScale.x,
                        MyModel.transform.localScale.y,
                        MyModel.transform.localScale.z);
            }
            else
            {
                MyModel.transform.localScale = _myScale;
            }
        }
        else
        {
            if (target.Transform.position.x >= Transform.position.x)
            {
                if (MyModel.transform.localScale.x < 0)
                    MyModel.transform.localScale = new Vector3(-1f * MyModel.transform.localScale.x,
                        MyModel.transform.localScale.y,
                        MyModel.transform.localScale.z);
            }
            else
            {
                MyModel.transform.localScale = _myScale;
            }
        }
    }

    #endregion 協程們

    #region 被指定的函式們 他的角色功能性大多是被指定傳給各地方調用 大都有要傳遞的參照 有fun<HeroManager>等類似這樣的形式或必須是anction類型且帶參數

    /// <summary>
    /// </summary>
    /// <returns></returns>
    private HeroManager TargetIsEnemyRow1() //一排的打敵方一排
    {
        // Null-coalescing picks the preferred row and falls back to the other. If both are null
        // the result is null, which callers treat as no target.
        return GameManager.TargetEnemy1 ?? GameManager.TargetEnemy2;
    }

    private HeroManager TargetIsEnemyRow2() //二排的打敵方二排
    {
        return GameManager.TargetEnemy2 ?? GameManager.TargetEnemy1;
    }

    private HeroManager TargetIsPlayerRow1() //一排的打敵方一排
    {
        return GameManager.TargetPlayer1 ?? GameManager.TargetPlayer2;
    }

    private HeroManager TargetIsPlayerRow2() //二排的打敵方二排
    {
        return GameManager.TargetPlayer2 ?? GameManager.TargetPlayer1;
    }

    #endregion 被指定的函式們

    #region  死亡相關

    private void Die_SetDisable()
    {
        // Tweens the skeleton's alpha from 1 to 0 over 3 seconds and then disables the object.
        // ResetData cancels this tween when the unit revives.
        LeanTween.value(GameObject, Die_SetTweenValue, 1, 0, 3f).setOnComplete(
            Die_OnFinishDisable);
    }

    private void Die_SetTweenValue(float val)
    {
        // Every step of the fade also moves the unit under GameManager.Tomb.
        MySkeletonAnimation.skeleton.A = val;
        Transform.parent = GameManager.Tomb;
    }

    private void Die_OnFinishDisable()
    {
        GameObject.SetActive(false);
        // Restores full alpha after hiding the unit, so a revived unit is visible.
        MySkeletonAnimation.skeleton.A = 1;
    }

    private void Die_SetCantHurt()
    {
        RoleData.CanHurt = false;
    }

    private void Die_MakeFarAway()
    {
        // Pushes the body 10 units along z. The Die completion later adds 1 more.
        Transform.position += new Vector3(0f, 0f, 10);
    }

    private void Die_SendDieMs()
    {
        // Notifies the seat, the team and the DataManager of RoleData.DamageSource, in that order.
        // DamageSource must be set when the unit dies.
        RoleData.SeatManager.GetDieMS(this);
        RoleData.Team.HeroDie(this);
        RoleData.DamageSource.DataManager.KillOne(this);
    }

    private void Die_DieSendMsToUiSeat()
    {
        // Only player units have a UI seat to update.
        if (GameObject.CompareTag("Enemy")) return;

        RoleData.UiSeat.UiState = UISeat.State.CdDie;
    }

    #endregion 死亡相關

    #region 其他函式

    void CheckMoveAndTryAttack()
    {
        StateChangeCheck();
    }

    private void Die_UnRegistered()
    {
        if (GameObject.CompareTag("Player"))
        {
            PlayerHeros.Remove(this);
            // Team.MyHeros is pointed at the shared static list itself.
            RoleData.Team.MyHeros = PlayerHeros;
        }
        else
        {
            switch (RoleData.Wave)
            {
                case 1:
                    Enemy1Heros.Remove(this);
                    break;
                case 2:
                    Enemy2Heros.Remove(this);
                    break;
                case 3:
                    Enemy3Heros.Remove(this);
                    break;
            }
        }
    }

    public void Revive()
    {
        Setup_Register();
        ResetData();
    }

    private void ResetData()
    {
        // Cancelling the tween keeps a pending fade from disabling the revived unit.
        LeanTween.cancel(GameObject);

        RoleData.Hp = RoleData.HpMax;
        RoleData.CanHurt = true;
        // Writing _state directly clears Die, so the setter below accepts Idle.
        _state = MyState.Idle;
        State = MyState.Idle;
        ClearSlots();
        // Links the seat on the parent object back to this unit.
        GameObject.transform.parent.GetComponent<SeatManager>().MyHero = this;
        MySkeletonAnimation.skeleton.A = 1;
        GameObject.SetActive(true);
        if (_shadow)
            _shadow.SetActive(true);
        RoleData.UiSeat.Revive();
    }

    
    
    void CardShow()
    {
        if (_dropCard != null)
            _dropCard.GetComponent<DropCard>().Animation();
    }

    void BloodBarDisactivate()
    {
        if (RoleData.BloodBarOp)
            RoleData.BloodBarOp.BarRemove();
    }

    /// <summary>
    /// 當放完技能時 強迫他換一個角色再出招
    /// </summary>
    public void ImmediateResetSkill()
    {
        // Runs the skill-end steps of Animation_Complete without waiting for the animation, and
        // adds the cooldown restart, the end of the skill show and SkillEndOther.
        ResetCdRun();
        ShowSkillStop();
        Ani_SkillEnd();
        DetailSkillRest();
        CheckSkillEndBuff();
        StateChangeCheck();
        SkillEndOther();
    }

    /// <summary>
    /// </summary>
    /// <param name="t"></param>
    void CanBeBuff(bool t)
    {
        RoleData.CanFrozen = t;
        RoleData.CanFired = t;
        RoleData.CanThundered = t;
        RoleData.CanPoisoned = t;
    }

    /// <summary>
    ///     技能放完 在主角左右交換角色位置 預放大未處理
    /// </summary>
    public void ReScale()
    {
        transform.localScale = _myScale;
    }

    void ResetCdRun()
    {
        if (GameObject.CompareTag("Enemy")) return;

        RoleData.UiSeat.UiState = UISeat.State.CdRun;
    }

    public void CdStop()
    {
        // Enemies, and units whose cooldown is ready, keep their UI state.
        if (RoleData.UiSeat.UiState == UISeat.State.CdReady || GameObject.CompareTag("Enemy")) return;

        RoleData.UiSeat.UiState = UISeat.State.CdWait;
    }

    public void CdContinue()
    {
        // The UI state is also left alone while the seat shows SkillGo.
        if (RoleData.UiSeat.UiState == UISeat.State.CdReady || GameObject.CompareTag("Enemy") ||
            RoleData.UiSeat.UiState == UISeat.State.SkillGo) return;


        RoleData.UiSeat.UiState = UISeat.State.CdRun;
    }


    public void AttackTry()
    {
        if (State == MyState.Die)
            return;

        // The fight seat always tries to attack. Elsewhere, character 0 waits idle and other
        // characters attack from range. A failed attack guard leaves the state unchanged.
        if (transform.parent.GetComponent<SeatManager>().FightSeat)
            State = MyState.Attack;
        else
        {
            if (RoleData.Character == 0)
                State = MyState.Idle;
            else
                State = MyState.Attack;
        }
    }

    public void Skill_SetScale(float val)
    {
        // Changes only the recorded resting scale. The model picks it up at its next restore.
        _myScale *= val;
    }

    void HurtEndStateCheck()
    {
        if (State == MyState.Die)
            return;

        // Calls the State_ methods directly, skipping the setter's coroutine stop and speed reset.
        if (RoleData.SeatManager.FightSeat && TryAttack())
            State_Attack();
        else
            State_Idle();
    }

    public void TryCdReady()
    {
        // Only character 0 marks its cooldown ready here.
        if (RoleData.Character != 0) return;

        RoleData.UiSeat.UiState = UISeat.State.CdReady;
    }

    public void BuffAffect_AddIce()
    {
        // Freezing stops every coroutine and sets the speed to 0. Even if a loop were restarted,
        // it would skip its checks while the speed is 0.
        StopAllCoroutines();

        MySkeletonAnimation.timeScale = 0;
    }

    public void BuffAffect_ClearIce()
    {
        MySkeletonAnimation.timeScale = RoleData.AnimationSpeed_Use;
        // Restores the speed and lets StateChangeCheck choose a state afresh.
        StateChangeCheck();
    }

    public void BuffAffect_AddIce_AddFire()
    {
    }

    public void BuffAffect_AddThunder()
    {
    }

    public void BuffAffect_AddPoinson()
    {
    }

    public void BuffAffect_ClearIce_AddFire()
    {
    }

    public void BuffAffect_ClearThunder()
    {
    }

    public void BuffAffect_ClearPoinson()
    {
    }

    #endregion 其他函式

    public void SetModelScale(float val)
    {
        // Scales the live model and the resting scale together, so later restores keep the change.
        MyModel.transform.localScale *= val;
        _myScale *= val;
    }

    public void SkillAnimationShow()
    {
        RoleData.Team.TeamMainManager.MakeHightLine(MyModel);
        SkillTool.ATKS_SetModleValue(this);
        // Animation_Complete switches on AnimationName, so naming the Skill animation here sends
        // its end to the skill-end branch.
        MySkeletonAnimation.AnimationName = "Skill";
        MySkeletonAnimation.skeleton.SetSlotsToSetupPose();
    }

    private void MakeSureCanHurt()
    {
        Invoke("RestDefense", 2f);
    }

    #region 動畫事件們

    #region 事件

    public void Animation_Complete(Spine.AnimationState state, int trackindex, int loopcount)
    {
        // Reads the skeleton's current animation name, not the entry of the track that finished.
        switch (MySkeletonAnimation.AnimationName)
        {
            case "Hurt":
                // After Hurt, the next state is chosen.
                CheckMoveAndTryAttack();
                break;
            case "Die":
                // A dead body moves one more unit along z.
                Transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 1);
                break;

            case "Skill":
                // At the skill's end: restore the scale, turn statuses and hooks back on, apply
                // end buffs, then choose a new state.
                Ani_SkillEnd();
                DetailSkillRest();
                CheckSkillEndBuff();
                StateChangeCheck();
                break;
        }
    }

    /// <summary>
    ///     動畫執行中緊急情況使用的 動畫切換
    /// </summary>
    /// <param name="state"></param>
    /// <param name="trackIndex"></param>
    /// <param name="e"></param>
    public void Animation_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        // Events come from keys in the Spine animations. Attack marks the hit frame, and Skill
        // carries an integer phase.
        switch (e.Data.Name)
        {
            case "Attack":
                // A hit lands only if a target is still in range. The attack-rate timer starts
                // only after a hit, so a swing with no hit leaves the range watcher to change
                // state.
                if (Ani_TryAttackHit())
                {
                    Ani_AttackHit();
                    StartCoroutine(Updata_AttackRate());
                }
                break;
            case "Skill":
                Ani_SkillJudge(e.Int);
                break;
        }
    }

    #endregion 事件

    #endregion

    #region Ani  事件活動
    
    /// <summary>
    /// </summary>
    /// <returns></returns>
    bool Ani_TryAttackHit()
    {
        RoleData.Target = SelectAttackTarget();
        // Out of range here means strictly beyond MyAttackRange.
        if (RoleData.Target == null || RangeOut_Target() || !DataSource.AnimationTimeNor)
            return false;
        return true;
    }

    void Ani_AttackHit()
    {
        DataManager.HitObj(RoleData.Target);
        if (AttackAudio != null)
            AttackAudio();
    }

    void Ani_SkillEnd()
    {
        MyModel.transform.localScale = _myScale;
    }

    void SkillEndOther()
    {
        // When DataSource.Boss is set, GameManager.SetBossSkill runs. Only ImmediateResetSkill
        // calls this method.
        if (DataSource.Boss != null)
            GameManager.SetBossSkill();
    }

    //結束後對magic做的事
    void CheckSkillEndBuff()
    {
        // Optional end-of-skill buff hook, which takes its type and value from DataManager.
        if (DataManager.SkillEndBuff != null)
            DataManager.SkillEndBuff(this, DataManager.SkillEndProType, DataManager.SkillEndValue);
    }

    void Ani_SkillJudge(int num = 0)
    {
        switch (num)
        {
            // Phase 0 ends the skill show and restores damage. Phase 1 starts the sound and
            // effects, and hides the skill show if animation time is not normal. Other values do
            // nothing.
            case 0: //技能結束 UI Off   
                ShowSkillStop();
                RestDefense();
                break;
            case 1: //技能開始 UI On
                if (!DataSource.AnimationTimeNor)
                    RoleData.Team.TeamMainManager.SkillShowOff();

                AudioHeroOp.Go_SkillSfx();
                SkillManager.MakeEffect();
                break;

            default:
                break;
        }
    }

    void ShowSkillStop()
    {
        RoleData.Team.TeamMainManager.SkillShowOff();
        RoleData.Team.TeamMainManager.MakeHightLine(MyModel, false);
    }

    void RestDefense()
    {
        RoleData.CanHurt = true;
    }

    #endregion Ani  事件活動

    #region Team用函數們 主要是控制暫停 繼續等動畫相關之艱難工程 

    /// <summary>
    /// 關掉動畫元件
    /// </summary>
    public void TeamCloseAnimation()
    {
        // Disabling the component stops its updates entirely, unlike TeamStopAnimation, which only
        // sets the speed to zero.
        MySkeletonAnimation.enabled = false;
    }

    public void TeamOpenAnimation()
    {
        MySkeletonAnimation.enabled = true;
    }

    public void TeamStopAnimation()
    {
        // Zero speed also halts the polling coroutines, which skip their checks while the speed
        // magnitude is at or below 0.2.
        MySkeletonAnimation.timeScale = 0;
    }

    /// <summary>
    ///     從新恢復動畫速度
    /// </summary>
    public void TeamRecoverAnimation()
    {
        MySkeletonAnimation.timeScale = RoleData.AnimationSpeed_Use;
    }

    public void TeamAiSkillUse()
    {
        HeroAiManager.SkillCountGo();
    }

    public void TeamBloodBarDisactivate()
    {
        BloodBarDisactivate();
    }

    #endregion

    /// <summary>
    /// Animation choices passed to AnimationChange. Their values differ from MyState's, so the two
    /// enums cannot be swapped by number.
    /// </summary>
    private enum MyAnimation
    {
        Idle = 0,
        Attack = 1,
        Win = 2,
        Die = 3,
        Walk = 4,
        Hurt = 5,
        Skill = 6
    }

    /// <summary>
    /// States accepted by the State setter; any other value throws.
    /// </summary>
    public enum MyState
    {
        Idle = 0,
        Attack = 1,
        Win = 2,
        Skill = 3,
        Die = 4,
        Hurt = 5,
        Walk = 6,
        AdjustPos = 7
    }

    public enum HeroCharacter
    {
        Fighter = 0,
        Archer = 1,
        Wizard = 2
    }

    public enum BossType
    {
        Monster = 2
    }
}
