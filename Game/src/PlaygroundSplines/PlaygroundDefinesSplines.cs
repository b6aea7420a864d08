/*
 * Declares the spline mode and Bezier control point mode option enums, each numbered from zero in
 * declared order.
 */
namespace PlaygroundSplines
{
    public enum SplineMode { Vector3, Transform }
    public enum BezierControlPointMode { Aligned, Mirrored, Free }
}
