/*
 * Renders one leaderboard row. The list path gets a JjcRole through UpdateItemVO, and Update draws
 * it, using the row index to choose medal art or a numeral. The player's own row is built with no
 * JjcRole and filled through SetRankingInfo, SetFight and SetRank instead. Clicking a row opens
 * the detail popup for its role.
 */
using System.Collections.Generic;
using Debug = LogUtil;
using PureMVC.Patterns;
using UnityEngine;

public class RankItem : BaseItem
{
    public JjcRole role;

    private UILabel fightLabel;
    private UILabel levelLabel;
    private UILabel rankLabel;
    private UILabel guildLabel;
    private UILabel nameLabel;
    private UISprite rankSprite;
    private UISprite bgSprite;
    CardGridItem cardGrid;
    private List<HeroConfig> teamConfigs;

    public RankItem(GameObject go, object itemVO) 
        : base(go, itemVO)
    {
    }

    protected override void InitStatic()
    {
        this.fightLabel = this.mTrans.Find("Fight/Label").GetComponent<UILabel>();
        this.levelLabel = this.mTrans.Find("Level/Label").GetComponent<UILabel>();
        this.rankLabel = this.mTrans.Find("Rank/Label").GetComponent<UILabel>();
        this.guildLabel = this.mTrans.Find("Guild/Label").GetComponent<UILabel>();
        this.nameLabel = this.mTrans.Find("Name/Label").GetComponent<UILabel>();
        // Rank/Sprite and SpriteBg are optional children, so these fields may stay null.
        Transform transform = this.mTrans.Find("Rank/Sprite");
        if (transform != null)
        {
            this.rankSprite = transform.GetComponent<UISprite>();
           
        }
        transform = this.mTrans.Find("SpriteBg");
        if (transform != null)
        {
            this.bgSprite = transform.GetComponent<UISprite>();
        }
        cardGrid = new CardGridItem(mTrans.Find("Icon").gameObject, null);
    }

    protected override void OnClickItem(GameObject source)
    {
        base.OnClickItem(source);
        // Passes the current role, which is null for the player's own row.
        RoleDetailView.Instance.Show(role);
    }


    protected override void UpdateItemVO(object itemVO)
    {
        // A non-JjcRole value leaves role null, and Update then only clears the card icon.
        this.role = (itemVO as JjcRole);
        base.UpdateItemVO(itemVO);
    }

    public override void Update()
    {
        if (role != null)
        {
            HeroConfig heroConfig =role.headCard.GetHeroConfigFromSimple(false,1);
            // If the head card yields no config, the row keeps whatever it showed before.
            if (heroConfig == null) { return; }

            cardGrid.ResetItemVO(heroConfig);
            this.fightLabel.text = role.Fighting.ToString();
            this.levelLabel.text = role.Level.ToString();
            // Empty guild names show the "无" placeholder.
            this.guildLabel.text = (string.IsNullOrEmpty(role.SociatyName) ? "无" : role.SociatyName);
            this.nameLabel.text = role.Nick.ToString();
            if (this.bgSprite != null)
            {
                // Alternating rows: even indices are opaque, odd ones 60% transparent.
                this.bgSprite.alpha = ((this.voIndex % 2 == 0) ? 1f : 0.6f);
            }
            // The top three use the sprites rank1 to rank3 instead of a numeral; first place is
            // drawn larger (145×134 against 124×93). From index 3 on, the label shows index+1, so
            // index 3 reads "4".
            if (voIndex < 3)
            {
                this.rankLabel.text = string.Empty;
                this.rankSprite.alpha = 1f;
                this.rankSprite.spriteName = "rank" + (this.voIndex + 1);
                this.rankSprite.width = ((this.voIndex == 0) ? 145 : 124);
                this.rankSprite.height = ((this.voIndex == 0) ? 134 : 93);
            }
            else
            {
                this.rankSprite.alpha = 0f;
                this.rankLabel.text = (this.voIndex + 1).ToString();
            }
        }
        else 
        {
            cardGrid.ResetItemVO(null);          
        }

    }

    public void SetRankingInfo(string name, string guild, int level, HeroConfig headCard)
    {
        this.levelLabel.text = level.ToString();
        this.guildLabel.text = guild;
        this.nameLabel.text = name;
        // A null head card keeps the previous icon, but the labels are still updated.
        if (headCard == null)
        {
            return;
        }
      
        cardGrid.ResetItemVO(headCard);
    }

    public void SetFight(double fight)
    {
        this.fightLabel.text = fight.ToString();
    }

    public void SetRank(int rank)
    {
        this.rankLabel.text = rank.ToString();
    }
}
