/*
 * Keeps this object's LineRenderer width proportional to its parent's horizontal scale, both in
 * play mode and in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(LineRenderer))]
public class Road : MonoBehaviour
{
    [SerializeField]
    public float deg = 360f;
    [SerializeField]
    public float radius = 2f;
    [SerializeField]
    public int n = 10;

    public LineRenderer lineRender;
    public Material lineMaterial;

    public const float LINE_WIDTH = 0.2f;

    private Transform mTransform;

    public Transform RoadTFM
    {
        get
        {
            // Caches the transform on first access.
            if (mTransform == null)
            {
                mTransform = transform;
            }
            return mTransform;
        }
    }

    void Start()
    {
        lineRender = GetComponent<LineRenderer>();
    }

    void LateUpdate()
    {
        if (lineRender)
        {
            // Worked example: a parent x-scale of 2 gives a width of 2 × 0.2 = 0.4, so the line
            // keeps its look as the parent is scaled.
            lineRender.widthMultiplier = RoadTFM.parent.localScale.x * LINE_WIDTH;
        }
    }
}
