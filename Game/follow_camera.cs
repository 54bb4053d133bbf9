/// <summary>
/// Empty static class that declares no members.
/// </summary>
public static class follow_camera {

}
