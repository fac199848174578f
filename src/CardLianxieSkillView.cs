/*
 * Shows up to three paired skills for a hero in three fixed CardSkillItem slots found under Panel.
 * setLianXieSkillConfig fills one slot per config in order and hides the rest. A null or empty
 * list hides all three, and configs past the third are not shown.
 */
using System.Collections.Generic;
using UnityEngine;

    public class CardLianxieSkillView : BaseView
    {
        public List<CardSkillItem> items = new List<CardSkillItem>();

        public CardLianxieSkillView(GameObject go)
            : base(go)
        {
        }
        protected override void InitStatic()
        {
            items.Add(new CardSkillItem(mTrans.Find("Panel/Lainxue1").gameObject));
            items.Add(new CardSkillItem(mTrans.Find("Panel/Lainxue2").gameObject));
            items.Add(new CardSkillItem(mTrans.Find("Panel/Lainxue3").gameObject));

        }


        protected override void AddEvent()
        {
        }

        public void setLianXieSkillConfig(List<LianXieSkillConfig> parame,HeroConfig heroConfig)
        {
            if ((parame == null) || (parame.Count == 0))
            {
                foreach (CardSkillItem item in items)
                {
                    item.Show(false);
                }
                return;
            }
            int skillCount = parame.Count;
            for (int i = 0; i < 3; i++)
            {
                if (i < skillCount)
                {
                    items[i].Show(true);
                    items[i].setLianXieSkillItemConfig(parame[i],heroConfig);
                }
                else
                {
                    items[i].Show(false);
                }
            }
  
            
        }
    }
