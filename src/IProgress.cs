/// <summary>
/// A progress display for loading and updating: Show(showBar) brings it up with or without the
/// bar (without it only the tips show), Update sets the bar from 0 to 1, Close takes it away.
/// </summary>
public interface IProgress
{
    void Show(bool showBar);
    void Update(float value);
    void SetTips(string tips);
    void Close();
}
