public class ExecutionGlobals  
{
	public static bool ShowWarnings; // All Console messages that don't result in halting
	public static bool ShowFPS; // Shows Framerate
	
	/// <summary>
	/// Only this flag starts on; the others default to false.
	/// </summary>
	public static bool DoDebugChecks = true;
}
