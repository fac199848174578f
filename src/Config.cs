using System.IO;
using UnityEngine;

/// <summary>
/// Resource paths (relative to ResControl/) and small lookups.
/// </summary>
public class Config
{
    private static readonly Color[] colors =
    {
        Color.white, Color.red, new Color(1f, 0.5f, 0f), Color.yellow, Color.green, Color.cyan, Color.blue, Color.magenta
    };

    public static string GetMusicPath(string name)
    {
        return "Res/Music/" + name;
    }

    public static string GetSoundPath(string name)
    {
        return "Res/Sound/" + name;
    }

    public static string GetHeroPath(string cardId)
    {
        return "Res/Hero/Hero_" + cardId + ".assetbundle";
    }

    public static string GetHeroPrefab(string cardId)
    {
        return "Hero/Hero_" + cardId;
    }

    public static string GetScenePath(int chapter)
    {
        return "Res/Scene/Chapter" + chapter + ".assetbundle";
    }

    public static string GetScenePrefab(int stage)
    {
        return "Stage" + stage;
    }

    /// <summary>
    /// A per-player file (or key) under the device's data folder.
    /// </summary>
    public static string GetDataPath(string name)
    {
        return Path.Combine(Application.persistentDataPath, name);
    }

    public static Color GetColor(int index)
    {
        return colors[Mathf.Clamp(index, 0, colors.Length - 1)];
    }

    /// <summary>
    /// True for the starter cards (FirstGetNewCard.json).
    /// </summary>
    public static bool GetIsFirstCardName(string name)
    {
        return DataReader.firstGetNewCardList != null && DataReader.firstGetNewCardList.Exists(a => a.HeroName == name);
    }
}
