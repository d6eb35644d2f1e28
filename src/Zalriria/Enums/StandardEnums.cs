/*
 * Option enums for picking an axis, a string-matching mode, and alignment or reference targets.
 */
namespace Zalriria.Enums
{
    public enum Axis
    {
        X,
        Y,
        Z
    }
    ;

    public enum PartialString
    {
        Identical,
        StartsWith,
        Contains,
        EndsWith,
    }

    ;

    /// <summary>
    /// Alignment and Reference list the same thirteen members in the same order, so equal names
    /// share equal underlying int values.
    /// </summary>
    public enum Alignment
    {
        xLeft,
        xCenter,
        xRight,
        OnTheSpot,
        yTop,
        yMiddle,
        yBottom,
        zFront,
        zBack,
        zMiddle,
        xSize,
        ySize,
        zSize
    }

    ;

    // enumeration and scalability for reference selection
    public enum Reference
    {
        xLeft,
        xCenter,
        xRight,
        OnTheSpot,
        yTop,
        yMiddle,
        yBottom,
        zFront,
        zBack,
        zMiddle,
        xSize,
        ySize,
        zSize
    }

    ;
}
