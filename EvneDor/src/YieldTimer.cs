/*
 * Tracks how much real time a chunk of work has run since it last resumed, so long jobs spread
 * over frames can tell when to yield. The start time is set at construction and reset by
 * ResumedFromYield. ShouldYield compares the elapsed time with the budget; for example, a 0.005 s
 * budget started at 10.000 yields by 10.006.
 */
using UnityEngine;

public class YieldTimer
{
    /// <summary>
    /// Each access builds a new timer whose budget effectively never runs out.
    /// </summary>
    public static YieldTimer NeverYield { get { return new YieldTimer(float.MaxValue); } }

    private float yieldResumedTime = Time.realtimeSinceStartup;
    public float maxProcessTime;
    public float processTime { get { return Time.realtimeSinceStartup - yieldResumedTime; } }

    public YieldTimer(float pMaxProcessTime)
    {
        maxProcessTime = pMaxProcessTime;
    }

    public bool ShouldYield()
    {
        return processTime >= maxProcessTime;
    }

    public void ResumedFromYield()
    {
        yieldResumedTime = Time.realtimeSinceStartup;
    }

    public YieldTimer Copy()
    {
        // Keeps the original start time, so the copy's elapsed time and yield decision match the
        // source at the moment it is copied.
        return new YieldTimer(maxProcessTime) { yieldResumedTime = yieldResumedTime };
    }
}
