/// <summary>
/// A level of the game; PostTutorial is the tutorial that follows it (0 for none).
/// </summary>
public class LevelData
{
    public int Index;
    public int PostTutorial;
}
