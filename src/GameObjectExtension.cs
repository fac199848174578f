using UnityEngine;

/// <summary>
/// child.AddChild(parent) puts child under parent the way UITool.AddChild does.
/// </summary>
public static class GameObjectExtension
{
    public static void AddChild(this GameObject child, GameObject parent)
    {
        UITool.AddChild(child, parent);
    }
}
