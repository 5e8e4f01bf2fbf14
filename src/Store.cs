/// <summary>
/// The gem shop's refill of every arrow to its maximum, at one gem a missing arrow.
/// </summary>
public static class Store
{
    public static int RefillPrice
    {
        get
        {
            int missing = 0;
            foreach (var arrow in TinyData.Instance.Arrows)
                missing += arrow.Max - arrow.Quantity;
            return missing;
        }
    }

    public static bool CanRefill
    {
        get { return RefillPrice > 0; }
    }
}
