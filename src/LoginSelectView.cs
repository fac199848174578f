/*
 * Starting-hero selection screen. showByIndex takes the first config in the list, shows its name
 * and description, loads one card texture per quality step and tweens the heroes apart; the close
 * button's collider turns on when the last tween ends. Close reverses these tweens and returns to
 * the character picker. Enter sends the choice to the server once per showing, and SelectHero
 * stores the returned role and starts the game.
 */
using UnityEngine;
using System.Collections.Generic;


	
public class LoginSelectView : BaseView
{
    private UILabel heroDetial;
    private UILabel heroName;
    public StringDelegate onClickBtn;
    private List<GameObject> daoyings;
    private  List<GameObject> Items;
    private GameObject enter;
    private GameObject detials;
    private GameObject title;
    private GameObject close;
    private List<UISprite> bgList;
    private string SelectName;
    private List<UITexture>   heros;
	/// <summary>
	/// Guards Enter against repeated clicks. It is set on the first click and cleared each time the
	/// view is shown.
	/// </summary>
	private bool HasSelect;

    public LoginSelectView(GameObject go)
        : base(go)
    {
       
    }
    protected override void InitStatic()
    {
        bgList = new List<UISprite>();
        for (int j = 0; j < 3; j++)
        {
            bgList.Add(mTrans.Find("Hero/Hero" + j + "/BG" + j).GetComponent<UISprite>());

        }
        close = mTrans.Find("CloseBtn").gameObject;
        close.SetActive(false);
        title = mTrans.Find("Title").gameObject;
        heroDetial = mTrans.Find("Detial/Label2").GetComponent<UILabel>();
        heroName = mTrans.Find("Detial/Label1").GetComponent<UILabel>();
        detials = mTrans.Find("Detial").gameObject;
        enter = mTrans.Find("Detial/Enter").gameObject;
        Items = new List<GameObject>();
        daoyings = new List<GameObject>();
        for (int i = 0; i < 4; i++)
        {

           
            daoyings.Add(mTrans.Find("DaoYing/daoying" + i).gameObject);
            Items.Add(mTrans.Find("Item/Item" + i).gameObject);
            MouseClickEvent.Get(Items[i]).onClick = OnItemClick;
        }
         heros = new List<UITexture>();
        for (int k = 0; k < 3; k++)
        {
            heros.Add(mTrans.Find("Hero/Hero" + k).gameObject.GetComponent<UITexture>());
        }


    }
    protected override void AddEvent()
    {
        MouseClickEvent.Get(enter).onClick = OnBtnClick;
        MouseClickEvent.Get(close).onClick = OnCloseClick;
    }
    private void OnBtnClick(GameObject source)
    {
         TalkingDataFunc.SetAccountLevel(1);
        // SetAccountLevel runs before this guard, so it is called on every click, while the server
        // request below runs only once per showing.
        if (HasSelect) return;
		HasSelect = true;
        UITool.ShowLoading(true,true,string.Empty);
		StatisticsManager.Instance.role_type = SelectName;
        Cmds1.SelectInitCard(0, SelectHero, null);
        PlayerPrefs.SetString("sourcHero", SelectName);
        StatisticsManager.Instance.FinishCreate();
		StatisticsManager.Instance.FinishCreateRoleType();

    }
    private void OnCloseClick(GameObject ob)
    {

        for (int i = 0; i < 4; i++)
        {
            Items[i].SetActive(true);
            // Each item fades from alpha 0 to 1 over 0.2 s after a 1.3 s delay, through
            // resetvalue; its shadow returns to Z 0 a little later.
            LeanTween.value(Items[i], resetvalue, 0, 1, .2f).setDelay(1.3f);
            LeanTween.moveLocalZ(daoyings[i], 0, .1f).setDelay(1.4f);
         
        }
        LeanTween.moveLocal(Items[0], new Vector3(-447, 40,0), .2f).setDelay(1.3f);
        LeanTween.moveLocal(Items[1], new Vector3(-125, -12, 0), .2f).setDelay(1.3f);
        LeanTween.moveLocal(Items[2], new Vector3(237, 40, 0), .2f).setDelay(1.3f);
        LeanTween.moveLocal(Items[3], new Vector3(558, -12, 0), .2f).setDelay(1.3f);
		LeanTween.moveLocalY(detials.gameObject, -500, .5f);

		// Heroes leave to X -1100 in reverse order, hero 2 first and hero 0 last, each 0.2 s after
		// the one before.
		LeanTween.moveLocalX(heros[2].gameObject,-1100 , .4f).setEase(LeanTweenType.easeInCirc);
		LeanTween.moveLocalX(heros[1].gameObject,-1100 , .3f).setDelay(.2f).setEase(LeanTweenType.easeInCirc);
		LeanTween.moveLocalX(heros[0].gameObject,-1100 , .2f).setDelay(.4f).setEase(LeanTweenType.easeInCirc);
        // The collider stays off until onComplete turns it on again at the end of the next
        // showByIndex animation.
        close.GetComponent<BoxCollider>().enabled = false;
        title.SetActive(true);
        close.SetActive(false);
        UITool.selectCharacter.Show();
    }
    private void resetvalue(float va)
    {
        for (int i = 0; i < 4; i++)
        {
            Items[i].GetComponent<UITexture>().alpha = va;
        }
    }
    private void SelectHero(Role role)
    {
		// Tutorial step 3 is stored locally at once, and on the role info when the server replies.
		// Because role is replaced on a following line, the reply writes to whichever role is
		// current at that time.
		Cmds1.SetTutorialStep(3,(int step)=>{
			UIDataManager.Instance.role.RoleInfo.TutorialStep = step;
		},null);
        UIDataManager.Instance.localGuideStep = 3;
		UIDataManager.Instance.role = role;
        UITool.ShowLoading(false, true, string.Empty);
		StatisticsManager.Instance.PlayerLogin();
		StatisticsManager.Instance.create_time = UIDataManager.Instance.localTicks.ToString();

        NewGuildManager.Instance.firstAfterWar = true;
        SceneControl.Instance.GameStartEnter();
    }
    private void value(float val)
    {
        for (int i = 0; i < 4; i++)
        {
            Items[i].GetComponent<UITexture>().alpha = val;
        }
    }
    private void onComplete()
    {
        close.GetComponent<BoxCollider>().enabled = true;
    }
   
    private void OnItemClick(GameObject source) 
    {
    }
    public override void Show(bool isShow)
    {
        base.Show(isShow);
      
        if (isShow)
        {
			HasSelect = false;
        }
        if (isShow)
        {
            
            StatisticsManager.Instance.EnterUserInterface();
            StatisticsManager.Instance.EnterRoleTypeInterface();
        }
    }
    public void showByIndex(List<FirstGetNewCardConfig> list)
    {

        for (int i = 0; i < 4; i++)
        {    
            LeanTween.moveLocalZ(daoyings[i], 10, .1f);
        }
        title.SetActive(false);
        LeanTween.moveLocalY(detials.gameObject, -277, 1);
        for (int k = 0; k < 3; k++)
        {
           heros[k].alpha = 0;
        }
        var cf = list[0];
        SelectName = cf.HeroName;
        // Quality maps to a texture index by (q+1)/2 with integer division, so qualities 1–2 give
        // 1 and 3–4 give 2. For example, MinQuality 1 and MaxQuality 5 give minIndex 1 and
        // maxIndex 3, so three textures are shown.
        int maxIndex = (cf.MaxQuality + 1) / 2;
        int minIndex = (cf.MinQuality + 1) / 2;
        // A quality span over 3 uses a start X of -339 and a spacing of 350; otherwise the start
        // is -241 and the spacing 482. With a span of 4, the heroes end at -339, 11 and 361.
        var normalX = cf.MaxQuality - cf.MinQuality > 3 ? -339 : -241;
        var Offset_Normal = cf.MaxQuality - cf.MinQuality > 3 ? 350 : 482;
        // All three heroes first slide to normalX after 1 s. Heroes 1 and 2 then move one spacing
        // right at 1.8 s, and hero 2 moves a second spacing at 2.6 s; its completion turns the
        // close collider back on.
        LeanTween.moveLocalX(heros[2].gameObject, normalX, .4f).setDelay(1f).setEase(LeanTweenType.easeInCirc);
        LeanTween.moveLocalX(heros[1].gameObject, normalX, .4f).setDelay(1f).setEase(LeanTweenType.easeInCirc);
		LeanTween.moveLocalX(heros[0].gameObject, normalX, .4f).setDelay(1f).setEase(LeanTweenType.easeInCirc);
		LeanTween.moveLocalX(heros[1].gameObject, normalX+Offset_Normal, .4f).setDelay(1.8f).setEase(LeanTweenType.easeInCirc);
		LeanTween.moveLocalX(heros[2].gameObject, normalX+Offset_Normal, .4f).setDelay(1.8f).setEase(LeanTweenType.easeInCirc);
        LeanTween.moveLocalX(heros[2].gameObject, normalX + Offset_Normal * 2, .4f).setDelay(2.6f).setEase(LeanTweenType.easeInCirc).setOnComplete(onComplete);
        heroName.text = cf.HeroName;
        heroDetial.text = cf.Des;
        // Only the first maxIndex-minIndex+1 textures are made visible again; the rest keep the
        // alpha 0 set above.
        for (int j = 0; j  < maxIndex -minIndex + 1 ; j++)
        {
            heros[j].alpha = 1;
            // The key is "C", the card id and the quality index joined together; card 12 with
            // index 2 gives "C122".
            string key = "C"+ cf.CardId + (minIndex + j);
            Log.Cly(key, string.Empty);
            TextureManager.Instance.cardHD.SetTexture(key, heros[j]);
           


        }
    }
    

}
