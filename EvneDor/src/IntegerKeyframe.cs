/// <summary>
/// One key of an IntegerAnimCurve.
/// </summary>
[System.Serializable]
public struct IntegerKeyframe
{
    public int time;
    public int value;
}
