// 资源更新方式
public enum UpdateType
{
    /// <summary>
    /// Implicit values 0, 1, 2; Preload is also the enum's default value.
    /// </summary>
    Preload,
    OnlyByNeed,
    BackgroundLoad,
}
