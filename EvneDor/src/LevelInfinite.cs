/// <summary>
/// A Level subtype that adds no members of its own.
/// </summary>
public class LevelInfinite : Level
{
}
