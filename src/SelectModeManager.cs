/*
 * Pop-up that shows the two attack-mode descriptions for the selected card's class and marks the
 * hero's current mode. Open reads Character and Mode from UiEmbattle.CurrentCard, so a card must
 * be selected first. Choosing either mode only closes the pop-up.
 */
using UnityEngine;

public class SelectModeManager : MonoBehaviour
{
	public UiEmbattle UiEmbattle;
	
	//设定值模式A
	public UILabel ModeLabelA;
	
	//设定值模式B
	public UILabel ModeLabelB;
	
	//挂在选中对象下面的对应对象
	public GameObject CurrentA;
	public GameObject CurrentB;

	//模式A说明文
	public string DesArcherA = "攻击速度提高20%";
	public string DesArcherB = "对敌方血量最低的敌人造成80%伤害";

	public string DesWizardA = "暴击率提高30%";
	public string DesWizardB = "每次攻击对敌方全体造成30的伤害";

	public string DesFighterA = "攻击力提高20%";
	public string DesFighterB = "降低50%所承受的伤害";

	public void SelectModeA()
	{
		Close();
	}

	public void SelectModeB()
	{
		Close();
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	public void Open()
	{
		gameObject.SetActive(true);

		BattleConfig config = UiEmbattle.CurrentCard.GetComponent<CardItem>().MyHerosMs;
		int character = config.hero.Character;
		int mode = config.hero.Mode;

		// Character 0, 1 and 2 pick the fighter, archer and wizard texts; any other value leaves
		// the labels unchanged.
		switch (character)
		{
			case 0:
				ModeLabelA.text = DesFighterA;
				ModeLabelB.text = DesFighterB;
				break;
			case 1:
				ModeLabelA.text = DesArcherA;
				ModeLabelB.text = DesArcherB;
				break;
			case 2:
				ModeLabelA.text = DesWizardA;
				ModeLabelB.text = DesWizardB;
				break;
			default:
				break;
		}

		// A mode other than 0 or 1 leaves both markers as they were.
		switch (mode)
		{
			case 0:
				CurrentA.SetActive(true);
				CurrentB.SetActive(false);
				break;
			case 1:
				CurrentA.SetActive(false);
				CurrentB.SetActive(true);
				break;
		}
	}
}
