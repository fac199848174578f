/*
 * Applies team-combination bonuses to a hero's RoleData. Setup fills the roster of names that may
 * receive a bonus. GetRelationUp reads the owner's RoleData.Name, checks it against that roster
 * and routes it through a switch to a per-hero method. Each per-hero method with a body asks
 * SelectTool.ExistHeros about a fixed set of partner names. It then passes the returned number to
 * IntensifySkill or IntensifyProperty, which multiply it by an entry of RoleData.LianXieData and
 * add the result to a skill value or a stat. Setup must run before GetRelationUp, because
 * relationList stays null until then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class RelationManager : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before any bonus is applied, since the per-hero methods call it without a
    /// null check.
    /// </summary>
    public SelectTool SelectTool;

    /// <summary>
    /// Acts as the gate in GetRelationUp: a name missing from this list returns early even when the
    /// switch has a case for it.
    /// </summary>
    List<string> relationList;

    public void Setup()
    {
        // A new list is built on every Setup call, so calling Setup again replaces the roster
        // rather than extending it.
        relationList = new List<string>()
        {
            "刘备", "诸葛亮", "关羽", "赵云", "张飞", "马超", "黄忠", "黄月英", "庞统",
            "刘禅", "张苞", "关兴", "周仓", "关平", "孙坚", "孙权", "孙策", "孙尚香",
            "周瑜", "小乔", "大乔", "陆逊", "吕蒙", "鲁肃", "步练师", "诸葛瑾", "曹操",
            "曹丕", "郭嘉", "司马懿", "张辽", "于禁", "徐晃", "张颌", "乐进", "甄姬",
            "荀彧", "贾诩", "荀攸", "许褚", "典韦", "夏侯惇", "夏侯渊", "吕布",
            "董卓", "貂蝉", "陈宫", "项羽", "韩信", "刘邦", "虞姬", "袁绍", "颜良",
            "文丑", "张角", "张宝", "张梁", "孟获", "祝融夫人"
        };
    }

    /// <summary>
    /// Changes the owner's RoleData in place and returns the same GameObject. Nothing records that
    /// a bonus was applied, so calling this twice for one hero adds the bonus twice, and percentage
    /// bonuses compound. Example: ATK 200, a partner result of 2 and LianXieData[0] = 5 give 220 on
    /// the first call and 242 on the second.
    /// </summary>
    public GameObject GetRelationUp(GameObject owner)
    {

        // An owner without a RoleData component makes GetComponent return null, and reading Name
        // then throws a NullReferenceException.
        var name = owner.GetComponent<RoleData>().Name;

        // Names match by exact string equality; an unlisted hero comes back with its stats
        // untouched.
        if (!relationList.Contains(name))
        { return owner; }

        // Each case forwards the owner to the method for that name; only names that passed the
        // roster check reach this switch.
        switch (name)
        {
            case "刘备":
                LiuBei(owner);
                break;
            case "诸葛亮":
                ZhuGeLiang(owner);
                break;
            case "关羽":
                GuanYu(owner);
                break;
            case "赵云":
                ZhaoYun(owner);
                break;
            case "张飞":
                ZhangFei(owner);
                break;
            case "马超":
                MaChao(owner);
                break;
            case "黄忠":
                HuangZhong(owner);
                break;
            case "黄月英":
                HuangYueYing(owner);
                break;
            case "庞统":
                PangTong(owner);
                break;
            case "姜维":
                JiangWei(owner);
                break;
            case "刘禅":
                LiuShan(owner);
                break;
            case "张苞":
                ZhangBao(owner);
                break;
            case "关兴":
                GuanXing(owner);
                break;

            case "关平":
                GuanPing(owner);
                break;

            case "周仓":
                ZhouCang(owner);
                break;
            case "孙坚":
                SunJian(owner);
                break;
            case "孙权":
                SunQuan(owner);
                break;
            case "孙策":
                SunCe(owner);
                break;
            case "孙尚香":
                SunShangXiang(owner);
                break;
            case "周瑜":
                ZhouYu(owner);
                break;
            case "小乔":
                XiaoQiao(owner);
                break;
            case "大乔":
                DaQiao(owner);
                break;
            case "陆逊":
                LuXun(owner);
                break;
            case "吕蒙":
                LvMeng(owner);
                break;
            case "鲁肃":
                LuSu(owner);
                break;
            case "步练师":
                BuLianShi(owner);
                break;
            case "诸葛瑾":
                ZhuGeJin(owner);
                break;
            case "曹操":
                CaoCao(owner);
                break;
            case "曹丕":
                CaoPi(owner);
                break;
            case "郭嘉":
                GuoJia(owner);
                break;
            case "司马懿":
                SiMaYi(owner);
                break;
            case "张辽":
                ZhangLiao(owner);
                break;
            case "于禁":
                YuJin(owner);
                break;
            case "徐晃":
                XuHuang(owner);
                break;
            case "张颌":
                ZhangHe(owner);
                break;
            case "乐进":
                LeJin(owner);
                break;
            case "甄姬":
                ZhenJi(owner);
                break;
            case "荀彧":
                XunYu(owner);
                break;
            case "贾诩":
                JiaXu(owner);
                break;
            case "荀攸":
                XunYou(owner);
                break;
            case "夏侯惇":
                XiaHouDun(owner);
                break;
            case "夏侯渊":
                XiaHouYuan(owner);
                break;
            case "许褚":
                XuChu(owner);
                break;
            case "典韦":
                DianWei(owner);
                break;
            case "吕布":
                LvBu(owner);
                break;
            case "貂蝉":
                DiaoChan(owner);
                break;
            case "项羽":
                XiangYu(owner);
                break;
            case "韩信":
                HanXin(owner);
                break;
            case "刘邦":
                LiuBang(owner);
                break;
            case "虞姬":
                YuJi(owner);
                break;
            case "袁绍":
                YuanShao(owner);
                break;
            case "颜良":
                YanLiang(owner);
                break;
            case "文丑":
                WenChou(owner);
                break;
            case "张角":
                ZhangJiao(owner);
                break;
            case "张宝":
                ZhangBao1(owner);
                break;
            case "张梁":
                ZhangLiang(owner);
                break;
            case "孟获":
                MengHuo(owner);
                break;
            case "祝融夫人":
                ZhuRongFuRen(owner);
                break;
            case "董卓":
                DongZhuo(owner);
                break;
            case "陈宫":
                ChenGong(owner);
                break;
            default:
                print("关系设置出错");
                break;
        }

        return owner;
    }

    /// <summary>
    /// Returns the owner's team list through RoleData.Team, so Team must be set or this throws.
    /// </summary>
    IEnumerable<HeroManager> GetMyTeam(GameObject owner)
    {
        var heros = owner.GetComponent<RoleData>().Team.MyHeros;
        return heros;
    }


    /// <summary>
    /// Adds a flat amount to one entry of SkillDataBiSha: num times LianXieData[lianxieindex].
    /// Example: slot value 100, num 2 and LianXieData[0] = 10 give 120; num 0 leaves the value
    /// unchanged. An index past either list's end throws ArgumentOutOfRangeException.
    /// </summary>
    void IntensifySkill(GameObject owner, int num, int skillindex, int lianxieindex)
    {
        // List<int> is a reference type, so writing through skills changes the list held by
        // RoleData itself.
        var skills = owner.GetComponent<RoleData>().SkillDataBiSha;
        var values = owner.GetComponent<RoleData>().LianXieData;

        skills[skillindex] = skills[skillindex] + num * values[lianxieindex];
    }

    /// <summary>
    /// The pro string selects the stat. ATK and HpMax grow by a percentage of their current value;
    /// the other stats get a flat num times LianXieData[LianXieindex]. A string matching no case
    /// leaves the hero unchanged.
    /// </summary>
    void IntensifyProperty(GameObject owner, int num, string pro, int LianXieindex)
    {
        var roldata = owner.GetComponent<RoleData>();

        switch (pro)
        {

            case "攻击力":
                {
                    // The 100.0f divisor makes this floating-point division, so fractions are
                    // kept: ATK 150, num 1 and data 3 give 154.5.
                    roldata.ATK = roldata.ATK + (roldata.ATK * num * roldata.LianXieData[LianXieindex]/100.0f);
                    break;
                }
            case "生命上限":
                {
                    // These are all int values, so the division truncates: HpMax 999, num 1 and
                    // data 3 give 2997 / 100 = 29, making the new value 1028. Going through the
                    // HpMax setter also raises current HP by the same 29.
                    roldata.HpMax = roldata.HpMax + (roldata.HpMax * num * roldata.LianXieData[LianXieindex]/100);
                    break;

                }
            case "闪避率":
                {


                    // Flat integer addition: Dodge 10 with num 2 and data 5 becomes 20.
                    roldata.Dodge = roldata.Dodge + num * roldata.LianXieData[LianXieindex];
                    break;

                }
            case "暴击率":
                {


                    // Same flat addition as Dodge, applied to the critical rate.
                    roldata.Critical = roldata.Critical + num * roldata.LianXieData[LianXieindex];
                    break;

                }
            case "暴击伤害":
                {

                    // CriticalAdd is a double, but the increment is still computed as an int
                    // product before the addition.
                    roldata.CriticalAdd = roldata.CriticalAdd + num * roldata.LianXieData[LianXieindex];
                    break;

                }
            case "攻击速度":
                {


                    break;

                }
            case "吸血效果":
                {


                    // The lifesteal field is a float; the int product is widened on addition.
                    roldata._aXiXue = roldata._aXiXue + num * roldata.LianXieData[LianXieindex];
                    break;

                }
            case "延长火效果":
                {

                    // Extends the fire duration field by a flat count, e.g. 3 + 2 * 1 = 5.
                    roldata.FireAddTime = roldata.FireAddTime + num * roldata.LianXieData[LianXieindex];
                    break;

                }
            case "延长冰效果":
                {


                    // Same flat extension as the fire case, applied to the ice duration.
                    roldata.IceAddTime = roldata.IceAddTime + num * roldata.LianXieData[LianXieindex];
                    break;

                }
        }

    }

    /// <summary>
    /// Boosts the first must-kill skill slot (index 0) by the partner result times LianXieData[0].
    /// </summary>
    void LiuBei(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "关羽", "张飞", "孙尚香", null, null);
        IntensifySkill(owner, num, 0, 0);
    }

    void ZhuGeLiang(GameObject owner)
    {
    }

    /// <summary>
    /// This method and the next four form a group of five. Each asks about the other four names of
    /// the group and raises ATK by a percentage.
    /// </summary>
    void GuanYu(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "张飞", "黄忠", "马超", "赵云", null);
        IntensifyProperty(owner, num, "攻击力", 0);
    }

    void ZhaoYun(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "张飞", "黄忠", "马超", "关羽", null);
        IntensifyProperty(owner, num, "攻击力", 0);
    }

    void ZhangFei(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "赵云", "黄忠", "马超", "关羽", null);
        IntensifyProperty(owner, num, "攻击力", 0);
    }

    void MaChao(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "赵云", "黄忠", "张飞", "关羽", null);
        IntensifyProperty(owner, num, "攻击力", 0);
    }

    void HuangZhong(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "赵云", "张飞", "马超", "关羽", null);
        IntensifyProperty(owner, num, "攻击力", 0);
    }

    void HuangYueYing(GameObject owner)
    {

    }

    void JiangWei(GameObject owner)
    {
    }

    void PangTong(GameObject owner)
    {
    }

    void LiuShan(GameObject owner)
    {
    }

    void ZhangBao(GameObject owner)
    {
    }

    /// <summary>
    /// The next three methods each ask about the shared first partner plus the other two names of
    /// their trio, and raise ATK by a percentage.
    /// </summary>
    void GuanXing(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "关羽", "关平", "周仓", null, null);
        IntensifyProperty(owner, num, "攻击力", 0);
    }

    void ZhouCang(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "关羽", "关平", "关兴", null, null);
        IntensifyProperty(owner, num, "攻击力", 0);
    }

    void GuanPing(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "关羽", "周仓", "关兴", null, null);
        IntensifyProperty(owner, num, "攻击力", 0);
    }

    /// <summary>
    /// Skill slot 0 is boosted here and in SunQuan, while SunCe applies the same partner check to
    /// ATK instead.
    /// </summary>
    void SunJian(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "孙策", "孙权", "孙尚香", null, null);
        IntensifySkill(owner, num, 0, 0);
    }

    void SunQuan(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "孙策", "孙坚", "孙尚香", null, null);
        IntensifySkill(owner, num, 0, 0);

    }

    void SunCe(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "孙坚", "孙权", "孙尚香", null, null);
        IntensifyProperty(owner, num, "攻击力", 0);
    }

    void SunShangXiang(GameObject owner)
    {
    }

    void ZhouYu(GameObject owner)
    {
    }

    void XiaoQiao(GameObject owner)
    {
    }

    /// <summary>
    /// Targets skill slot 1, the second entry of SkillDataBiSha, so that list needs at least two
    /// entries.
    /// </summary>
    void DaQiao(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "孙策", "小乔", null, null, null);
        IntensifySkill(owner, num, 1, 0);
    }

    /// <summary>
    /// This method and the next two share the fire-duration bonus; each lists the common first
    /// partner plus the other two names.
    /// </summary>
    void LuXun(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "周瑜", "鲁肃", "吕蒙", null, null);
        IntensifyProperty(owner, num, "延长火效果", 0);
    }

    void LvMeng(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "周瑜", "鲁肃", "陆逊", null, null);
        IntensifyProperty(owner, num, "延长火效果", 0);
    }

    void LuSu(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "周瑜", "陆逊", "吕蒙", null, null);
        IntensifyProperty(owner, num, "延长火效果", 0);
    }

    void BuLianShi(GameObject owner)
    {

    }

    void ZhuGeJin(GameObject owner)
    {

    }

    void CaoCao(GameObject owner)
    {

    }

    void CaoPi(GameObject owner)
    {

    }

    /// <summary>
    /// Raises the ice duration, like JiaXu, from a four-name partner check.
    /// </summary>
    void GuoJia(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "司马懿", "荀彧", "贾诩", "荀攸", null);
        IntensifyProperty(owner, num, "延长冰效果", 0);
    }

    void SiMaYi(GameObject owner)
    {
    }

    /// <summary>
    /// This method and the next four raise ATK by a percentage from four-name checks.
    /// </summary>
    void ZhangLiao(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "于禁", "徐晃", "张郃", "乐进", null);
        IntensifyProperty(owner, num, "攻击力", 0);
    }

    void YuJin(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "张辽", "徐晃", "张郃", "乐进", null);
        IntensifyProperty(owner, num, "攻击力", 0);
    }

    void XuHuang(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "张辽", "于禁", "张郃", "乐进", null);
        IntensifyProperty(owner, num, "攻击力", 0);
    }

    void ZhangHe(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "张辽", "于禁", "徐晃", "乐进", null);
        IntensifyProperty(owner, num, "攻击力", 0);
    }

    void LeJin(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "张辽", "于禁", "徐晃", "张郃", null);
        IntensifyProperty(owner, num, "攻击力", 0);
    }

    void ZhenJi(GameObject owner)
    {

    }

    /// <summary>
    /// One partner result feeds both skill slots. Example: num 1 and LianXieData[0] = 10 add 10 to
    /// slot 0 and 10 to slot 1.
    /// </summary>
    void XunYu(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "司马懿", "郭嘉", "贾诩", "荀攸", null);
        IntensifySkill(owner, num, 0, 0);
        IntensifySkill(owner, num, 1, 0);
    }

    void JiaXu(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "司马懿", "荀彧", "郭嘉", "荀攸", null);
        IntensifyProperty(owner, num, "延长冰效果", 0);
    }

    /// <summary>
    /// Boosts only skill slot 1.
    /// </summary>
    void XunYou(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "司马懿", "荀彧", "郭嘉", "贾诩", null);
        IntensifySkill(owner, num, 1, 0);
    }

    void XiaHouYuan(GameObject owner)
    {
    }

    void XiaHouDun(GameObject owner)
    {
    }

    void XuChu(GameObject owner)
    {
    }

    void DianWei(GameObject owner)
    {
    }

    void LvBu(GameObject owner)
    {
    }

    void DiaoChan(GameObject owner)
    {
    }

    void XiangYu(GameObject owner)
    {
    }

    /// <summary>
    /// Boosts skill slot 1, while LiuBang raises ATK and YuJi boosts both slots, all from the same
    /// three-name group.
    /// </summary>
    void HanXin(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "项羽", "刘邦", "虞姬", null, null);
        IntensifySkill(owner, num, 1, 0);
    }

    void LiuBang(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "项羽", "韩信", "虞姬", null, null);
        IntensifyProperty(owner, num, "攻击力", 0);
    }

    void YuJi(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "项羽", "韩信", "刘邦", null, null);
        IntensifySkill(owner, num, 0, 0);
        IntensifySkill(owner, num, 1, 0);
    }

    /// <summary>
    /// This method and the next two each check the other two names of their trio and boost skill
    /// slot 0.
    /// </summary>
    void YuanShao(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "颜良", "文丑", null, null, null);
        IntensifySkill(owner, num, 0, 0);
    }

    void YanLiang(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "文丑", "袁绍", null, null, null);
        IntensifySkill(owner, num, 0, 0);
    }

    void WenChou(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "颜良", "袁绍", null, null, null);
        IntensifySkill(owner, num, 0, 0);
    }

    /// <summary>
    /// This method and the next two each check the other two names of their trio and boost skill
    /// slot 1.
    /// </summary>
    void ZhangJiao(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "张宝", "张梁", null, null, null);
        IntensifySkill(owner, num, 1, 0);
    }

    void ZhangBao1(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "张梁", "张角", null, null, null);
        IntensifySkill(owner, num, 1, 0);
    }

    void ZhangLiang(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "张宝", "张角", null, null, null);
        IntensifySkill(owner, num, 1, 0);
    }

    private void MengHuo(GameObject owner)
    {

    }

    private void ZhuRongFuRen(GameObject owner)
    {

    }

    void ChenGong(GameObject owner)
    {

    }

    /// <summary>
    /// Raises ATK by a percentage from a two-name check.
    /// </summary>
    void DongZhuo(GameObject owner)
    {
        var num = SelectTool.ExistHeros(owner, "貂蝉", "吕布", null, null, null);
        IntensifyProperty(owner, num, "攻击力", 0);
    }
}
