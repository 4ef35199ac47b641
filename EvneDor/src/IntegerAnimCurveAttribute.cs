/*
 * Carries a curve colour and a time/value range for an integer-curve field, as a Unity
 * PropertyAttribute. The ranges go into a Rect: x is the minimum time, y the minimum value, and
 * the width and height are the spans. For example, time 0–10 and value -1–1 give Rect(0, -1, 10,
 * 2).
 */
using UnityEngine;

public class IntegerAnimCurveAttribute : PropertyAttribute
{
    public Color curveColor;
    public Rect ranges;

    public IntegerAnimCurveAttribute(float r, float g, float b)
    {
        this.curveColor = new Color(r, g, b);
        // Colour-only form: the range Rect is left all zero.
        this.ranges = new Rect(0f, 0f, 0f, 0f);
    }

    public IntegerAnimCurveAttribute(float rangeTimeMin, float rangeTimeMax, float rangeValueMin, float rangeValueMax)
    {
        // Range-only form: the colour defaults to pure green.
        this.curveColor = new Color(0f, 1f, 0f);
        this.ranges = new Rect(rangeTimeMin, rangeValueMin, rangeTimeMax - rangeTimeMin, rangeValueMax - rangeValueMin);
    }

    public IntegerAnimCurveAttribute(float r, float g, float b, float rangeTimeMin, float rangeTimeMax, float rangeValueMin, float rangeValueMax)
    {
        this.curveColor = new Color(r, g, b);
        this.ranges = new Rect(rangeTimeMin, rangeValueMin, rangeTimeMax - rangeTimeMin, rangeValueMax - rangeValueMin);
    }
}
