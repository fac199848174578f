/*
 * Sizes a UI panel for the screen on Awake and puts its two child sprites on one atlas, picking
 * each sprite name from the atlas name.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScenesManager : MonoBehaviour
{
    public bool Fix;

    public List<UISprite> UiSprites = new List<UISprite>();
    public UIAtlas UiAtlas;

    void Awake()
    {
        if (Fix)
        {
            // Scales against a 1280x720 reference: 1920x1080 gives 1.0, while 2340x1080 gives
            // about 1.219.
            var scale = (float)Screen.width / Screen.height * 720 / 1280;
            transform.localScale *= scale;
        }
        var panel = GetComponent<UIPanel>();
        panel.renderQueue = UIPanel.RenderQueue.StartAt;
        panel.startingRenderQueue = 2000;
    }

    public void Setup()
    {
        UiSprites.Clear();
        var sprite1 = transform.FindChild("Main1").GetComponent<UISprite>();
        var sprite2 = transform.FindChild("Main2").GetComponent<UISprite>();

      

        UiSprites.Add(sprite1);
        UiSprites.Add(sprite2);

        SetSprite();


    }


    void SetSprite()
    {
        UiSprites[0].atlas = UiAtlas;
        UiSprites[1].atlas = UiAtlas;

        // The last character chooses the pair, and the name minus its last two characters is the
        // prefix: "Forest_1" gives ForestA and ForestB. A name shorter than two characters throws.
        var name = UiAtlas.name;
        var str1 = name.Substring(name.Length-1);
        var str2 = name.Substring(0, name.Length-2);

        if (str1 == "1")
        {
            UiSprites[0].spriteName = str2+"A";
            UiSprites[1].spriteName = str2 + "B";
        }
        else
        {
            UiSprites[0].spriteName = str2 + "C";
            UiSprites[1].spriteName = str2 + "D";
        }

       
    }
}
