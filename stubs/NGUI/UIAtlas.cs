// Stands in for the NGUI kit: UIAtlas, the sprite sheet a UISprite draws from.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
