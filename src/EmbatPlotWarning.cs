/*
 * Exposes a label, an alpha tween and a widget as public fields for other components to assign and
 * drive.
 */
using UnityEngine;
/// <summary>
/// 供报警信息使用
/// </summary>
public class EmbatPlotWarning : MonoBehaviour {

    public UILabel MyUiLabel;
    public TweenAlpha MyTweenAlpha;
    public UIWidget MyUIWidget;

    void Awake()
    {
        
    }
    public void Go_Type()
    {
    }
    public void Go_Disappear()
    {
    }

    void Finish_Disappear()
    {
    }
}
