/*
 * On Awake, also in edit mode, sets the render queue of this object's NGUI widget material to
 * m_RenderQueueNum.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NGUISetRenderQueue : MonoBehaviour 
{
    public int m_RenderQueueNum;
    UIWidget m_NguiWidget;
    
    void Awake () 
    {
        // Without a UIWidget component this is null, and the next line throws.
        m_NguiWidget = (UIWidget)GetComponent("UIWidget");
        m_NguiWidget.material.renderQueue = m_RenderQueueNum;
    }

}
