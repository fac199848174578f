/*
 * Declares plain data classes for hero records. UserInfo holds the list of the player's heroes.
 * PlayerHeroInfo and EnemyHeroInfo each carry identity, level, combat stats, seat, row and column
 * placement, skill identifiers and skill data lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModleInfo : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

    /// <summary>
    /// The nested types are classes, so instances are passed by reference, and every holder of one
    /// sees changes made through another.
    /// </summary>
    public class UserInfo
    {
        //我的英雄信息
        public List<PlayerHeroInfo> MyHeroInfos;
    }

    public class PlayerHeroInfo
    {

        /// <summary>
        /// A string, while the skill identifiers below are ints.
        /// </summary>
        public string Id;
        public string Name;
        public int Quality;
        public int Sex;
        //底数
        public int Exp;
        public int Level;
        //0 unkonwn 1攻击 2辅助 3防御  
        public int Character;
        //1剑士 2战士 3射手 4牧师
        public int Type;
		//id_blsActionID表 必杀技ID
        public int IdBiShaSkill;
		//战斗中成员方其余成员主动技能
		public int IdFuJiangSkill;
		//战斗中成员方S位置成员主动技能
		public int IdLeaderSkill;
        public int ATK;
        public int MaxLv;
        public int Critical;
        public int CriticalAdd;
        public int Dodge;
        public int DF;
        public int Hp_Max;
        public int Mode;
		//1 S 2 1 3 2 4手动列表id为5的成员在5号位置
		public int Seat;
        public int Row;
        public int Column;
        //国家
        public int Country;
       
		//cd
        public int CD;
		//1被动id_blsBDActionID 0 非被动 1被动
        public int IsBeiDongSkill;
        //0 自己，1 敌方
        public int SkillTargetType;
        //0必杀，1主动，2被动技能
        public int SkillType;
        //技能名字
        public string SkillName;
        //技能描述
        public string SkillDescribe;

        public string SubHeroName;

        /// <summary>
        /// Each of these five lists starts empty rather than null, so entries can be added without
        /// a null check.
        /// </summary>
        public List<int> LianXieData = new List<int>();
        /// <summary>
        /// 队长技
        /// </summary>
        public List<int> SkillDataLeader = new List<int>();

        /// <summary>
        /// 辅将被动englishname+1，100以下为叠加上限，100以上为各回合全体恢复率
        /// </summary>
        public List<int> SkillDataFuJiangOwner = new List<int>();
        /// <summary>
        /// 必杀技技能
        /// </summary>
        public List<int> SkillBiShaData = new List<int>();

        /// <summary>
        /// 辅将主动列表skillID + quality1或2,主动
        /// </summary>
        public List<int> SkillDataFuJiangOther = new List<int>();
    }

    /// <summary>
    /// Mirrors PlayerHeroInfo but uses SystemId and CardId instead of Id and adds OddsEscape and
    /// Wave. It has no SkillName or SkillDescribe.
    /// </summary>
    public class EnemyHeroInfo
    {
        public string SystemId;
        public string CardId;
        public string Name;
        public int Sex;
        //底数
        public int Exp;
        public int Level;
        public int Character;
        public int Type;
		//id_blsActionID表 必杀技ID
        public int IdBiShaSkill;
		//战斗中成员方其余成员主动技能
		public int IdFuJiangSkill;
		//战斗中成员方S位置成员主动技能
		public int IdLeaderSkill;
        public int ATK;
        public int Critical;
        public int MaxLv;
		public int Quality;
        public int CriticalAdd;
        public int Dodge;
        //躲避
        public int OddsEscape;
        public int DF;
        public int Hp_Max;
        public int Mode;
        //波次
        public int Wave;
		//1 S 2 1 3 2 4手动列表id为5的成员在5号位置
		public int Seat;
        public int Row;
        public int Column;
        //国家
        public int Country;
       
		//cd
        public int CD;
		//1被动id_blsBDActionID 0 非被动 1被动
        public int IsBeiDongSkill;
        //0 自己，1 敌方
        public int SkillTargetType;
        //0必杀，1主动，2被动技能
        public int SkillType;
        public string SubHeroName;
        /// <summary>
        /// Like the player record's lists, these start empty rather than null.
        /// </summary>
        public List<int> LianXieData = new List<int>();
        public List<int> SkillDataLeader = new List<int>();
        public List<int> SkillDataFuJiangOwner = new List<int>();
        public List<int> SkillBiShaData = new List<int>();
        public List<int> SkillDataFuJiangOther = new List<int>();
    }
}
