/// <summary>
/// One newbie guide step (NewbiGuide.json). GuideAction is the step id, GuideNum its group.
/// </summary>
public class NewbiGuideConfig
{
    public string GuideAction;
    public string GuideNum;
    public string NextGuide;
    public string FinishId;
    public string FixId;
    public int ActionType;
    public string ActionParam;
    public string Compulsory;
    public string GuideType;
    public string Type;
    public string Text;
    public string IsAutoClose;
    public string IsSubmit;
}
