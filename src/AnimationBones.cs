/// <summary>
/// Holds fixed skeleton bone names as read-only string properties; Ball is looked up to locate the
/// player's ball bone, and the nested BallBones class groups a second set of names.
/// </summary>
public static class AnimationBones
{
    public static string Head         { get { return "head"; } }
    public static string Torso        { get { return "body"; } }
    public static string Forearm_Left { get { return "forearm_L"; } }
    public static string Ball         { get { return "ball"; } }
    public static string BasketBall   { get { return "REfBall"; } }

    public static class BallBones
    {
        public static string Ball         { get { return "ball"; } }
        public static string Empty        { get { return "empty"; } }
    }
}
