namespace AlnoZa.AppFx
{
    /// <summary>
    /// The set of tracks a conversion item belongs to. The program creates its conversion items
    /// without one (null), so the type has no members.
    /// </summary>
    public class TrackSet
    {
    }
}
