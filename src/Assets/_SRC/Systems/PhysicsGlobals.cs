/// <summary>
/// Shared static gravity constant for character movement.
/// </summary>
public class PhysicsGlobals
{
	public static float CharacterGravityConstant = 70.0f;
}
