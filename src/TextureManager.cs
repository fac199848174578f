/*
 * Caches card pictures loaded through ResManager, one TextureCache per picture folder, behind a
 * singleton created on first use. A request first checks the cache for the name and answers at
 * once. Otherwise it asks ResManager for the folder path, then the name, then ".png", stores the
 * texture when the load returns and calls back. ClearCache empties all four caches, so the next
 * request loads again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Card pictures by kind, loaded once through ResManager and cached by name.
/// </summary>
public class TextureManager
{
    public class TextureCache
    {
        private string folder;
        private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public TextureCache(string folder)
        {
            this.folder = folder;
        }

        public bool HasTexture(string name)
        {
            return textures.ContainsKey(name);
        }

        public void SetTexture(string name, UITexture target)
        {
            SetTexture(name, delegate(Texture tex)
            {
                // Skips the assignment when the target is null by the time the callback runs,
                // which can be after an asynchronous load.
                if (target != null)
                {
                    target.mainTexture = tex;
                }
            });
        }

        public void SetTexture(string name, Action<Texture> callback)
        {
            Texture tex;
            // A cached entry answers synchronously, a null one included, with no new load.
            if (textures.TryGetValue(name, out tex))
            {
                callback(tex);
                return;
            }
            // Example: name "a" in the card cache loads Res/Texture/Card/a.png.
            ResManager.Instance.GetRes(folder + name + ".png", delegate(ResLoader loader)
            {
                if (!loader.loadError)
                {
                    textures[name] = loader.www.texture;
                }
                else
                {
                    // A failed load is cached as null, so HasTexture then returns true and later
                    // requests get null without retrying until Clear.
                    textures[name] = null;
                }
                callback(textures[name]);
            });
        }

        public void Clear()
        {
            textures.Clear();
        }
    }

    private static TextureManager instance;
    /// <summary>
    /// Created on first use; it is a plain class, not a component, so no scene object holds it.
    /// </summary>
    public static TextureManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TextureManager();
            }
            return instance;
        }
    }

    public TextureCache card = new TextureCache("Res/Texture/Card/");
    public TextureCache cardHD = new TextureCache("Res/Texture/CardHD/");
    public TextureCache cardHero = new TextureCache("Res/Texture/CardHero/");
    public TextureCache cardBg = new TextureCache("Res/Texture/CardBg/");

    public void ClearCache()
    {
        card.Clear();
        cardHD.Clear();
        cardHero.Clear();
        cardBg.Clear();
    }
}
