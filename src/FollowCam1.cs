/// <summary>
/// The light's follower, the same as the camera's. A FollowCam lookup matches it too, so the
/// scene holds the camera first.
/// </summary>
public class FollowCam1 : FollowCam
{
}
