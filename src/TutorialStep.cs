// 服务端新手步骤: choosing the first card sets step 3
public enum TutorialStep
{
    FIRSTGETLIST = 3,
}
