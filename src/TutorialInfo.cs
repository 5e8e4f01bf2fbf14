/// <summary>
/// A tutorial sequence: one message a step.
/// </summary>
public class TutorialInfo
{
    public int ID;
    public TutorialMessage[] Messages;
}
