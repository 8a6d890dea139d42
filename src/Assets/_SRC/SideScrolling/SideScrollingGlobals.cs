/// <summary>
/// Shared tuning values for side-scrolling correction: distance and force ranges, plus a
/// pathing-plane tolerance.
/// </summary>
public class SideScrollingGlobals  
{
	public static float minSideScrollingCorrectiveDistance = 0.1f;
	
	public static float maxSideScrollingCorrectiveDistance = 2.0f;
	
	public static float minSideScrollingCorrectiveForce = 5.0f;
	
	public static float maxSideScrollingCorrectiveForce = 20.0f;
    
    public static float pathingPlaneToleranceDistance = 0.1f;
}
