/// <summary>
/// Every arrow of the game, from ArrowDatabase_json.txt.
/// </summary>
public class ArrowDatabase : JsonLoader<ArrowDatabase>
{
    public ArrowInfo[] Arrows = new ArrowInfo[0];
}
