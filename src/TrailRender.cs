/*
 * Draws a trail line through the world positions of PointTargets, with each vertex lagging further
 * behind its target the higher its index. Start creates the LineRenderer and lays the vertices in
 * a row behind the first target; Update then eases each vertex toward its target every frame, and
 * the ShowAutopilot message turns the component on or off.
 */
using UnityEngine;
public class TrailRender : MonoBehaviour
{
    public Transform[] PointTargets;
    public Material lineMaterial;
    protected LineRenderer lineRenderer;
    private Vector3[] PointsPosition;
    private int pointCount = 8;
    public float timeDelay = 0.3f;

    public float lineWidthStart = 2.5f;
    public float lineWidthEnd = 2.5f;
    int j;
    private float interval = 0.08f;
    private float updateInterval = 0.08f;
    private Vector3[] vector3s = new Vector3[4];

    // Use this for initialization 
    void Start()
    {
        Messenger<bool>.AddListener("ShowAutopilot", Autopilot);
        lineRenderer = (LineRenderer)gameObject.AddComponent("LineRenderer");
        // The default of 8 is replaced by the target count, which must be at least one, since
        // PointTargets[0] is read next.
        pointCount = PointTargets.Length;
        lineRenderer.material = lineMaterial; //设置尾气特效材质 
        lineRenderer.SetWidth(lineWidthStart, lineWidthEnd);
        lineRenderer.SetVertexCount(pointCount);
        lineRenderer.useWorldSpace = true;

        PointsPosition = new Vector3[pointCount];
        // Spacing is the distance from the first to the last target divided by the count; for 8
        // targets 16 apart, vertex i starts 2·i behind the first target along z.
        float midValue = Vector3.Distance(PointTargets[0].position, PointTargets[pointCount - 1].position) / pointCount;
        for (int i = 0; i < pointCount; i++)
        {
            PointsPosition[i] = new Vector3(PointTargets[0].position.x, PointTargets[0].position.y, PointTargets[0].position.z - midValue * i);
            lineRenderer.SetPosition(i, PointsPosition[i]); //设置点的位置 
        }
    }

    void Update()
    {
        for (j = 0; j < pointCount; j++)
        {
            // Smoothing time grows with the index, so vertex 0 follows its target most closely and
            // later vertices trail further behind.
            PointsPosition[j] = MoveUpdate(PointsPosition[j], PointTargets[j].position, timeDelay * j);
            lineRenderer.SetPosition(j, PointsPosition[j]);
        }
    }

    void OnDestroy()
    {
        Messenger<bool>.RemoveListener("ShowAutopilot", Autopilot);
    }

    void OnEnable()
    {
        // Checked because OnEnable runs before Start has created the LineRenderer.
        if (lineRenderer)
        {
            lineRenderer.enabled = true;
        }
    }

    void OnDisable()
    {
        if (lineRenderer)
        {
            lineRenderer.enabled = false;
        }
    }

    void Autopilot(bool autopilot_not)
    {
        if (autopilot_not == false)
        {
            this.enabled = false;
        }
        else
        {
            this.enabled = true;
        }
    }


    public Vector3 MoveUpdate(Vector3 prePosition, Vector3 position, float timeDelay)
    {
        // With timeDelay 0.3, vertex 3 gets a smoothing time of 0.3·3·0.05 = 0.045 seconds.
        timeDelay = timeDelay * 0.05f;
        vector3s[0] = vector3s[1] = prePosition;
        vector3s[1] = position;
        // The velocity in vector3s[2] is shared by every vertex, since all calls use the same
        // array.
        vector3s[3].x = Mathf.SmoothDamp(vector3s[0].x, vector3s[1].x, ref vector3s[2].x, timeDelay);
        vector3s[3].y = Mathf.SmoothDamp(vector3s[0].y, vector3s[1].y, ref vector3s[2].y, timeDelay);
        vector3s[3].z = Mathf.SmoothDamp(vector3s[0].z, vector3s[1].z, ref vector3s[2].z, timeDelay);
        prePosition = vector3s[3];
        return prePosition;
    }


}
