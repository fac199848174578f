/*
 * On every mouse release restarts GetInfo, which pops the tip panel onto the UICamera-selected
 * object when it is tagged Shop_Item, fills it through that object's ItemInfo.SetInfo, and shrinks
 * it again after five seconds.
 */
using UnityEngine;

//显示TIP
public class Showtips : MonoBehaviour
{
	public Transform ShowtipsObj;
	public UILabel ImagenumLabel;
	public UILabel ImagenameLabel;
	public UILabel ImagecostLabel;
	private int imageNum;
	private string imageName;
	private int imageCost;
	private GameObject selectionGameObject;
	public Transform FatherTransform;
	void Awake()
	{

	}
	
	void Start()
	{
	}

	void Update()
	{
		if(Input.GetMouseButtonUp(0))
		{
			// Cancels the earlier run, so only the latest click's five-second hide remains
			// pending.
			StopAllCoroutines();
			StartCoroutine(GetInfo());
		}
	}
	
	//取得图片的信息，并显示到TIP上
	System.Collections.IEnumerator GetInfo()
	{
		

		if(ShowtipsObj==null)yield break;
		
		selectionGameObject = UICamera.selectedObject;
		if(selectionGameObject != null)
			{  //如果是有效图片，更新面板
				if(selectionGameObject.transform.tag == "Shop_Item"){
					ShowtipsObj.gameObject.SetActive(true);
					
					LeanTween.scale(ShowtipsObj.gameObject,new Vector3(1,1,0),0.1f).setEase(LeanTweenType.easeInExpo);//加载效果
					
					ShowtipsObj.position = selectionGameObject.transform.position;
					
					selectionGameObject.transform.GetComponent<ItemInfo>().SetInfo();
				}
				else
				{
                    LeanTween.scale(ShowtipsObj.gameObject,new Vector3(0,0,0),0.5f).setEase(LeanTweenType.easeInBounce);
                    // Stops this coroutine as well, so after the wait below it does not resume to
                    // run the final shrink.
                    StopAllCoroutines();
				}
			}

		yield return new WaitForSeconds(5.0f);
		LeanTween.scale(ShowtipsObj.gameObject,new Vector3(0,0,0),0.5f).setEase(LeanTweenType.easeInBounce);
	}
	//清除图片
	public void Clear()
	{
		Debug.Log("Clear!!");
		ShowtipsObj.gameObject.SetActive(false);
		StopAllCoroutines();
	}
}
