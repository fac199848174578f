// Stands in for the NGUI kit: UIWidgetContainer, the base of non-drawn UI parts.
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}
