/*
 * Stores integer keyframes in a list kept sorted by time, so each insert, remove and lookup can
 * use binary search with the class itself as the comparer. Evaluate works as a step function: it
 * returns the value of the last key at or before the requested time, and clamps to the first or
 * last key outside the keyed range. Conversion to and from Unity's AnimationCurve lets the keys be
 * edited or shown as a float curve. The wrap modes are copied both ways, but Evaluate only
 * supports the clamping modes.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class IntegerAnimCurve : IComparer<IntegerKeyframe>
{
    /// <summary>
    /// Must stay sorted by time, with at most one key per time. AddKey keeps this true; SortKeys
    /// restores the order if the list was filled some other way.
    /// </summary>
    [SerializeField]
    private List<IntegerKeyframe> keys;
    public WrapMode postWrapMode;
    public WrapMode preWrapMode;

    public IntegerAnimCurve(params IntegerKeyframe[] keysIn)
    {
        keys = new List<IntegerKeyframe>();

        for(int i = 0; i < keysIn.Length; i++)
        {
            AddKey(keysIn[i].time, keysIn[i].value);
        }
    }

    public IntegerAnimCurve(AnimationCurve floatCurve)
    {
        keys = new List<IntegerKeyframe>();
        FromAnimationCurve(floatCurve);
    }

    public IntegerAnimCurve()
    {
        keys = new List<IntegerKeyframe>();
    }

    /// <summary>
    /// Orders keys by time alone and ignores value, so a probe key with any value matches a stored
    /// key at the same time.
    /// </summary>
    public int Compare(IntegerKeyframe x, IntegerKeyframe y)
    {
        if (x.time < y.time)
        {
            return -1;
        }
        if (x.time == y.time)
        {
            return 0;
        }
        return 1;
    }

    /// <summary>
    /// List.Sort with this comparer reorders the keys by time, which the binary searches in AddKey,
    /// RemoveKeyAtTime and Evaluate depend on.
    /// </summary>
    public void SortKeys()
    {
        keys.Sort(this);
    }

    public int AddKey(int time, int value)
    {
        return AddKey(new IntegerKeyframe()
        {
            time = time,
            value = value
        });
    }

    public void RemoveKeyAtTime(int time)
    {
        // The probe's value is irrelevant because Compare looks only at time; a negative result
        // means no key exists at that time, so nothing is removed.
        int index = keys.BinarySearch(new IntegerKeyframe()
        {
            time = time,
            value = 0
        }, this);

        if (index < 0)
        {
            return;
        }

        keys.RemoveAt(index);
    }

    /// <summary>
    /// With keys 0→5 and 10→7: Evaluate(4) gets ~1 from the search, steps back to index 0 and
    /// returns 5; Evaluate(-3) gets ~0, steps to -1 and takes preWrapMode, returning 5;
    /// Evaluate(12) gets ~2, which equals Count, so postWrapMode returns 7. An empty curve returns
    /// 0, and any wrap mode other than the clamping ones logs an error and returns 0.
    /// </summary>
    public int Evaluate(int time)
    {
        if (keys.Count == 0)
        {
            return 0;
        }
        int index = keys.BinarySearch(new IntegerKeyframe()
        {
            time = time,
            value = 0
        }, this);
        if (index >= 0)
        {
            return keys[index].value;
        }
        index = ~index;
        if (index < keys.Count)
        {
            index--;
            if (index < 0)
            {
                switch (this.preWrapMode)
                {
                    case WrapMode.Default:
                    case WrapMode.Once:
                    case WrapMode.ClampForever:
                        return keys[0].value;
                    default:
                        Debug.LogError("Unsupported preWrapMode: " + this.preWrapMode);
                        return 0;
                }
            }
            return keys[index].value;
        }
        switch (this.postWrapMode)
        {
            case WrapMode.Default:
            case WrapMode.Once:
            case WrapMode.ClampForever:
                return keys[keys.Count - 1].value;
            default:
                Debug.LogError("Unsupported postWrapMode: " + this.postWrapMode);
                return 0;
        }
    }

    /// <summary>
    /// Replaces the key that has the same time, or inserts the new key at the complement of the
    /// negative search result so the order holds. Either way it returns the key's final index.
    /// </summary>
    public int AddKey(IntegerKeyframe key)
    {
        int index = keys.BinarySearch(key, this);
        if (index >= 0)
        {
            keys[index] = key;
        }
        else
        {
            index = ~index;
            keys.Insert(index, key);
        }
        return index;
    }

    public void ClearKeys()
    {
        keys.Clear();
    }

    public int keyCount
    {
        get
        {
            return keys.Count;
        }
    }

    public int GetKeyValue(int i)
    {
        return keys[i].value;
    }

    public int GetKeyTime(int i)
    {
        return keys[i].time;
    }

    /// <summary>
    /// The infinite in-tangent makes each key a step rather than a slope. With isFixedPoint set,
    /// time and value pass through FxMath.ToFloat; otherwise the integers are used as floats
    /// directly.
    /// </summary>
    public AnimationCurve ToAnimationCurve(bool isFixedPoint)
    {
        AnimationCurve acurve;
        Keyframe[] frames = new Keyframe[keys.Count];

        if (isFixedPoint)
        {
            for (int i = 0; i < keys.Count; i++)
            {
                frames[i] = new Keyframe(FxMath.ToFloat(keys[i].time), FxMath.ToFloat(keys[i].value), Mathf.Infinity, 0f);
            }
        }
        else
        {
            for (int i = 0; i < keys.Count; i++)
            {
                frames[i] = new Keyframe(keys[i].time, keys[i].value, Mathf.Infinity, 0f);
            }
        }

        acurve = new AnimationCurve(frames);
        acurve.preWrapMode = this.preWrapMode;
        acurve.postWrapMode = this.postWrapMode;
        return acurve;
    }

    /// <summary>
    /// Rounds the raw float time and value up, so a key at 1.2 lands on 2. Source keys that round
    /// to the same time collapse into one, and the later key's value wins through AddKey.
    /// </summary>
    public void FromAnimationCurve(AnimationCurve src)
    {
        keys.Clear();

        for (int i = 0; i < src.keys.Length; i++)
        {
            AddKey(Mathf.CeilToInt(src.keys[i].time), Mathf.CeilToInt(src.keys[i].value));
        }

        preWrapMode = src.preWrapMode;
        postWrapMode = src.postWrapMode;
    }
}
