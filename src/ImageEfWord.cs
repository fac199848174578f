/*
 * Shows a skill name as a floating texture image. Setup loads the texture for a skill id from
 * Resources, trying the SkillNames folder first and then SkillNamesTest. It sizes the UITexture
 * from a fixed table when the id is listed, or from the texture itself otherwise, then scales and
 * shows the object; Clear hides it. Awake caches the GameObject that Setup and Clear toggle, and
 * Start fills the size table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 技能特效
/// 通过显示的技能飘字
/// </summary>
public class ImageEfWord : MonoBehaviour
{
    public UITexture WorldTexture;
    public Transform WorldTransform;
    public GameObject GameObject;
    /// <summary>
    /// Starts empty and is replaced in Start by MakeData, so a Setup call made before Start sizes
    /// every id from its texture.
    /// </summary>
    public Dictionary<string, ImageInfo> ImageInfos = new Dictionary<string, ImageInfo>();

    void Start()
    {
        MakeData();
    }

    void Awake()
    {
        // Setup and Clear toggle this cached field, so it must be set before either of them is
        // called.
        GameObject = gameObject;
    }

    public void Setup(string id)
    {

        // For id "10501" the path is "SkillNames/W10501"; the fallback below uses the same name
        // under SkillNamesTest.
        String URL = "SkillNames/W" + id;

        Texture texture = Resources.Load(URL, typeof(Texture)) as Texture;
        if (texture == null)
        {
            String URLT = "SkillNamesTest/W" + id;
            // If neither folder has the texture, mainTexture is set to null.
            texture = Resources.Load(URLT, typeof(Texture)) as Texture;
        }
       
        WorldTexture.mainTexture = texture;
        // Listed ids get exact sizes, e.g. "10511" gives 505 by 91; unlisted ids fall back to
        // MakePixelPerfect, which sizes the widget from its texture.
        if (ImageInfos.ContainsKey(id))
        {
            ImageInfo imageInfo = ImageInfos[id];
            WorldTexture.width = imageInfo.width;
            WorldTexture.height = imageInfo.height;
        }
        else
        {
            WorldTexture.MakePixelPerfect();
        }

        // Scale is set to 2.5 in x and y and 1 in z on every call, overwriting any scale left from
        // earlier use.
        WorldTransform.localScale =new Vector3(2.5f,2.5f,1);
        GameObject.SetActive(true);
    }

    public void Clear()
    {
        GameObject.SetActive(false);
    }

    void MakeData()
    {
        // Keys are skill ids as strings, grouped under the section comments, and most entries are
        // 426 wide. Keys must stay unique, because the collection initializer calls Add and a
        // repeated key throws when Start runs.
        ImageInfos = new Dictionary<string, ImageInfo>
        {
            //看牌
            {"10501", new ImageInfo(426,84)},
            {"10502", new ImageInfo(426,83)},
            {"10503", new ImageInfo(426,83)},
            {"10504", new ImageInfo(426,86)},
            {"10505", new ImageInfo(426,86)},
            {"10506", new ImageInfo(426,89)},
            {"10507", new ImageInfo(426,88)},
            {"10508", new ImageInfo(426,84)},
            {"10509", new ImageInfo(426,90)},
            {"10510", new ImageInfo(426,93)},
            {"10511", new ImageInfo(505,91)},
            {"10512", new ImageInfo(426,92)},
            {"10513", new ImageInfo(426,86)},
            {"10514", new ImageInfo(426,89)},
            {"10515", new ImageInfo(426,83)},
            {"10516", new ImageInfo(426,84)},
            {"10517", new ImageInfo(426,95)},
            {"10518", new ImageInfo(426,84)},
            {"10319", new ImageInfo(343,119)},
            {"10320", new ImageInfo(426,92)},
            {"10321", new ImageInfo(426,86)},
            {"10322", new ImageInfo(505,94)},
            {"10323", new ImageInfo(426,91)},
            {"10324", new ImageInfo(505,90)},
            //抢先
            {"20501", new ImageInfo(426,83)},
            {"20502", new ImageInfo(426,89)},
            {"20503", new ImageInfo(426,92)},
            {"20504", new ImageInfo(426,98)},
            {"20505", new ImageInfo(426,95)},
            {"20506", new ImageInfo(426,101)},
            {"20507", new ImageInfo(426,92)},
            {"20508", new ImageInfo(426,102)},
            {"20509", new ImageInfo(426,94)},
            {"20510", new ImageInfo(505,94)},
            {"20511", new ImageInfo(426,94)},
            {"20512", new ImageInfo(426,88)},
            {"20513", new ImageInfo(505,84)},
            {"20514", new ImageInfo(426,86)},
            {"20515", new ImageInfo(426,94)},
            {"20516", new ImageInfo(426,103)},
            {"20517", new ImageInfo(505,86)},
            {"20518", new ImageInfo(505,92)},
            {"20319", new ImageInfo(426,84)},
            {"20320", new ImageInfo(426,88)},
            {"20321", new ImageInfo(434,116)},
            {"20322", new ImageInfo(426,84)},
            {"20323", new ImageInfo(426,94)},
            {"20324", new ImageInfo(426,85)},
            //比牌
            {"30501", new ImageInfo(426,96)},
            {"30502", new ImageInfo(426,86)},
            {"30503", new ImageInfo(426,87)},
            {"30504", new ImageInfo(426,88)},
            {"30505", new ImageInfo(426,83)},
            {"30506", new ImageInfo(426,93)},
            {"30507", new ImageInfo(426,83)},
            {"30508", new ImageInfo(426,97)},
            {"30509", new ImageInfo(426,106)},
            {"30510", new ImageInfo(426,100)},
            {"30511", new ImageInfo(426,83)},
            {"30512", new ImageInfo(426,92)},
            {"30513", new ImageInfo(426,93)},
            {"30514", new ImageInfo(426,88)},
            {"30515", new ImageInfo(426,94)},
            {"30516", new ImageInfo(426,100)},
            {"30517", new ImageInfo(426,94)},
            {"30518", new ImageInfo(426,88)},
            {"30319", new ImageInfo(426,98)},
            {"30320", new ImageInfo(426,89)},
            {"30321", new ImageInfo(426,91)},
            {"30322", new ImageInfo(426,98)},
            {"30323", new ImageInfo(426,83)},
            {"30324", new ImageInfo(343,91)},
            //必胜
            {"40501", new ImageInfo(426,90)},
            {"40502", new ImageInfo(426,84)},
            {"40503", new ImageInfo(426,97)},
            {"40504", new ImageInfo(426,90)},
            {"40505", new ImageInfo(343,97)},
            {"40506", new ImageInfo(505,68)},
            {"40507", new ImageInfo(426,87)},
            {"40508", new ImageInfo(426,95)},
            {"40509", new ImageInfo(505,72)},
            {"40510", new ImageInfo(426,85)},
            {"40511", new ImageInfo(426,95)},
            {"40512", new ImageInfo(426,94)},
            {"40513", new ImageInfo(426,88)},
            {"40514", new ImageInfo(505,75)},
            {"40515", new ImageInfo(505,150)},
            {"40516", new ImageInfo(426,74)},
            {"40517", new ImageInfo(426,90)},
            {"40518", new ImageInfo(426,89)},
            {"40319", new ImageInfo(426,93)},
            {"40320", new ImageInfo(426,93)},
            {"40321", new ImageInfo(426,90)},
            {"40322", new ImageInfo(426,83)},
            {"40323", new ImageInfo(426,94)},
            {"40324", new ImageInfo(426,93)},
            {"40125", new ImageInfo(426,86)},
            {"40126", new ImageInfo(426,86)},
            {"40127", new ImageInfo(426,93)},
            {"40128", new ImageInfo(426,101)},
            {"40129", new ImageInfo(426,102)},
            {"40130", new ImageInfo(426,96)},
            {"40131", new ImageInfo(426,97)},
            {"40132", new ImageInfo(426,96)},
            {"40133", new ImageInfo(426,93)},
        };
    }

    /// <summary>
    /// Plain width and height pair that Setup copies onto the UITexture's width and height.
    /// </summary>
    public class ImageInfo
    {
        public int width;
        public int height;

        public ImageInfo(int w, int h)
        {
            width = w;
            height = h;
        }
    }
}
