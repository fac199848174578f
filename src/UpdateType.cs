// 资源更新方式
public enum UpdateType
{
    OnlyByNeed,
    Preload,
    BackgroundLoad,
}
