/// <summary>
/// Hooks a handler to a widget's onChange list. A toggle reports on both turning on and off, so
/// handlers read the toggle's value themselves.
/// </summary>
public class UIChangeEvent
{
    public static void Add(UIToggle toggle, ObjectDelegate handler, object param)
    {
        EventDelegate.Add(toggle.onChange, () => handler(param));
    }

    public static void Add(UISlider slider, ObjectDelegate handler)
    {
        EventDelegate.Add(slider.onChange, () => handler(slider.value));
    }
}
