/// <summary>
/// The light's follower: the same as the camera's, under its own type so each is found apart.
/// </summary>
public class FollowCam1 : FollowCam
{
}
