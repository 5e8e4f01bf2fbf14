/// <summary>
/// The save's stock of one arrow; ID is its index in ArrowDatabase.
/// </summary>
public class ArrowSave
{
    public int ID;
    public int Quantity;
    public int Max;
}
