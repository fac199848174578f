/*
 * Shows up to five rewards in a horizontal grid of slots built by cloning one template child.
 * SetVO parses or receives a RewardForShow and shows the view only for a non-null reward.
 * SetReward walks the reward kinds in a fixed order and fills slots one after another through a
 * running index. It returns once all five are used; otherwise it hides the leftover slots and asks
 * the UIGrid to lay out again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RewardSlotView : BaseView{
    /// <summary>
    /// Caps the visible rewards; anything past the fifth filled slot is not shown.
    /// </summary>
    protected const int gridNum = 5;
	
	protected UISprite titleNum;
    protected UILabel coinLabel;
	protected UILabel expLabel;
	protected RewardGrid[] gridList;
	
	protected RewardForShow vo;
	
	private UIGrid uiGrid;
	
	public RewardSlotView(GameObject go):base(go)
	{
	}
	
	/// <summary>
	/// The first pass uses the existing Grid child as the template. Later passes instantiate copies
	/// of it under the same parent. Slots are renamed Grid0 to Grid4; because the template is
	/// cached, the renamed child is never searched for again.
	/// </summary>
	protected override void InitStatic()
	{
		uiGrid = mTrans.GetComponent<UIGrid>();
		
		RewardGrid temp = null;

        GameObject gridGO = null;
        Vector3 localP = Vector3.zero;
		
		gridList = new RewardGrid[gridNum];
				
		for(int i=0;i<gridNum;i++)
		{
            if(gridGO == null)
            {
                gridGO = mTrans.Find("Grid").gameObject;
    			temp = new RewardGrid(gridGO);
            }else
            {
                GameObject newGrid = (UnityEngine.Object.Instantiate(gridGO) as GameObject);
                UITool.AddChild(newGrid , gridGO.transform.parent.gameObject);
                temp = new RewardGrid(newGrid);
            }

            temp.cachedGO.name = "Grid" + i;

            gridList[i] = temp;
		}
		
		// The new children only line up once the UIGrid repositions.
		uiGrid.repositionNow = true;
		
		// Stays hidden until SetVO receives a non-null reward.
		Show(false);
	}
	
	/// <summary>
	/// The parsed reward is kept in vo. A null parse result leaves the view as it was.
	/// </summary>
	public void SetVO(string rewardStr){
		vo = UIDataManager.Instance.GetRewardFromString(rewardStr);
		SetVO(vo);
	}
	
	public void SetVO(RewardForShow vo){
		if(vo != null){
			Show(true);
			SetReward(vo);
		}
	}
	
	/// <summary>
	/// count is the index of the next free slot. Each kind reads gridList[count] before testing its
	/// amount; that read stays in range because every increment that reaches gridNum returns at
	/// once. For example, Diamond 10, Coin 0 and Exp 50 fill slot 0 with diamonds and slot 1 with
	/// experience, and slots 2 to 4 are hidden.
	/// </summary>
	private void SetReward(RewardForShow reward)
	{
		int count 		= 0;
		// Reward begin
		bool hasItem 	= reward.Diamond > 0;
		RewardGrid grid = gridList[count];
		if(hasItem){
            // Removes any tooltip left on this reused slot by an earlier reward, before new
            // content is set.
            TipsManger.Instance.RemoveTips(grid.cachedGO);
			UITool.SetItemIcon(grid.iconSprite ,"new_yuanbao");
			grid.SetInfo(reward.Diamond, string.Empty);
			count ++;
			if(count >= gridNum){
				return;
			}
		}
		
		hasItem = reward.Coin > 0;
		grid = gridList[count];
		if(hasItem){
            TipsManger.Instance.RemoveTips(grid.cachedGO);
			UITool.SetItemIcon(grid.iconSprite ,"new_coin");
			grid.SetInfo(reward.Coin, string.Empty);
			count ++;
			if(count >= gridNum){
				return;
			}
		}

		hasItem = reward.WinCount > 0;
		grid = gridList[count];
		if(hasItem){
            TipsManger.Instance.RemoveTips(grid.cachedGO);
			UITool.SetItemIcon(grid.iconSprite ,"shengdian");
			grid.SetInfo(reward.WinCount, string.Empty);
			count ++;
			if(count >= gridNum){
				return;
			}
		}

        hasItem = reward.LiLian > 0;
        grid = gridList[count];
        if (hasItem)
        {
            TipsManger.Instance.RemoveTips(grid.cachedGO);
            UITool.SetItemIcon(grid.iconSprite, "lilianbi");
            grid.SetInfo(reward.LiLian, string.Empty);
            TipsManger.Instance.RegisterTips(grid.cachedGO, "用于在历练商店兑换道具，通过历练密境战斗获得", new Vector3(1f, 370f, 0f), TipsManger.Layer.NORMAL);
            count++;
            if (count >= gridNum)
            {
                return;
            }
        }
		
        hasItem = reward.Point > 0;
        grid = gridList[count];
        if (hasItem)
        {
            TipsManger.Instance.RemoveTips(grid.cachedGO);
            UITool.SetItemIcon(grid.iconSprite, "frdpoint");
            grid.SetInfo(reward.Point, string.Empty);
            TipsManger.Instance.RegisterTips(grid.cachedGO, "邀请好友或者陌生人帮助战斗获得，可用于招募武将", new Vector3(1f, 370f, 0f), TipsManger.Layer.NORMAL);
            count++;
            if (count >= gridNum)
            {
                return;
            }
        }

		hasItem = reward.Exp > 0;
		grid = gridList[count];
		if(hasItem){
            TipsManger.Instance.RemoveTips(grid.cachedGO);
			UITool.SetItemIcon(grid.iconSprite ,"task_Exp");
			grid.SetInfo(reward.Exp, string.Empty);
			count ++;
			if(count >= gridNum){
				return;
			}
		}

        // Uses != 0 rather than > 0, so a negative SP is shown as well.
        hasItem = reward.SP != 0;
        grid = gridList[count];
        if (hasItem)
        {
            TipsManger.Instance.RemoveTips(grid.cachedGO);
            UITool.SetItemIcon(grid.iconSprite, "tianfudian");
            grid.SetInfo(reward.SP, string.Empty);
            TipsManger.Instance.RegisterTips(grid.cachedGO, "可用于学习天赋技能及兑换天赋书，通关爬塔和主角升级后可获得", new Vector3(1f, 370f, 0f), TipsManger.Layer.NORMAL);
            count++;
            if (count >= gridNum)
            {
                return;
            }
        }
		
		hasItem = reward.Fatigue > 0;
		grid = gridList[count];
		if(hasItem)
        {
            TipsManger.Instance.RemoveTips(grid.cachedGO);
			UITool.SetItemIcon(grid.iconSprite ,"tili");
			grid.SetInfo(reward.Fatigue, string.Empty);
			grid.Show(hasItem);
			count ++;
			if(count >= gridNum){
				return;
			}
		}
		
		hasItem = reward.ZhuLingStoneList != null && reward.ZhuLingStoneList.Count > 0;
		if(hasItem){
			// Keys and Values of one Dictionary enumerate in matching order, so index i pairs a
			// name with its count.
			List<string> zhulingList = reward.ZhuLingStoneList.Keys.ToList();
			List<int> zhulingCounts = reward.ZhuLingStoneList.Values.ToList();
			for(int i=0, imax=zhulingList.Count; i<imax; i++){
				grid = gridList[count];
				string name = zhulingList[i];
				int zhulinCount = zhulingCounts[i];
				ZhuLingStoneConfig vo = UIDataManager.Instance.GetZhuLingConfig(name);
				grid.SetInfo(vo , zhulinCount , true);
                count++;
				if(count >= gridNum){
					return;
				}
			}
		}
		
		hasItem = reward.CardDic != null && reward.CardDic.Count > 0;
		if(hasItem){
			List<string> cardList = reward.CardDic.Keys.ToList();
			List<int> cardCounts = reward.CardDic.Values.ToList();
			
			for(int i=0, imax=cardList.Count; i<imax; i++){
				grid = gridList[count];
				// Keys have the form name,step, split on an ASCII or full-width comma; for
				// example, a key like X,3 yields name X and step 3. A key without a numeric second
				// part throws.
				string[] cardc = (cardList[i] as string).Split(new string[]{",", "，"}, StringSplitOptions.RemoveEmptyEntries);
				string name = cardc[0];
				int step = Convert.ToInt32(cardc[1]);
				HeroConfig vo = UIDataManager.Instance.GetHeroBaseConfigByName(name, step);
				int cardCount = cardCounts[i];
				grid.SetInfo(vo , cardCount , true);
                count++;
				if(count >= gridNum){
					return;
				}
			}
		}
		
		hasItem = reward.FragDic != null && reward.FragDic.Count > 0;
		if(hasItem){
			List<string> cardList = reward.FragDic.Keys.ToList();
			List<int> cardCounts = reward.FragDic.Values.ToList();
			
			for(int i=0, imax=cardList.Count; i<imax; i++){
				grid = gridList[count];
				
				string name = cardList[i];
				
				int cardCount = cardCounts[i];
				FragmentConfig vo = UIDataManager.Instance.GetFragmentConfigByName(name);
				grid.SetInfo(vo , cardCount , true);
                count++;
				if(count >= gridNum){
					return;
				}
			}
		}
		
		hasItem = reward.EquipDic != null && reward.EquipDic.Count > 0;
		if(hasItem){
			List<string> equipList = reward.EquipDic.Keys.ToList();
			List<int> equipCounts = reward.EquipDic.Values.ToList();
			
			for(int i=0, imax=equipList.Count; i<imax; i++){
				grid = gridList[count];
				string name = equipList[i];
				int equipCount = equipCounts[i];
				// The name must exist in equipmentNameDic, because the indexer throws for a
				// missing key.
				EquipmentConfig vo = DataReader.equipmentNameDic[name];
				// The second argument is false for whole equipment here and true for equipment
				// fragments below.
				grid.SetInfo(vo , false , equipCount , true);
                count++;
				if(count >= gridNum){
					return;
				}
			}
		}
		
		hasItem = reward.EquipFragDic != null && reward.EquipFragDic.Count > 0;
		if(hasItem){
			List<string> equipList = reward.EquipFragDic.Keys.ToList();
			List<int> equipCounts = reward.EquipFragDic.Values.ToList();
			
			for(int i=0, imax=equipList.Count; i<imax; i++){
				grid = gridList[count];
				string name = equipList[i];
				int equipCount = equipCounts[i];
				EquipmentConfig vo = DataReader.equipmentNameDic[name];
				grid.SetInfo(vo , true , equipCount , true);
                count++;
				if(count >= gridNum){
					return;
				}
			}
		}
		
		// Reached only when fewer than five slots were filled; hides every slot from count to the
		// end.
		for(int i=count;i<gridNum;i++){
			grid = gridList[i];
			grid.Show(false);
		}
		
		if(uiGrid != null){
			uiGrid.repositionNow = true;	
		}
	}
}
