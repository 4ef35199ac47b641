/// <summary>
/// Fixed-point helpers; values are 16.16, so 65536 is 1.0.
/// </summary>
public static class FxMath
{
    public static float ToFloat(int fixedPoint)
    {
        return fixedPoint / 65536f;
    }
}
