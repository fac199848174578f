/*
 * Lazily created singleton loading bar. It finds a named centre-panel UI with a Bar slider and a
 * Tips label, and keeps it hidden until Show. Close fills the bar, hides the UI and then runs a
 * callback. Subclasses pass their own UI name to the protected constructor.
 */
using UnityEngine;

/// <summary>
/// The loading bar shown while scenes and their resources load.
/// </summary>
public class ProgressBar : IProgress
{
    private static ProgressBar instance;

    public static ProgressBar Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ProgressBar("ProgressBar");
            }
            return instance;
        }
    }

    protected GameObject mGO;
    protected UISlider bar;
    protected UILabel tipsLabel;

    /// <summary>
    /// Protected so ResLoadingProgress can build the same bar on another UI.
    /// </summary>
    protected ProgressBar(string uiName)
    {
        mGO = UITool.FindUIGameObject(uiName, UITool.PanelType.Center);
        bar = mGO.transform.Find("Bar").GetComponent<UISlider>();
        tipsLabel = mGO.transform.Find("Tips").GetComponent<UILabel>();
        NGUITools.SetActive(mGO, false);
    }

    public void Show(bool showBar)
    {
        NGUITools.SetActive(mGO, true);
        // With showBar false the panel and tips show without the slider.
        NGUITools.SetActive(bar.gameObject, showBar);
    }

    public void Update(float value)
    {
        // Out-of-range values are clamped; for example, 1.3 shows a full bar and -0.2 an empty
        // one.
        bar.value = Mathf.Clamp01(value);
    }

    public void SetTips(string tips)
    {
        tipsLabel.text = tips;
    }

    public void Close()
    {
        Close(null);
    }

    /// <summary>
    /// Fills the bar, hides it and then runs onClose.
    /// </summary>
    public void Close(VoidDelegate onClose)
    {
        // Filled before hiding, so the next Show starts full until Update is called.
        bar.value = 1f;
        NGUITools.SetActive(mGO, false);
        if (onClose != null)
        {
            onClose();
        }
    }
}
