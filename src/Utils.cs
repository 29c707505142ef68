/*
 * Static geometry helpers for the bike model: which side of a line a point lies on, whether two
 * segments cross, and the nearest point on a segment. They reuse static scratch vectors, so the
 * vector returned by ProjectionPointOnLine is shared and changes on the next call.
 */
using UnityEngine;

public class Utils {
    private static Vector2D auxProjectionCalc = new Vector2D();
    private static Vector2D auxProjectionResult = new Vector2D();
    private static Vector2D auxProjectionVector1 = new Vector2D();
    private static Vector2D auxProjectionVector2 = new Vector2D();
    private static Vector2D auxTriangleAreaVector1 = new Vector2D();
    private static Vector2D auxTriangleAreaVector2 = new Vector2D();

    public static float CalculateTriangleOrientedArea(Vector2D v1, Vector2D v2, Vector2D v3)
	{
        auxTriangleAreaVector1.Set(v2).Sub(v1);
        auxTriangleAreaVector2.Set(v3).Sub(v2);
		return auxTriangleAreaVector1.Cross(auxTriangleAreaVector2);
	}

    /// <summary>
    /// False only when both ends of one segment lie strictly on the same side of the other
    /// segment's line; a zero product, such as an end touching the line, counts as crossing.
    /// </summary>
    public static bool CheckLinesCrossing(Vector2D l1a, Vector2D l1b, Vector2D l2a, Vector2D l2b)
	{
		if ((CalculateTriangleOrientedArea(l1a, l1b, l2a) * CalculateTriangleOrientedArea(l1a, l1b, l2b) > 0f) || (CalculateTriangleOrientedArea(l2a, l2b, l1a) * CalculateTriangleOrientedArea(l2a, l2b, l1b) > 0f))
		{
			return false;
		}
		return true;
	}

    /// <summary>
    /// Returns the nearest point on the segment. Opposite signs mean the point projects between the
    /// ends; otherwise it is clamped. Example: line (0,0)-(4,0) and point (5,1) give 4 and 20, the
    /// same sign, with x &gt; 0, so the result is (4,0).
    /// </summary>
    public static Vector2D ProjectionPointOnLine(Vector2D point, Vector2D line1, Vector2D line2)
    {
        auxProjectionVector1.Set(line2).Sub(line1);
        auxProjectionVector2.Set(point).Sub(line2);
        float x = auxProjectionVector1.Scalar(auxProjectionVector2);
        auxProjectionVector2.Set(point).Sub(line1);
        if ((auxProjectionVector1.Scalar(auxProjectionVector2) * x) < 0f)
        {
            auxProjectionResult.Set(auxProjectionVector2.Projection_MemoryOptimized(auxProjectionVector1, auxProjectionCalc)).Add(line1);
            return auxProjectionResult;
        }
        if (x > 0f)
        {
            auxProjectionResult.Set(line2);
            return auxProjectionResult;
        }
        auxProjectionResult.Set(line1);
        return auxProjectionResult;
    }
}
