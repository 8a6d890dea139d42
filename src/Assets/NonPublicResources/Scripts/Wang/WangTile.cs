using UnityEngine;


/// <summary>
/// Defines a single WangTile for subsequent use in pieces activated by the wang tile system.
/// </summary>
public class WangTile : MonoBehaviour
{
	/*  Convenience properties, that may be eliminated someday
	 */
	public WangManager.LeftRightBorderTypes		leftBorder;		//  The border on the left-hand side of the wang tile.
	public WangManager.LeftRightBorderTypes		rightBorder;	//  The border on the right-hand side of the wang tile.
	public WangManager.TopBottomBorderTypes		topBorder;	//  The border on the top side of the wang tile.
	public WangManager.TopBottomBorderTypes		bottomBorder;	//  The border on the bottom side of the wang tile.
	
	/// <summary>
	/// The four border enums above are what the spawning code reads.
	/// </summary>
	public int leftBorderType;												//  Enum mapping for how we test tiles when we spawn them -- Can be 0, 1, 2, and 4 when used in WangTiles.
	public int rightBorderType;												//  Enum mapping for alignment when spawning single-width tiles.
	
	/*  Boolean tracking to see which tiles really need to use the height adjust system.  This determines how a tile will shift up or down
	 */
	public bool canShiftUp = false;
	/// <summary>
	/// canShift values come from setup. shouldShift values are overwritten by WangManager whenever
	/// this tile is considered.
	/// </summary>
	public bool canShiftDown = false;
	public bool shouldShiftUp = false;
	public bool shouldShiftDown = false;
	
	/// <summary>
	/// The full extent along the tile's forward axis; the transform sits at its midpoint, with half
	/// on each side.
	/// </summary>
	public float tileLength = 40.0f;														//  Allows for this information to be easily retrieved.
	
	/// <summary>
	/// The height the next tile is raised or lowered by when it shifts off this one.
	/// </summary>
	public float offsetToTopSurface = 5.0f;													//  Allows for tiles that use height adjust shifting, to know by how much they move.
	
	
	void Start() {
		
		// These checks run only when debug checks are enabled and only report problems, except for
		// the bottom-border reset.
		if( ExecutionGlobals.DoDebugChecks ) {
			if( leftBorder == WangManager.LeftRightBorderTypes.Empty ) {
				print("Error - WangTile: '" + gameObject.name + "' has lacks a valid definition for its left border" );
			}
			if( rightBorder == WangManager.LeftRightBorderTypes.Empty ) {
				print("Error - WangTile: '" + gameObject.name + "' has lacks a valid definition for its right border" );
			}
			if( topBorder == WangManager.TopBottomBorderTypes.Empty ) {
				print("Error - WangTile: '" + gameObject.name + "' has lacks a valid definition for its top border" );
			}
			if( bottomBorder == WangManager.TopBottomBorderTypes.Empty ) {
				print("Error - WangTile: '" + gameObject.name + "' has lacks a valid definition for its bottom border" );
			}
			
			// A tile may be open on at most one of top and bottom. If both are, the bottom becomes
			// solid.
			if( topBorder != WangManager.TopBottomBorderTypes.None && bottomBorder != WangManager.TopBottomBorderTypes.None) {
				print("Error - WangTile: '" + gameObject.name + "' has gaps in top AND bottom borders. Invalid. Defaulting to solid bottom.");
				bottomBorder = WangManager.TopBottomBorderTypes.None;
			}
		}
	}
	
	
}
