/*
 * Plays a skill cut-in in which a hero portrait panel slides vertically and a name panel slides
 * horizontally. Both start positions are mirrored on X for non-player heroes. Start must run
 * first, because it computes the mirrored start positions and caches both panels. UiAnimation
 * starts the icon chain at once and the word chain 0.2 seconds later. Each chain goes in, holds,
 * goes out and then resets, with optional alpha fades. Setup picks the hero's card texture and
 * name image before a cut-in.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class EffectImageManager : MonoBehaviour
{
    #region 公共属性

    public Camera MainCamera;
    public GameManager GameManager;

    public float IconTimeIn;
    public float IconTimeOut;
    public float WordTimeOut;
    public float WordTimeIn;
    public float IconKeepTime;
    public float WordKeepTime;
    public float IconDisTime;
    public float WordDisTime;
    public ImageEfIcon ImageEfIcon;
    public GameObject Word;
	public Vector3 WordStartPos;
    public Vector3 WordStartPos2;
    public Vector3 WordEndPos;
    public GameObject Icon;
	public Vector3 IconStartPos;
    public Vector3 IconStartPos2;
    public Vector3 IconEndPos;
    public float MoveDic;
    public AnimationCurve IconCurve;
    public AnimationCurve WordCurve;
    public bool BWordComeBack;
    public bool BImageComeBack;
    public bool BWordDis;
    public bool BImageDis;

    #endregion

    #region 私有属性

     UIPanel _wordPanel;
     UIPanel _iconPanel;
     Vector3 _startImagePos;
     Vector3 _startWordPos;

    #endregion

    #region 组件方法

    private void Start()
    {
		Icon.transform.localPosition=IconStartPos;
        // Overwrites any inspector value with the X-mirrored start, for example (-400, -200, 0)
        // becomes (400, -200, 0).
        IconStartPos2 = new Vector3(-IconStartPos.x, IconStartPos.y, IconStartPos.z);

        Word.transform.localPosition = WordStartPos;
        WordStartPos2 = new Vector3(-WordStartPos.x, WordStartPos.y, WordStartPos.z);
        _wordPanel = Word.GetComponent<UIPanel>();
        _iconPanel = Icon.GetComponent<UIPanel>();

    }


    string _noWord = string.Empty;

    /// <summary>
    /// Heroes whose ids are listed get no portrait, only the name panel.
    /// </summary>
    public List<string> BandIconHeros = new List<string>() { "50001", "50002", "50003" };
    public void UiAnimation(HeroManager owner)
    {
        
        // Stops alpha fades on this object left over from an earlier cut-in, so they do not dim
        // the new one.
        LeanTween.cancel(gameObject);
        GoAnimation_Icon(owner);
        StartCoroutine(SetWordAniDelay(owner));
    }

    IEnumerator SetWordAniDelay(HeroManager owner)
    {
        yield return new WaitForSeconds(0.2f);
        GoAnimation_Word(owner);
    }


    public void Setup(RoleData data)
    {
        string strid = data.HeroId;

        int lvtemp = data.Quality;
        // Quality 0 is treated as quality 5.
        if (lvtemp == 0)
        {
            lvtemp = 5;
        }

        // A first card at quality 4 uses the background for 5. For example hero "101" at quality 4
        // gives "C1013", while another card at quality 4 gives "C1012".
        string name = "C" + strid + DataSource.GetImageInfo( Config.GetIsFirstCardName(data.Name) && lvtemp == 4 ? 5 : lvtemp);
        Icon.SetActive(true);
        Word.SetActive(true);

        ImageEfWord wordimage = Word.GetComponent<ImageEfWord>();
        wordimage.Setup(strid);
        TextureManager.Instance.card.SetTexture(name, ImageEfIcon.Icon);
        ImageEfIcon.Setup();
    }


    /// <summary>
    /// When Resources/Card has no texture with this name, the icon takes the one from
    /// Resources/CardTest.
    /// </summary>
    private void TestFight(string imageName)
    {
        Texture m_background_Texture = Resources.Load("Card/"+imageName) as Texture;
        if (m_background_Texture == null)
        {
            Texture m_background_Texture2 = Resources.Load("CardTest/" + imageName) as Texture;
            ImageEfIcon.Icon.mainTexture = m_background_Texture2;
        }
    }   


    #endregion


    #region 私有方法

    private void SetWordPanel(float val)
    {
        _wordPanel.alpha = val;
    }

    private void SetIconPanel(float val)
    {
        _iconPanel.alpha = val;
    }
    private void GoAnimation_Icon(HeroManager owner)
    {
        // Player-tagged heroes start from the configured position, and all others start from the
        // mirrored one.
        if (owner.RoleData.tag == "Player")
        {
            Icon.transform.localPosition = IconStartPos;
            _startImagePos = IconStartPos;
            // Only Y is tweened, so the portrait always rises to local height 300, whatever the
            // start.
            IconEndPos = new Vector3(_startImagePos.x, 300, 0);
        }
        else
        {

            Icon.transform.localPosition = IconStartPos2;
            _startImagePos = IconStartPos2;

            IconEndPos = new Vector3(_startImagePos.x, 300, 0);
        }
        LeanTween.cancel(Icon);
        Tween_IconIn();


        //是否有图片
        Icon.SetActive(!BandIconHeros.Contains(owner.RoleData.HeroId));
    }

    private void Tween_IconOut()
    {
		if(BImageComeBack)
		{
			// With come-back on, the icon exits to the negated start Y, for example from -200 it
			// rises and leaves at 200. The exit waits IconKeepTime before it starts, and
			// afterwards the position snaps back to the start.
			LeanTween.moveLocalY(Icon, -_startImagePos.y, IconTimeOut).setOnComplete(Tween_IconResetPosition).setDelay(IconKeepTime).setEase(LeanTweenType.linear);

			//退出时是否消失
			if(BImageDis)
			{
				// The fade has no delay, so it begins at the start of the hold rather than after
				// it.
				LeanTween.value(gameObject,SetIconPanel,1.0f,0,IconDisTime);
			}
		}
		else
		{
	         LeanTween.moveLocalY(Icon, _startImagePos.y, IconTimeOut).setOnComplete(Tween_IconResetPosition).setDelay(IconKeepTime).setEase(LeanTweenType.linear);
			
			//退出时是否消失
			if(BImageDis)
			{
				LeanTween.value(gameObject,SetIconPanel,1.0f,0,IconDisTime);
			}
		}

    }

    private void Tween_IconResetPosition()
    {
        Icon.transform.localPosition = _startImagePos;
    }


    private void Tween_IconIn()
    {
        // The enter tween chains into Tween_IconOut and then Tween_IconResetPosition.
        LeanTween.moveLocalY(Icon, IconEndPos.y, IconTimeIn).setOnComplete(Tween_IconOut).setEase(IconCurve);
    }

    private void AnimationEnd()
    {
    }

    /// <summary>
    /// Brings both panels back to full alpha after a fade, and cancels any tweens still running on
    /// this object.
    /// </summary>
    private void ResetAlpha()
    {
        LeanTween.cancel(gameObject);
        _wordPanel.alpha = 1;
        _iconPanel.alpha = 1;
    }

    private void GoAnimation_Word(HeroManager owner)
    {
        if (owner.RoleData.tag == "Player")
		{
            Word.transform.localPosition = WordStartPos;
            _startWordPos = WordStartPos;
		}
        else
		{
            Word.transform.localPosition = WordStartPos2;
            _startWordPos = WordStartPos2;
		}

        LeanTween.cancel(Word);
        Tween_WorldIn();
        Word.SetActive(true);
    }

    private void Tween_WorldIn()
    {
        // The sound plays each time the name panel enters, about 0.2 seconds after the portrait.
        AudioController.Play("Attack_skill_01", AudioTool.soundVolume);
        LeanTween.moveLocalX(Word, WordEndPos.x, WordTimeIn).setOnComplete(Tween_WordOut).setEase(IconCurve);


    }

    private void Tween_WordOut()
    {
		if(BWordComeBack)
		{
			// With come-back on, the name exits to the mirrored start X after WordKeepTime.
			LeanTween.moveLocalX(Word, -_startWordPos.x, WordTimeOut).setOnComplete(Tween_WordResetPositon).setOnComplete(ResetAlpha).setDelay(WordKeepTime).setEase(LeanTweenType.linear);
		}
		else
		{
	         LeanTween.moveLocalX(Word, _startWordPos.x, WordTimeOut).setOnComplete(Tween_WordResetPositon).setOnComplete(ResetAlpha).setDelay(WordKeepTime).setEase(LeanTweenType.linear);
		}
		
		if(BWordDis)
		{
			// The name fade starts as soon as the out phase is set up, not after WordKeepTime.
			LeanTween.value(gameObject,SetWordPanel,1.0f,0,WordDisTime);
		}
    }

    private void Tween_WordResetPositon()
    {
        Word.transform.localPosition = _startWordPos;
    } 
    #endregion
}
