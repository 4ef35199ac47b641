/*
 * Records capsule casts as scene objects so they can be inspected and drawn as gizmos afterwards.
 * PhysicsDebugger keeps a fixed-size pool of CapsuleCastQuery components under two child holders:
 * an inactive holder for idle queries and an active holder for used ones. GetNextQuery hands out
 * pool entries in a ring, and GetQuery reads them back oldest first. Each query runs the real
 * physics cast, stores its inputs, results and timing, and draws the capsule path, coloured red
 * where it hit.
 */
using UnityEngine;

/// <summary>
/// One recorded capsule cast; the fields keep the latest call's inputs, results and time stamps for
/// gizmo drawing.
/// </summary>
[System.Serializable]
public class CapsuleCastQuery : UnityEngine.MonoBehaviour
{
    public float fixedTime;
    public float realTime;
    public int frame;

    public Vector3 point1;
    public Vector3 point2;
    public float radius;
    public Vector3 direction;
    public bool hit;
    public RaycastHit[] hitList;
    public float distance;
    public int layerMask;
    public Color startColor = Color.blue;
    public Color endColor = Color.green;

    /// <summary>
    /// Runs the cast, then stores the single hit info as a one-element hitList even when nothing
    /// was hit; DrawGizmos only reads hitList when hit is true.
    /// </summary>
    public bool Cast(Vector3 pPoint1, Vector3 pPoint2, float pRadius, Vector3 pDirection, out RaycastHit pHitInfo, float pDistance, int pLayerMask)
    {   
        hit = Physics.CapsuleCast(pPoint1, pPoint2, pRadius, pDirection, out pHitInfo, pDistance, pLayerMask);

        fixedTime = Time.fixedTime;
        realTime = Time.realtimeSinceStartup;
        frame = Time.frameCount;
        point1 = pPoint1;
        point2 = pPoint2;
        radius = pRadius;
        direction = pDirection;
        hitList = new RaycastHit[] { pHitInfo };
        distance = pDistance;
        layerMask = pLayerMask;

        return hit;
    }

    public RaycastHit[] CastAll(Vector3 pPoint1, Vector3 pPoint2, float pRadius, Vector3 pDirection, float pDistance, int pLayerMask)
    {
        // hit is derived from whether any hits came back, so an empty array counts as a miss.
        hitList = Physics.CapsuleCastAll(pPoint1, pPoint2, pRadius, pDirection, pDistance, pLayerMask);
        hit = hitList.Length > 0;

        fixedTime = Time.fixedTime;
        realTime = Time.realtimeSinceStartup;
        frame = Time.frameCount;
        point1 = pPoint1;
        point2 = pPoint2;
        radius = pRadius;
        direction = pDirection;
        distance = pDistance;
        layerMask = pLayerMask;

        return hitList;
    }

    public void OnDrawGizmos()
    {
        DrawGizmos(false);
    }

    public void OnDrawGizmosSelected()
    {
        DrawGizmos(true);
    }

    /// <summary>
    /// Draws the start capsule, the swept path as lines from both end points, the end capsule, and
    /// a normal ray and a half-radius sphere at each hit point. A hit replaces the configured
    /// colours with dark-to-bright red.
    /// </summary>
    private void DrawGizmos(bool pSelected)
    {
        Color endHitColor = endColor;
        Color startHitColor = startColor;

        if (hit)
        {
            startHitColor = new Color(.3f, 0f, 0f, 1f);
            endHitColor = new Color(1f, 0f, 0f, 1f);
        }

        Gizmos.color = startHitColor;
        PhysicsDebugger.DrawCapsuleGizmo(point1, point2, radius);

        // The path is split into roughly radius-long segments, at least one. For example, distance
        // 5 with radius 0.5 gives 10 segments, each tinted by the lerp at its far end.
        int iterations = Mathf.Max(1, Mathf.RoundToInt(distance / radius));
        Vector3 dis = direction * distance;

        for (int i = 0; i < iterations; i++)
        {
            float start = i / (float)iterations;
            float end = (i + 1) / (float)iterations;
            Gizmos.color = Color.Lerp(startHitColor, endHitColor, end);

            Gizmos.DrawLine(point1 + (start * dis), point1 + (end * dis));
            Gizmos.DrawLine(point2 + (start * dis), point2 + (end * dis));
        }

        Gizmos.color = endHitColor;
        PhysicsDebugger.DrawCapsuleGizmo(point1 + dis, point2 + dis, radius);

        if (hit)
        {
            Gizmos.color = Color.red;

            for (int i = 0; i < hitList.Length; i++)
            {
                Gizmos.DrawRay(hitList[i].point, hitList[i].normal * 3f);
                Gizmos.DrawSphere(hitList[i].point, radius / 2f);
            }
        }
    }
}

/// <summary>
/// Owns the query pool and its ring bookkeeping: queryPos is the next slot to hand out, queryCount
/// how many have been handed out since the last reset.
/// </summary>
public class PhysicsDebugger : UnityEngine.MonoBehaviour
{
    public int maxQueryCount { get { return _maxQueryCount; } }
    [HideInInspector]
    public Transform _transform;
    [HideInInspector]
    [SerializeField]
    private Transform activeQueries;
    [HideInInspector]
    [SerializeField]
    private Transform inactiveQueries;
    [HideInInspector]
    [SerializeField]
    public int queryPos;
    [SerializeField]
    [HideInInspector]
    public int queryCount;
    [HideInInspector]
    [SerializeField]
    private int _maxQueryCount = 4;
    [Header("~ Settings ~")]
    public bool enableHistory = true;

    /// <summary>
    /// Always exactly _maxQueryCount long after SetMaxQueries; GetQuery indexes it modulo its
    /// length.
    /// </summary>
    private CapsuleCastQuery[] queries;

    private void Awake()
    {
        _transform = this.transform;
        queryPos = 0;
        queryCount = 0;

        activeQueries = new GameObject("Active Queries").transform;
        activeQueries.parent = _transform;

        inactiveQueries = new GameObject("Inactive Queries").transform;
        inactiveQueries.parent = _transform;
        // Deactivating this holder switches off the whole subtree, so idle queries sit there
        // inert.
        inactiveQueries.gameObject.SetActive(false);

        queries = new CapsuleCastQuery[0];
        // queries starts empty so SetMaxQueries creates every pool entry fresh.
        SetMaxQueries(maxQueryCount);
    }

    /// <summary>
    /// Hands out slots in ring order, wrapping to 0 once queryPos reaches the pool size. It moves
    /// the chosen query under the active holder and renames it with the current frame number.
    /// </summary>
    private CapsuleCastQuery GetNextQuery()
    {
        if (queryPos >= maxQueryCount)
        {
            queryPos = 0;
        }
        else
        {
            queryCount++;
        }

        queries[queryPos].transform.parent = activeQueries;
        queries[queryPos].name = "Query " + Time.frameCount;

        return queries[queryPos++];
    }

    public CapsuleCastQuery GetQuery(int pIndex)
    {
        // Maps pIndex 0 to the oldest handed-out query. With 4 slots after four GetNextQuery
        // calls, queryPos 4 and queryCount 4 give (4 - 4 + 0 + 4) % 4 = 0; adding queries.Length
        // keeps the dividend non-negative.
        return queries[(queryPos - queryCount + pIndex + queries.Length) % queries.Length];
    }

    /// <summary>
    /// Forwards straight to Physics without recording anything into the pool.
    /// </summary>
    public bool CapsuleCast(Vector3 pPoint1, Vector3 pPoint2, float pRadius, Vector3 pDirection, out RaycastHit pHitInfo, float pDistance, int pLayerMask)
    {
        return Physics.CapsuleCast(pPoint1, pPoint2, pRadius, pDirection, out pHitInfo, pDistance, pLayerMask);
    }

    public RaycastHit[] CapsuleCastAll(Vector3 pPoint1, Vector3 pPoint2, float pRadius, Vector3 pDirection, float pDistance, int pLayerMask)
    {
        return Physics.CapsuleCastAll(pPoint1, pPoint2, pRadius, pDirection, pDistance, pLayerMask);
    }

    /// <summary>
    /// Shrinking destroys the surplus query objects; growing creates new GameObjects with a
    /// CapsuleCastQuery. Existing entries keep their slot, all entries return to the inactive
    /// holder, and the ring position and count are reset.
    /// </summary>
    public void SetMaxQueries(int pQueries)
    {
        if (pQueries < queries.Length)
        {
            for (int i = pQueries; i < queries.Length; i++)
            {
                Destroy(queries[i].gameObject);
                queries[i] = null;
            }
        }

        CapsuleCastQuery[] queryList = new CapsuleCastQuery[pQueries];

        for (int i = queries.Length; i < queryList.Length; i++)
        {
            queryList[i] = new GameObject().AddComponent<CapsuleCastQuery>();
        }

        for (int i = 0; i < pQueries; i++)
        {
            if (i < queries.Length)
            {
                queryList[i] = queries[i];
            }

            queryList[i].transform.parent = inactiveQueries;
        }

        queries = queryList;
        _maxQueryCount = pQueries;

        queryPos = 0;
        queryCount = 0;
    }

    /// <summary>
    /// Parks every query under the inactive holder and resets the ring, but keeps the pool size and
    /// the recorded data.
    /// </summary>
    public void ClearQueries()
    {
        for (int i = 0; i < queries.Length; i++)
        {
            queries[i].transform.parent = inactiveQueries;
        }

        queryPos = 0;
        queryCount = 0;
    }

    public static void DrawCapsuleGizmo(Vector3 point1, Vector3 point2, float radius)
    {
        Gizmos.DrawWireSphere(point1, radius);
        Gizmos.DrawWireSphere(point2, radius);
        Gizmos.DrawLine(point1, point2);
    }

    public void TestCast()
    {
        Debug.LogError("TEST not defined in code");
    }
}
