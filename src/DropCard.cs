/*
 * Plays a drop effect from a pooled object. Setup stores the target and hides the object.
 * Animation moves it onto the target and tweens the card outward and upward with the curves. After
 * a short wait it rises further while fading out, then the child effects are hidden, while the
 * object itself stays active.
 */
using UnityEngine;

public class DropCard : MonoBehaviour
{
	public GameObject Card;
	public GameObject Smoke;
	public GameObject Star;
	public UISprite UISprite;
	float _y;
	public AnimationCurve AnimationCurve;
	public AnimationCurve AnimationCurveX;
	GameObject _target;
	Vector3 _cardStart;

	void Awake()
	{
		// Caching the start position lets every replay of a reused instance begin from the same
		// spot.
		_cardStart = Card.transform.localPosition;
	}


	public void Setup(  GameObject target  )
	{
		_target = target;
		gameObject.SetActive(false);
	}

    /// <summary>
    /// Puts the alpha back to opaque when a pooled instance is reactivated after a fade.
    /// </summary>
    void OnEnable()
    {
        if (UISprite != null)
        {
            UISprite.alpha = 1;
        }
    }

	public void Animation()
	{
		transform.position = _target.transform.position;

		gameObject.SetActive(true);
		Smoke.SetActive(true);


        UISprite.enabled = true;


		Card.transform.localPosition = _cardStart;
		// The upward tween ends 1.6 local units above the starting height, and the later rise goes
		// 2 units above that.
		_y = Card.transform.localPosition.y+1.6f;
		LeanTween.scale(Card,new Vector3(0.007f,0.007f,1),1).setEase(LeanTweenType.punch);
		LeanTween.moveLocalX(Card, 6,0.7f).setEase(AnimationCurveX);
        LeanTween.moveLocalY(Card, _y, 1.2f).setEase(AnimationCurve).setOnComplete(Effect);
	}

	void Effect()
	{

		Invoke("Disappear",0.6f);
	}

	void Disappear()
	{
		Star.SetActive(true);
        LeanTween.moveLocalY(Card, _y + 2f, 2.5f).setOnComplete(Finish);
        // Drives Value from 1 to 0 over the same 2.5 seconds as the rise, so the sprite is fully
        // transparent when the rise ends.
        LeanTween.value(gameObject, "Value", 1.0f, 0, 2.5f); 
	}

    void Value(float t){
        UISprite.alpha = t;
    }

	void Finish()
	{
        Invoke("DestroySelf", 1.0f);
	}


	void DestroySelf()
	{
       
        Star.SetActive(false);
        UISprite.enabled = false;
		Smoke.SetActive(false);
	}

}
