/*
 * Implements a lazily created popup that shows a ranked player's name, level, arena rank, head
 * card, team and fighting power. RankItem opens it with a JjcRole, and clicking the mask closes
 * it. InitStatic turns one team-slot template into five slots, and SetDetail fills them from the
 * role's team configs.
 */
using Debug = LogUtil;
using UnityEngine;
using System.Collections.Generic;
using System;
using PureMVC.Patterns;
public class RoleDetailView :BaseView
{
    private static RoleDetailView instance;
    public static RoleDetailView Instance
    {
        get
        {
            if (instance == null)
            {
                // Created on first access from the "RoleDetail" object in the centre panel.
                instance = new RoleDetailView(UITool.FindUIGameObject("RoleDetail", UITool.PanelType.Center));
            }
            return instance;
        }
    }

    List<UILabel> SurfaceLabels;
    GameObject maskGO;
    GameObject closeBtn;
    List<CardGridItem> roleTeam;
    CardGridItem roleIcon;
    JjcRole role;
    public RoleDetailView(GameObject go) 
        : base(go)
    {

    }
    protected override void InitStatic()
    {
        maskGO = mTrans.Find("Sprite_Mask").gameObject;
        MouseClickEvent.Get(maskGO).onClick = ClickCloseBtn;
        SurfaceLabels = new List<UILabel>();
        // Positions matter: 0 name, 1 level, 2 arena rank, 3 the text set in SetDetail.
        SurfaceLabels.Add(mTrans.Find("Name/Label_Name").gameObject.GetComponent<UILabel>());
        SurfaceLabels.Add(mTrans.Find("Name/Label_Level").gameObject.GetComponent<UILabel>());
        SurfaceLabels.Add(mTrans.Find("Label_Ranking").gameObject.GetComponent<UILabel>());
        SurfaceLabels.Add(mTrans.Find("Label_WinNum").gameObject.GetComponent<UILabel>());
        roleIcon = new CardGridItem(mTrans.Find("Icon").gameObject, null);
        roleTeam = new List<CardGridItem>();
        GameObject teamObj = mTrans.Find("Roles/Item").gameObject;
        Vector3 lpos =teamObj.transform.localPosition;
        CardGridItem item=new CardGridItem(teamObj);
        roleTeam.Add(item);
        // The template plus four clones give five slots, 95 units apart along x. Only the clones
        // are scaled to 0.7.
        for (int i = 1; i < 5; i++)
        {   
            GameObject teamClone = UnityEngine.Object.Instantiate(teamObj) as GameObject;
            UITool.AddChild(teamClone, teamObj.transform.parent.gameObject);
            teamClone.transform.localPosition = lpos + new Vector3(i * 95, 0, 0) ;
            teamClone.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            item = new CardGridItem(teamClone);
            roleTeam.Add(item);
        }
    }

    private void ClickCloseBtn(GameObject go)
    {
        Show(false);
    }

    public void Show(JjcRole role)
    {
        this.role = role;
        // A null role returns without showing the popup or changing its labels.
        if (role == null)
        {
            return;
        }
        SurfaceLabels[0].text = role.Nick;
        SurfaceLabels[1].text = "Lv:"+role.Level;
        SurfaceLabels[2].text = "竞技场排名:" + role.jjcRank;

        // Unlike the list rows, the icon uses the role's own TalentLevel.
        HeroConfig config = role.headCard.GetHeroConfigFromSimple(false,role.TalentLevel);
        roleIcon.ResetItemVO(config);
        SetDetail();
        Show(true);
    }

    void SetDetail() 
    {
        if (role.teamConfigs == null)
        {
            // Team configs are built on first use and kept on the role.
            role.InitTeamConfig();
        }
        for (int i = 0, leng = roleTeam.Count; i < leng; i++)
        {
            // Slots past the role's team size are cleared; with 3 configs, slots 3 and 4 get null.
            roleTeam[i].ResetItemVO(i < role.teamConfigs.Count ? role.teamConfigs[i] : null);
        }
        SurfaceLabels[3].text = "战斗力:" + role.Fighting.ToString();
    }
}
