using UnityEngine;
using System.Collections;



/// <summary>
/// Used to generate each level.  Essentially, this doesn't do much but move off-screen tiles into place.
/// </summary>
public class WangManager : MonoBehaviour
{	
	//==============================================//
	//==================   Enums   =================//
	//==============================================//
	#region Enums
	
		public enum LeftRightBorderTypes {
			/// <summary>
			/// Empty is the default value for an unset field and means unspecified;
			/// GetTileForBounds treats it as "match anything".
			/// </summary>
			Empty = 0,
			BottomOpen,
			TopOpen,
		};
	
		/// <summary>
		/// None means a solid edge, while Empty means unspecified and acts as a wildcard when
		/// matching.
		/// </summary>
		public enum TopBottomBorderTypes {
			Empty = 0,
			None,
			LeftOpen,
			RightOpen,
		};
	
	#endregion

	
	
	//==============================================//
	//==============   Singleton Setup   ==============//
	//==============================================//
	#region Singleton Setup
	
		private static WangManager singleton = null;
		/// <summary>
		/// Set in Awake, so it is available from any Start; if several managers exist, the last one
		/// to wake wins.
		/// </summary>
		public static WangManager Singleton {
			get {
				return singleton;
			}
		}
	
	#endregion

	
	
	//==============================================//
	//============  Unity Inspector Values  ===========//
	//==============================================//
	#region Unity Inspector Values
	
		public  string[]		wangTileTypes;				//  The names of the prefabs used in the pools to spawn Wang tiles.
		public  string			firstTileType;				//  The name of the first prefab to spawn when the manager starts.
		public  string			firehouseTileType;			//  The name of the firehouse prefab spawned when it's time for the player to enter the firehouse.
		public  string			choiceHallwayTileType;		//  The name of the choice hallway prefab spawned when it's time for the player to make a choice.
		
		public	Vector3			firstTilePositionOffset = new Vector3( 0, 0, 0 );		//  An offset from the player position where the first tile will spawn.
		
		public  GameObject		playerObj;					//  The player (spawns based on this position).
		public  GameObject		sideScrollingCameraObj;		//  Each side-scrolling camera region checks itself against this camera's position and location.
	
	#endregion
	
	
	
	//==============================================//
	//======================  Vars  ================//
	//==============================================//
	#region Vars
	
		public  string 			wangTilePool = "Wang Tiles";//  The name of the spawn pool where the prefabs live.
		
		/// <summary>
		/// Same order as wangTileTypes; names that are not found in the pool leave a null slot,
		/// which GetTileForBounds skips.
		/// </summary>
		private	WangTile[] 		wangTilePrefabs;			//  Keeps a reference to each prefab used to spawn tiles (gotten from the Spawn Pools).
		private	WangTile		wangTileFirstPrefab;		//  Keeps a reference to the first Wang tile spawned.
		private	WangTile		wangTileFirehousePrefab;	//  Keeps a reference to the firehouse Wang tile.
		private WangTile		wangTileChoiceHallwayPrefab;//  Keeps a reference to the choice hallway tile.
		
		private	const	int		spawnedTileRadius = 1; 		//  The number of tiles that should be spawned behind and in front of the tile the player is standing on.
		/// <summary>
		/// Holds 2 * spawnedTileRadius + 1 slots: slot 0 is behind the player, slot 1 is the tile
		/// the player is on, and slot 2 is ahead.
		/// </summary>
		private	WangTile[]		spawnedTiles = new WangTile[3];	//  Keeps a reference to each tile spawned to the scene for easy maniuplation.
		
		/// <summary>
		/// Counts down in Update and is clamped to exactly 0, which is the signal that the
		/// firehouse is due.
		/// </summary>
		private float		timeToFirehouse;			//  The amount of time until the player should have enough time to reach the firehouse.
		private bool		firehouseSpawned = false;	//  Keeps track so that the firehouse can only be spawned once.
		private bool		choiceHallwaySpawned = false;	//  Keeps track so the hallway containing the choice is spawned correctly.
	
	#endregion
	
	
	
	//==============================================//
	//==============   C# Functions   ==============//
	//==============================================//
	#region C# Functions
	
		// Use this for initialization
		void Start() {
			if( wangTileTypes == null || wangTileTypes.Length == 0 || firstTileType == string.Empty ) {
				print("Error - WangManager: No Wang tiles specified into WangManager. Results will be catastrophically inconsistent.");
				return;
			}
			
			// Start runs after every Awake, so HazardManager.Singleton is expected to be set by
			// this point.
			timeToFirehouse = HazardManager.Singleton.CurLevelLength;
			InitializeTilePrefabs();
			InitializeSpawnedTiles();
		}
	
		// Update is called once per frame
		void Update () {;
			// Once less than one frame's time is left, this snaps to 0 instead of going negative;
			// for example, 0.01 left with a delta of 0.016 gives 0.
			float safeTimeToFirehouse = Time.deltaTime;
			timeToFirehouse -= Time.deltaTime;
			if( timeToFirehouse <= safeTimeToFirehouse ) {
				timeToFirehouse = 0.0f;
			}
			
			UpdateTileArray();
		}
		
		void OnDestroy() {
			ClearTileArray();	
		}
	
	#endregion
		
		
	
	//==============================================//
	//================  Functions  =================//
	//==============================================//
	#region Functions
		
		#region Helper
		
			private void Awake() {
				singleton = this;
			}
		
		#endregion

		
		#region Initializer Functions
		
			/// <summary>
			/// Get references to each wang tile prefab stored in the spawn pool.
			/// </summary>
			private void InitializeTilePrefabs() {
				SpawnPool spawnPool = null;
				PoolManager.Pools.TryGetValue( wangTilePool, out spawnPool );
				if( spawnPool == null ) {
					print("Error - WangManager's given spawn pool of '" + wangTilePool + "' can not be found. Bad stuff is about to happen.");
					return;
				}
				
				PrefabsDict prefabDict = spawnPool.prefabs;
				wangTilePrefabs = new WangTile[wangTileTypes.Length];
				for( int i = 0; i < wangTileTypes.Length; i++ ) {
					Transform prefabTransform = null;
					prefabDict.TryGetValue( wangTileTypes[i], out prefabTransform );
					if( prefabTransform != null ) {
						WangTile wangTile = prefabTransform.gameObject.GetComponent<WangTile>();
						if( wangTile != null ) {
							wangTilePrefabs[i] = wangTile;
						}
					}
				}
				
				// Grab the starting tile.
				Transform firstTileTransform = spawnPool.prefabs[firstTileType];
				if( firstTileTransform ) {
					wangTileFirstPrefab = firstTileTransform.gameObject.GetComponent<WangTile>();
				}
				firstTileTransform = spawnPool.prefabs[firehouseTileType];
				if( firstTileTransform ) {
					wangTileFirehousePrefab = firstTileTransform.gameObject.GetComponent<WangTile>();
				}
				firstTileTransform = spawnPool.prefabs[choiceHallwayTileType];
				if( firstTileTransform ) {
					wangTileChoiceHallwayPrefab = firstTileTransform.gameObject.GetComponent<WangTile>();
				}
			}
			
			/// <summary>
			/// Initializes the spawned tiles, using the first tile specified and checking for which tiles should go before and after for the first update iteration.
			/// </summary>
			private void InitializeSpawnedTiles() {
				// Any tiles still held are returned to the pool before the array is refilled.
				ClearTileArray();
	
				for( int i = 0; i < spawnedTiles.Length; i++ ) {
					// Ignore before the requested tile (as long as another one doesn't exist before it).
					if( i < spawnedTileRadius ) {
						spawnedTiles[i] = null;
					}
					else {
						bool shouldSpawnFirstTile = false;
						if( i == 0 || spawnedTiles[i-1] == null ) {
							shouldSpawnFirstTile = true;
						}
						
						ReplaceTileAtIndex( i, shouldSpawnFirstTile, false, false );
					}
				}
			}
		
		#endregion

		#region Update Functions
		
			/// <summary>
			/// Depending on the player's position and current absolute tile, we might un spawn some tiles and spawn others.
			/// </summary>
			private void UpdateTileArray() {
				
				SpawnPool spawnPool = null;
				PoolManager.Pools.TryGetValue( wangTilePool, out spawnPool );
				if( spawnPool == null ) {
					print("Error - WangManager's given spawn pool of '" + wangTilePool + "' can not be found. Bad stuff is about to happen.");
					return;
				}
			
				// The array shifts only after the player is at least half a tile from the centre
				// tile's pivot. With a tileLength of 40 that is 20 units.
				Vector3 relativePosition = playerObj.transform.position - spawnedTiles[spawnedTileRadius].transform.position;
				if( relativePosition.magnitude >= spawnedTiles[spawnedTileRadius].tileLength/2.0f ) {
					float dotResult = Vector3.Dot( relativePosition, spawnedTiles[spawnedTileRadius].transform.forward );
					// The player must be past the centre tile along its forward axis. If nothing
					// is ahead, as after the choice hallway, the array never shifts again.
					if( dotResult <= 0.0f || spawnedTiles[spawnedTileRadius+1] == null ) {
						return;
					}
					
					if( spawnedTiles[0] != null ) {
						// The tile that drops out of slot 0 goes back to the pool before its
						// reference is overwritten.
						spawnPool.Despawn( spawnedTiles[0].gameObject.transform );
					}
					
					// Sort former B.2 through C tiles into A through B.
					for( int i = 1; i < spawnedTiles.Length; i++ ) {
						spawnedTiles[i-1] = spawnedTiles[i];
					}
					
					// Make way for B.1 as it will spawn after.
					spawnedTiles[spawnedTiles.Length-1] = null;
					
					//  Spawn the correct tile next--if the level is over, spawn the firehouse and then the choice hallway.
					bool shouldSpawnFirehouse = false;
					bool shouldSpawnChoiceHallway = false;
					
					// The firehouse comes first, the choice hallway on the next shift, and nothing
					// after that.
					if( timeToFirehouse <= 0f ) {
						if( !firehouseSpawned ) {
							shouldSpawnFirehouse = true;
						}
						else if( !choiceHallwaySpawned ) {
							shouldSpawnChoiceHallway = true;
						}
					}
					
					//  Don't spawn more tiles after the choice hallway is spawned.
					if( !choiceHallwaySpawned ) {
						ReplaceTileAtIndex( spawnedTiles.Length-1, false, shouldSpawnFirehouse, shouldSpawnChoiceHallway );
					}
				}
			}
			
			/// <summary>
			/// Replaces a tile that exists in the list, attaching to the end of the previous tile.
			/// Checks for empty spaces and spawns the closest adjacent tile that matches up.
			/// </summary>
			private void ReplaceTileAtIndex( int index, bool useFirstTile = false, bool useFirehouseTile = false, bool useChoiceHallwayTile = false ) {
				
				SpawnPool spawnPool = null;
				PoolManager.Pools.TryGetValue( wangTilePool, out spawnPool );
				if( spawnPool == null ) {
					print("Error - WangManager's given spawn pool of '" + wangTilePool + "' can not be found. Bad stuff is about to happen.");
					return;
				}
			
				// Slot 0 has no earlier tile to attach to.
				if( index == 0 ) {
					return; // We can't replace a previous tile.
				}
				
				Vector3 nextPosition;
				Quaternion nextRotation;
				
				//==========  Position and Rotation  ==========//
				if( useFirstTile ) {
					// The first tile is placed at the player, not chained. Slot index-1 is null in
					// this case, so the half-length step further down is skipped.
					nextPosition = playerObj.transform.position + firstTilePositionOffset;
					nextRotation = playerObj.transform.rotation;
				}
				else {
					// Moving the previous tile's centre forward by half its length gives its front
					// edge.
					nextPosition = spawnedTiles[index-1].transform.position;
					nextPosition += spawnedTiles[index-1].transform.forward * ( spawnedTiles[index-1].tileLength / 2.0f );
					nextRotation = spawnedTiles[index-1].transform.rotation;
				}
				
				WangTile wangPrefab = null;
				if( useFirstTile ) {
					wangPrefab = wangTileFirstPrefab;
				}
				else {
					//==========  Find a WangTile Prefab to Spawn  ==========//
					bool spawnHazardzoneTile = false;
					if( useFirehouseTile ) {
						wangPrefab = wangTileFirehousePrefab;
						// The prefab's shift flags are written directly onto the prefab component,
						// so they reflect the most recent selection.
						firehouseSpawned = true;	//  Make sure we don't try to spawn this again.
						spawnHazardzoneTile = true;	//  All other tiles should shift from this one.
					}
					else if( useChoiceHallwayTile ) {
						wangPrefab = wangTileChoiceHallwayPrefab;
						choiceHallwaySpawned = true;	//  Make sure we don't try to spawn this again.
						spawnHazardzoneTile = true;		//  All other tiles should shift from this one.
					}
					else if( index == spawnedTiles.Length-1 || spawnedTiles[index+1] == null ) {
						wangPrefab = GetTileForBounds( spawnedTiles[index-1].rightBorder, LeftRightBorderTypes.Empty );
					}
					else {
						wangPrefab = GetTileForBounds( spawnedTiles[index-1].rightBorder, spawnedTiles[index+1].leftBorder, TopBottomBorderTypes.Empty, TopBottomBorderTypes.Empty);
					}
					
					// Firehouse and hallway tiles ignore their own flags. They rise only when the
					// previous tile ends TopOpen.
					if( spawnHazardzoneTile ) {		//  Override any shifting for the hazardzone.
						wangPrefab.shouldShiftUp = false;
						wangPrefab.shouldShiftDown = false;
						
						if( spawnedTiles[index-1].rightBorder == LeftRightBorderTypes.TopOpen ) {
							wangPrefab.shouldShiftUp = true;
						}
					}
					
					//  Shift the next position as necessary.
					if( wangPrefab.shouldShiftUp ) {
						// The vertical step uses the previous tile's offsetToTopSurface, not that
						// of the tile being spawned.
						nextPosition.y += spawnedTiles[index-1].offsetToTopSurface;
					}
					else if( wangPrefab.shouldShiftDown ) {
						nextPosition.y -= spawnedTiles[index-1].offsetToTopSurface;
					}
				}
				
				if( spawnedTiles[index-1] != null ) {
					// Moving forward by half the new tile's length puts its centre past the front
					// edge. For example, a previous tile at z 0 with length 40 and a new tile of
					// length 40 gives z 40.
					nextPosition += spawnedTiles[index-1].transform.forward * (wangPrefab.tileLength / 2.0f);
				}
				
				GameObject tileObject = spawnPool.Spawn( wangPrefab.gameObject.transform, nextPosition, nextRotation ).gameObject;
				spawnedTiles[index] = tileObject.GetComponent<WangTile>();
				
				//  Make sure that all SideScrollingCameraRegions have a camera assigned.
				SideScrollingCameraRegion[] sideRegions = tileObject.GetComponentsInChildren<SideScrollingCameraRegion>();
				for( int i = 0; i < sideRegions.Length; i++ ) {
					sideRegions[i].SetTargetCamera( sideScrollingCameraObj );
				}
			}
			
			/// <summary>
			/// Clears the tile array.  No garbage collection is run on the other things.
			/// </summary>
			private void ClearTileArray() {
				// Slots are always nulled; tiles are despawned only if the pool can still be
				// found.
				SpawnPool spawnPool = null;
				PoolManager.Pools.TryGetValue( wangTilePool, out spawnPool );
				
				for( int i = 0; i < spawnedTiles.Length; i++ ) {
					if( spawnPool != null && spawnedTiles[i] != null ) {
						spawnPool.Despawn( spawnedTiles[i].gameObject.transform );
					}
					spawnedTiles[i] = null;
				}
			}
		
		#endregion
		
		
		#region Helpers
		
			
			/// <summary>
			/// Look through all of the Wang Tiles and retrieve one that fits the given borders.
			/// </summary>
			/// <returns>
			/// The tile for bounds.
			/// </returns>
			/// <param name='leftBorder'>
			/// Left border.
			/// </param>
			/// <param name='rightBorder'>
			/// Right border.
			/// </param>
			/// <param name='topBorder'>
			/// Top border.
			/// </param>
			/// <param name='bottomBorder'>
			/// Bottom border.
			/// </param>
			WangTile GetTileForBounds( LeftRightBorderTypes leftBorder, LeftRightBorderTypes rightBorder, TopBottomBorderTypes topBorder = TopBottomBorderTypes.Empty, TopBottomBorderTypes bottomBorder = TopBottomBorderTypes.Empty) {
				// Any border passed as Empty matches everything. Returns null when no prefab fits.
				ArrayList possibleTiles = new ArrayList();
				
				//  Look through all prefabs to find the correct left border.
				for( int i = 0; i < wangTilePrefabs.Length; i++ ) {
					if( wangTilePrefabs[i] == null ) {
						continue;
					}
					
					// The flags are reset on every prefab each call, so only tiles chosen by this
					// query carry a shift.
					wangTilePrefabs[i].shouldShiftUp = false;
					wangTilePrefabs[i].shouldShiftDown = false;
					if( leftBorder == LeftRightBorderTypes.Empty || wangTilePrefabs[i].leftBorder == leftBorder ) {
						possibleTiles.Add( wangTilePrefabs[i] );
					}
					else if( wangTilePrefabs[i].canShiftUp && leftBorder == LeftRightBorderTypes.TopOpen && wangTilePrefabs[i].leftBorder == LeftRightBorderTypes.BottomOpen ) {
						wangTilePrefabs[i].shouldShiftUp = true;
						possibleTiles.Add( wangTilePrefabs[i] );
					}
					else if( wangTilePrefabs[i].canShiftDown && leftBorder == LeftRightBorderTypes.BottomOpen && wangTilePrefabs[i].leftBorder == LeftRightBorderTypes.TopOpen ) {
						wangTilePrefabs[i].shouldShiftDown = true;
						possibleTiles.Add( wangTilePrefabs[i] );
					}
				}
				
				//  Parse tiles for a correct right border match.
				if( rightBorder != LeftRightBorderTypes.Empty ) {
					for( int i = 0; i < possibleTiles.Count; i++ ) {
						WangTile currentTile = (WangTile)possibleTiles[i];
						if( currentTile.rightBorder != rightBorder ) {
							bool shouldRemove = true;
							
							//  See if this is a swappable end piece.
							if( currentTile.shouldShiftUp && rightBorder == LeftRightBorderTypes.TopOpen && currentTile.rightBorder == LeftRightBorderTypes.BottomOpen ) {
								shouldRemove = false;
							}
							else if( currentTile.shouldShiftDown && rightBorder == LeftRightBorderTypes.BottomOpen && currentTile.rightBorder == LeftRightBorderTypes.TopOpen ) {
								shouldRemove = false;
							}
							
							if( shouldRemove ) {
								// Stepping i back keeps the next element, which slid into position
								// i, from being skipped.
								possibleTiles.RemoveAt(i--); 
							}
						}
					}
				}
				
				if( topBorder != TopBottomBorderTypes.Empty ) {
					for( int i = 0; i < possibleTiles.Count; i++ ) {
						WangTile currentTile = (WangTile)possibleTiles[i];
						if( currentTile.topBorder != topBorder ) {
							possibleTiles.RemoveAt(i--); // Loop is being re-evaluated after this--will not cause a problem.
						}
					}
				}
				
				if( bottomBorder != TopBottomBorderTypes.Empty ) {
					for( int i = 0; i < possibleTiles.Count; i++ ) {
						WangTile currentTile = (WangTile)possibleTiles[i];
						if( currentTile.bottomBorder != bottomBorder ) {
							possibleTiles.RemoveAt(i--); // Loop is being re-evaluated after this--will not cause a problem.
						}
					}
				}
				
				WangTile returnTile = null;
				if( possibleTiles.Count > 0 ) {
					// The integer overload of Random.Range excludes its upper bound, so the index
					// stays within Count.
					returnTile = (WangTile)possibleTiles[ Random.Range(0, possibleTiles.Count) ];
				}
				
				return returnTile;
			}
		
		#endregion

		
	#endregion
}
