// Stand-in for LeanTween's LeanTweenType: the easings and loop type the game names.
public enum LeanTweenType
{
    linear,
    easeInCirc,
    easeInOutQuart,
    easeInBounce,
    easeInExpo,
    punch,
    pingPong
}
