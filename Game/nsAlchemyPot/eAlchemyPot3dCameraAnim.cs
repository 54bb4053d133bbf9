namespace nsAlchemyPot
{
/// <summary>
/// Animations of the alchemy pot's 3D camera (the free mode plays the same ones by number).
/// </summary>
public enum eAlchemyPot3dCameraAnim
{
	MODEL_COMING = 0,
	MODEL_OUTING = 1,
}
}
