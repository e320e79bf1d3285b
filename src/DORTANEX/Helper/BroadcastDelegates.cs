/*
 * The delegates of the animation and camera event broadcasters.
 */
namespace DORTANEX.Helper
{
	public delegate void AnimationBroadcast( string withVal );
	public delegate void CameraBroadcast();
}
