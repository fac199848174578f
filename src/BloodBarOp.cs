using UnityEngine;

/// <summary>
/// The HP and anger bar that floats over a hero in a fight. A player hero's seat HP bar
/// (UiHpSprite) follows the same value. The bar hides while the hero repositions and shows again
/// on the next HP change.
/// </summary>
public class BloodBarOp : MonoBehaviour
{
    public UISprite HpSprite;
    public UISprite AngerSprite;
    public Vector3 HeadOffset = new Vector3(0f, 2f, 0f);
    public UISprite UiHpSprite;
    public UISeat MyUiSeat;

    private RoleData roleData;
    private HeroManager hero;

    public void Setup(RoleData data, HeroManager heroManager)
    {
        roleData = data;
        hero = heroManager;
        BarChange();
        SetAngerBar();
    }

    void LateUpdate()
    {
        if (hero != null)
        {
            transform.position = hero.transform.position + HeadOffset;
        }
    }

    public void BarChange()
    {
        if (roleData == null)
        {
            return;
        }
        float value = roleData.HpMax > 0 ? Mathf.Clamp01((float)roleData.Hp / roleData.HpMax) : 0f;
        gameObject.SetActive(true);
        HpSprite.fillAmount = value;
        if (UiHpSprite != null)
        {
            UiHpSprite.fillAmount = value;
        }
    }

    public void SetAngerBar()
    {
        if (roleData == null)
        {
            return;
        }
        AngerSprite.fillAmount = Mathf.Clamp01(roleData.HeroJueXingValue());
        if (MyUiSeat != null)
        {
            MyUiSeat.SetAngryValue();
        }
    }

    public void BarDisappear()
    {
        gameObject.SetActive(false);
    }

    public void BarRemove()
    {
        Destroy(gameObject);
    }
}
