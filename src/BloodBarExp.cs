/*
 * After Follow hands it a target, Update copies the target's world position every frame, stretches
 * Y to 1.3 and lifts the bar 108 local units above it. Each enable also schedules a quick alpha
 * toggle on the slider after 0.3 seconds.
 */
using UnityEngine;

public class BloodBarExp : MonoBehaviour
{

    public UISlider UiSlider;
    public Transform MyMyCardTra;
    public bool follow;
    public Transform MTransform;

    void Awake()
    {
        MTransform = transform;

    }

    public void Follow(GameObject target)
    {
       
        MyMyCardTra = target.transform;
        follow = true;
    }
    public void SetValue(float value)
    {

        UiSlider.value = value;
    }

    void OnEnable()
    {
        Invoke("Rresh", 0.3f);
    }
    void Rresh()
    {
        UiSlider.alpha = 0;
        UiSlider.alpha = 1;
    }

    void Update()
    {
        if (follow)
        {
            MTransform.position = MyMyCardTra.position;
            MTransform.localScale = new Vector3(1, 1.3f, 1);
            MTransform.localPosition += new Vector3(0, 108, 0);
        }
    }
}
