// 新手引导步骤: step 20 ends the guide
public enum GuideStep
{
    HAVEPETGO = 19,
}
