// Stand-in for the TouchScript input library: RotationTool only names this namespace, and a namespace is
// seen from another assembly only through a type in it, so it holds one bare type.
namespace TouchScript.Gestures.TransformGestures
{
    public class TransformGesture { }
}
