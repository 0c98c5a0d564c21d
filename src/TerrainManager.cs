using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// One terrain tile found by tag; rotationAngle is the object's local Y euler angle.
/// </summary>
public class TerrainTile
{
	public string terrainName;
	public float rotationAngle;
	public GameObject terrainObject;
}


public class TreeInstance
{
	public string treeType;
	public GameObject treeObject;
}


public class TreeGroup
{
	public string treeType;
	public GameObject treesParent;
	public List<TreeInstance> trees = new List<TreeInstance>();
}


public class TerrainSize
{
	public float xSize;
	public float zSize;
	public Vector3 minBounds;
}


/// <summary>
/// A rectangle of tree map pixels. curLoadedPosition_X/Y is the resume cursor, so generation
/// proceeds one sample per call across frames.
/// </summary>
public class TreeChunk
{
	public float avatarCurrentDistance;
	public float chunkSize_XDim;
	public float chunkSize_YDim;
	public float xScaleFactor;
	public float zScaleFactor;
	public float timeUnloaded;
	
	public int imagePosition_X;
	public int imagePosition_Y;
	public int curLoadedPosition_X;
	public int curLoadedPosition_Y;
	
	public bool chunkEnabled;
	public bool chunkGenerated;
	
	public Vector3 chunkPosition;
	public Vector3 chunkCenter;
	public List<TreeInstance> spawnedTrees = new List<TreeInstance>();
}


/// <summary>
/// Per-terrain placement state, found by terrain object reference.
/// </summary>
public class TerrainTreeData
{
	public GameObject terrain;
	public TerrainSize tSize;
	public Texture2D treeMap;
	public Color[] treeMapColors;
	public List<TreeChunk> treeChunks = new List<TreeChunk>();
	public List<TreeGroup> treeGroups = new List<TreeGroup>();
}


/// <summary>
/// Keeps a pool of up to treeSpawnCount instantiated trees parked far away. Pooled trees are moved
/// into chunks near the avatar and returned to the pool when those chunks unload.
/// </summary>
public class TreeManager : MonoBehaviour 
{
	public Texture2D[] treeMaps = new Texture2D[0];
	
	public GameObject[] treePrefabs = new GameObject[0];
	
	// Max distance before we load chunks
	public float chunkLoadMaxDistance = 1000f;
	
	// Max avatar height at which we still load chunks
	public float chunkLoadMaxHeightDistance = 250f;
	
	// Max distance before we unload chunks
	public float chunkUnloadDistance = 1500f;
	
	// Max avatar height before we unload chunks
	public float chunkUnloadHeight = 500f;
	
	// How long to leave the terrain loaded in the scene until we unload it
	public float chunkUnloadDelay = 60f;
	
	// Terrain and tree map extensions
	public string terrainExtension = ".3ds";
	
	// Here we keep track of the terrains and their data (tree types, tree object positions,
	// tree parent objects, etc)
	public List<TerrainTile> terrains = new List<TerrainTile>();
	public List<TerrainTreeData> terrainData = new List<TerrainTreeData>();
	
	// How many chunks per square to load. For example, there are 256x256 tree map chunks.
	// If we only want 32x32, we can define chunkSizeSq = 32.
	public int chunkSizeSq = 32;

	// This defines the density of the trees. This is calculated as a division problem:
	// 1/(treeDensity) to obtain how many trees should be spawned per vertex of the terrain
	public float treeDensity = 0.35f;
	
	// This controls the tree placement threshold
	public float treeThreshold = 0.2f;
	
	// Since every tree map is different, we need some way to decide where we place
	// the trees. I recommend 0.0 if you use the precalculated tree maps, otherwise
	// add your own maps and adjust this to 1.0
	public int treePlacementSelection = 0;
	
	// We want grass to only be placed on low slope. Change our max slope to suit your needs
	public float maxSlopeForTrees;
	
	// The minimum distance apart that the trees must be from each other
	public float treeMinDistanceApart;
	
	// These values control our position variation in the tree chunk (Will be randomized
	// between min and MAX
	public int treeMinPosVariation;
	public int treeMaxPosVariation = 10;
	
	// The amount of trees held in our jar of goodies
	public int treeSpawnCount = 5000;
	
	// The amount of trees that should be created each frame
	public int treeCreationRate = 2;
	
	// The amount of trees to generate per frame
	public int treeGenerationRate = 1;
	
	// In case you have a crappy heightmap and you want to make sure
	// your trees dont deeply float or sink into the ground.
	public float treeHeightPlacementAdjustment = -0.1f;
	
	// Do you have the wrong orientation for your tree placement maps?
	public bool reverseTreePlacementMaps = true;
	
	// Show debug information?
	public bool showDebugStatistics = true;
	
	// Debug box to draw our player information if we choose
	private Rect statisticsBox = new Rect(5, 145, 200, 115);
	private Rect playerHeightRect = new Rect(10, 150, 300, 25);
	private Rect spawnedTreeCountRect = new Rect(10, 170, 300, 25);
	private Rect availableTreeCountRect = new Rect(10, 190, 300, 25);
	private Rect treesProcessingRect = new Rect(10, 210, 300, 25);
	private Rect fpsRect = new Rect(10, 240, 300, 25);
	
	// Private tree management
	private List<TreeInstance> availableTrees = new List<TreeInstance>();
	
	private selection avatarScript;
	private GameObject treePosLocator;
	
	private GameObject reusableTreeParent;
	
	// Avatar height from terrain so we don't render trees
	// when flying really high up
	private float curPlayerHeight = 0f;
	
	// Debug FPS and information
	private float timeLeft = 0.5f;
	private float currentFramesPerSecond = 0f;
	private float accum = 0;
	private int fpsFrames = 0;
	private int creatingTrees = 0;
	
	// For debug purposes only, lets us know how many trees are actively
	// loaded and residing in the Unity Scene
	private int spawnedTreeCount = 0;
	
	// The int value of the layer
	private int playerLayerIndex;

	// Sometimes you dont want to render those awesome line renders!
	public bool showDebugLines = false;
	
	
	private bool chunksReadyForLoad;

	void Start () 
	{
		if(treeMaps.Length == 0)
		{
			Debug.LogError("No tree maps loaded!");
		}
		else
		{
			checkAllMaps();
		}
		
		if(terrains.Count == 0)
		{
			loadTerrains();
		}
		
		// Chunks are built only when map and terrain counts match. Otherwise chunksReadyForLoad
		// stays false and Update places nothing.
		if(treeMaps.Length == terrains.Count && terrains.Count > 0)
		{
			calculateTreeChunks();
		}
		else
		{
			Debug.LogError("Could not start tree generation because there were some errors.");
		}
		
		if(treePrefabs.Length == 0)
		{
			Debug.LogError("There are no tree prefabs loaded!");
		}
		
		// A single locator object is reused as the origin for every placement raycast.
		treePosLocator = new GameObject();
		treePosLocator.name = "Tree position finder";
		
		reusableTreeParent = new GameObject();
		reusableTreeParent.name = "Reusable Trees";
		
		// NameToLayer returns -1 when the layer does not exist.
		playerLayerIndex = LayerMask.NameToLayer("Player");
		
		if(playerLayerIndex == -1)
		{
			Debug.LogError("You do not have a layer named 'Player'");
		}
	}
	
	
	void Update ()
	{
		// The avatar lookup is retried every frame until it succeeds, and chunk work starts only
		// after that.
		if(avatarScript == null)
		{
			GameObject avatarSelObject = GameObject.Find("AvatarSelection");
			
			if(avatarSelObject == null)
			{
				Debug.LogError("The gameObject 'AvatarSelection' could not be found. This script will not work properly.");
			}
			else
			{
				avatarScript = avatarSelObject.GetComponent<selection>();
				
				for(int i=0; i<avatarScript.avatars.Count; i++)
				{
					if(avatarScript.avatars[i].layer != playerLayerIndex)
					{
						Debug.LogError("You do not have the Avatar " + avatarScript.avatars[i].name + "'s Layer set to 'Player'.");
					}
				}
			}
		}
		else
		{
			if(chunksReadyForLoad)
			{
				// creatingTrees counts queued coroutines, so the pool stops growing at
				// treeSpawnCount before they finish. Each frame queues treeCreationRate more.
				if(availableTrees.Count < treeSpawnCount && creatingTrees < treeSpawnCount)
				{
					for(int j=0; j<treeCreationRate; j++)
					{
						creatingTrees++;
						StartCoroutine(createAvailableTree());
					}
				}
				
				// Chunks are maintained only while at least one pooled tree exists.
				if(availableTrees.Count > 0)
				{
					curPlayerHeight = getAvatarHeight();
					
					maintainChunks();
				}
			}
		}
	}
	
	
	void OnGUI()
	{
		if(showDebugStatistics)
		{
			GUI.Box(statisticsBox, string.Empty);
			GUI.Label(playerHeightRect, "Avatar Height: " + curPlayerHeight.ToString("0.00") + "m");
			GUI.Label(spawnedTreeCountRect, "Total Spawned Trees: " + spawnedTreeCount);
			GUI.Label(availableTreeCountRect, "Total Available Trees: " + availableTrees.Count);
			GUI.Label(treesProcessingRect, "Trees processing: " + creatingTrees);
			GUI.Label(fpsRect, "Current FPS: " + currentFramesPerSecond.ToString("0.00"));
		}
		
		// Runs on every OnGUI event, which can occur several times in one frame.
		updateFPSCounter();
	}
	
	
	/// <summary>
	/// Averages the frame rate over half a second intervals
	/// </summary>
	private void updateFPSCounter()
	{
		timeLeft -= Time.deltaTime;
		// timeScale / deltaTime is the instantaneous rate; it is averaged over samples until about
		// 0.5 s has elapsed.
		accum += Time.timeScale / Time.deltaTime;
		fpsFrames++;
		
		if(timeLeft <= 0.0)
		{
			currentFramesPerSecond = accum / fpsFrames;
			timeLeft = 0.5f;
			accum = 0f;
			fpsFrames = 0;
		}
	}
	
	/// <summary>
	/// Determines whether a tree can be spawned at the position
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance can place tree at position the specified terrain position; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='terrain'>
	/// Terrain.
	/// </param>
	/// <param name='position'>
	/// Position.
	/// </param>
	private bool canPlaceTreeAtPosition(TerrainTile terrain, Vector3 position)
	{
		// Creates the terrain's data entry if none exists yet.
		TerrainTreeData data = getTerrainTreeData(terrain.terrainObject);
		
		if(data.treeGroups != null)
		{
			for(int i=0; i<data.treeGroups.Count; i++)
			{
				// For every tree
				for(int j=0; j<data.treeGroups[i].trees.Count; j++)
				{
					// Get the current tree positions and the tree we are
					// currently going to spawn, then convert them to 2D Vector
					// positions for more accurate distancing
					float curDist = Vector3.Distance(
						new Vector3(data.treeGroups[i].trees[j].treeObject.transform.position.x, 0f, data.treeGroups[i].trees[j].treeObject.transform.position.z), 
						new Vector3(position.x, 0f, position.z)
					);

					// If we have a tree that is too close to our current tree position,
					// drop it!
					if(curDist <= treeMinDistanceApart)
					{
						return false;
					}
				}
			}
		}
		
		return true;
	}
	
	
	/// <summary>
	/// Creates an available tree and stores it in a list for later manipulation
	/// </summary>
	/// <returns>
	/// The available tree.
	/// </returns>
	private IEnumerator createAvailableTree()
	{
		// Enforce a wait time since this is from within an update loop
		// and we dont want to crash the system by generating trees
		// all at once!
		yield return new WaitForFixedUpdate();
		
		// Get a random object from our tree prefab repository
		GameObject treeObject = Instantiate(treePrefabs[UnityEngine.Random.Range(0, treePrefabs.Length)]);
		
		// Position it somewhere far far far away
		treeObject.transform.position = new Vector3(-25000, -25000, -25000);
		
		// Parent it
		treeObject.transform.parent = reusableTreeParent.transform;
		
		// Instantiate the new tree data and store the calculations
		TreeInstance newTree = new TreeInstance();
		newTree.treeObject = treeObject;
		newTree.treeType = treeObject.name;
		
		// add it to our pool!
		availableTrees.Add(newTree);
		
		// remove this tree from the creation count so that
		// we wont accidentally create more than wwe should
		creatingTrees--;
	}
	
	/// <summary>
	/// Manages all the tree chunks across the entire terrain, loading near trees
	/// and unloading trees when the user gets far away. Yeah baby!
	/// </summary>
	private void maintainChunks()
	{
		// All chunk distances are measured in the XZ plane.
		Vector3 currentAvatarPosition = new Vector3(avatarScript.currentAvatar.transform.position.x, 0f, avatarScript.currentAvatar.transform.position.z);
		
		for(int i=0; i<terrains.Count; i++)
		{
			for(int j=0; j<terrainData[i].treeChunks.Count; j++)
			{
				TreeChunk curChunk = terrainData[i].treeChunks[j];
				
				curChunk.avatarCurrentDistance = Vector3.Distance(currentAvatarPosition, 
					new Vector3(curChunk.chunkCenter.x, 0f, curChunk.chunkCenter.z));
				
				// Loading needs the avatar both near and low. Unloading needs it either far or
				// high. With the defaults, a chunk between 1000 and 1500 m keeps its current
				// state.
				bool lessThanMax = (curChunk.avatarCurrentDistance <= chunkLoadMaxDistance) && 
						(curPlayerHeight <= chunkLoadMaxHeightDistance);
				
				bool greaterThanMax = (curChunk.avatarCurrentDistance >= chunkUnloadDistance) || 
						(getAvatarHeight() >= chunkUnloadHeight);
				
				// Smaller than our distance check, go on and render
				if(lessThanMax)
				{
					curChunk.chunkEnabled = true;
					curChunk.timeUnloaded = 0f;
					
					if(!curChunk.chunkGenerated)
					{
						if(availableTrees.Count > 0)
						{
							// Takes one sample step per frame for each chunk in range.
							processTreeGeneration(terrains[i], curChunk);
						}
					}
				}
				// However, Unity Jason Vorheesed us, so we need to kill this chunk of trees!
				else
				{
					if(curChunk.chunkEnabled)
					{
						if(greaterThanMax)
						{
							// Accumulates only while beyond an unload threshold and resets to 0
							// once the chunk is back in load range. With the default 60 s, a chunk
							// frees its trees after about a minute away.
							curChunk.timeUnloaded += Time.deltaTime;
							
							if(curChunk.timeUnloaded >= chunkUnloadDelay)
							{
								// Flags are cleared before the trees are released, so the chunk
								// regenerates when next in range.
								curChunk.chunkEnabled = false;
								curChunk.chunkGenerated = false;
								curChunk.curLoadedPosition_X = curChunk.imagePosition_X;
								curChunk.curLoadedPosition_Y = curChunk.imagePosition_Y;
							
								StartCoroutine(freeUpTrees(curChunk));
							}
						}
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// Gets the avatar height from the terrain. this helps us prevent 
	/// rendering all the trees when we are high up in the air flying around.
	/// </summary>
	/// <returns>
	/// The avatar height.
	/// </returns>
	private float getAvatarHeight()
	{
		// Starts 2.5 above the avatar and casts straight down to y = -10000.
		Vector3 distanceVector0 = new Vector3(avatarScript.currentAvatar.transform.position.x,
						avatarScript.currentAvatar.transform.position.y+2.5f, // add an extra bit for capsule colliders
						avatarScript.currentAvatar.transform.position.z);
		
		Vector3 distanceVector1 = new Vector3(avatarScript.currentAvatar.transform.position.x, 
						-10000, 
						avatarScript.currentAvatar.transform.position.z);
		
		Debug.DrawLine(distanceVector0, distanceVector1, Color.white);
		
		RaycastHit theInfo;
		
		if(Physics.Linecast(distanceVector0, distanceVector1, out theInfo, ~(1 << playerLayerIndex)))
		{
			return theInfo.distance;
		}
		
		// Sentinel for no hit. It exceeds both height thresholds, so chunks count as out of range.
		return 999999f;
	}
	
	
	/// <summary>
	/// Frees up the trees from our 'chunk' array and dumps them into the 
	/// gigantor available tree list for generation later on when we need them
	/// </summary>
	/// <returns>
	/// The up trees.
	/// </returns>
	/// <param name='chunk'>
	/// Chunk.
	/// </param>
	private IEnumerator freeUpTrees(TreeChunk chunk)
	{
		// Wait maintains circular buffer
		yield return 0;
		
		// Returned trees keep their current position and parent, and leave their tree group.
		for(int i=0; i<chunk.spawnedTrees.Count; i++)
		{
			spawnedTreeCount--;
			availableTrees.Add(chunk.spawnedTrees[i]);
			for(int j=0; j<terrainData.Count; j++)
			{
				for(int k=0; k<terrainData[j].treeGroups.Count; k++)
				{
					terrainData[j].treeGroups[k].trees.Remove(chunk.spawnedTrees[i]);
				}
			}
		}
		
		chunk.spawnedTrees.Clear();
	}
	
	
	/// <summary>
	/// Loads all the terrains from the editor by searching for the tag
	/// </summary>
	private void loadTerrains()
	{
		// Replaces the whole terrain list with the tagged objects found now.
		terrains.Clear();
		
		GameObject[] objects = GameObject.FindGameObjectsWithTag("Terrain");
		
		List<GameObject> terrainObjs = new List<GameObject>();
		
		for(int i=0; i<objects.Length; i++)
		{
			// Since we can have several 'terrains' with the same tag, we check the name first
			// to determine which are the 3ds terrain files
			if(objects[i].name.Contains(terrainExtension))
			{
				terrainObjs.Add(objects[i]);
			}
		}
		
		if(terrainObjs.Count > 0)
		{
			List<TerrainTile> tempTerrains = new List<TerrainTile>();
			
			for(int i=0; i<terrainObjs.Count; i++)
			{
				try
				{
					GameObject thisObject = terrainObjs[i];
					
					if(thisObject.tag == "Terrain")
					{
						// If there is no mesh renderer attached, then there is either no terrain file
						// or the terrain file is on a child object
						if(thisObject.GetComponent<MeshRenderer>() != null)
						{
							// Make sure there is a MeshCollider attached since we dont use the MeshRenderer
							// in our blending algorithm
							if(thisObject.GetComponent<MeshCollider>() == null)
							{
								thisObject.AddComponent<MeshCollider>();
							}
						}
						else
						{
							// Since there is no mesh renderer on the base object, we most likely have
							// two categories
							//
							//		1. We have our 3ds terrain wrapped in a cover object
							//		2. We have several small tiles that have 3ds terrain wrapped in a collider object
							Transform[] children = new Transform[thisObject.transform.childCount];
							
							// Takes a snapshot of the children before any components are added.
							for(int j=0; j<children.Length; j++)
							{
								children[j] = thisObject.transform.GetChild(j);
							}
							
							// Now grab the children and iterate through them
							for(int j=0; j<children.Length; j++)
							{
								// Mesh colliders are needed for the height and slope raycasts.
								if(children[j].GetComponent<MeshRenderer>() != null 
									&& children[j].tag != "Tree" 
									&& children[j].GetComponent<MeshCollider>() == null)
								{
									children[j].gameObject.AddComponent<MeshCollider>();
								}
							}
						}
						
						TerrainTile terrain = new TerrainTile();
						
						terrain.terrainName = thisObject.name;
						terrain.rotationAngle = thisObject.transform.localEulerAngles.y;
						
						GameObject terrainObj = thisObject;
						
						// If the root has no renderer, the terrain is a child tagged Terrain with
						// a MeshRenderer; the last matching child wins.
						if(thisObject.GetComponent<MeshRenderer>() == null)
						{
							for(int j=0; j<thisObject.transform.childCount; j++)
							{
								Transform t = thisObject.transform.GetChild(j);
								
								if(t.tag == "Terrain" && t.GetComponent<MeshRenderer>() != null)
								{
									terrainObj = t.gameObject;
								}
							}
						}
						
						terrain.terrainObject = terrainObj;
						tempTerrains.Add(terrain);
					}
					else
					{
						Debug.LogWarning("The currently selected object " + thisObject.name + " was not added because it does not have the tag 'Terrain'.");
						continue;
					}
				}
				catch
				{
					// We cannot generate trees for this terrain!
				}
			}
			
			// Now sort the terrains so that we have a sequential list depending on their name
			// Note: Allthough the 'list' package should work for Android/IOS, I've experienced
			// numerous problems with consistency. I opted for System.String.Compare instead, the
			// result was much better and the consistency prevails across all platforms
			terrains = tempTerrains;
			
			// Name order fixes the index pairing terrains[i] with treeMaps and with
			// terrainData[i].
			terrains.Sort(delegate(TerrainTile x, TerrainTile y) 
			{ 
				return String.Compare(x.terrainName, y.terrainName); 
			});
		}
		else
		{
			Debug.LogWarning("You don't currently have anything tagged as a terrain!");
		}
	}
	
	
	/// <summary>
	/// Calculates tree chunks for each terrain.
	/// 
	/// WARNING! The terrain size MUST be the same size
	/// as the tree image. Even if your tree image is greyscale, if it has another channel it will
	/// cause a problem!
	/// </summary>
	private void calculateTreeChunks()
	{
		for(int i=0; i<terrains.Count; i++)
		{
			// Data entries are created here in terrains order, which keeps terrainData[i] aligned
			// with terrains[i] for maintainChunks.
			TerrainTreeData data = getTerrainTreeData(terrains[i].terrainObject);
			
			// Gather our tree map, and if we want to mirror
			// the map pixel X and Y values, we can pass in the texture
			// reference here
			string textureName = terrains[i].terrainName;
			// The map is the first one whose name contains the terrain name with the extension
			// removed.
			Texture2D map = getTreeMap(textureName.Replace(terrainExtension, string.Empty));
			
			data.treeMap = map;
			data.treeMapColors = map.GetPixels();
			
			// All the math to calculate our chunk sizes and positions
			// for every chunk
			float xChunkSize = map.width / chunkSizeSq;
			float zChunkSize = map.height / chunkSizeSq;
			
			TerrainSize size = getTerrainSize(terrains[i]);
			
			data.tSize = size;
			
			float textureXPos;
			float textureZPos;
			
			// World units per map pixel. A 1000-unit tile with a 256-pixel map gives 3.90625.
			float pixelXSize = size.xSize / map.width;
			float pixelZSize = size.zSize / map.height;
			
			for(int j=0; j<chunkSizeSq; j++)
			{
				for(int k=0; k<chunkSizeSq; k++)
				{
					TreeChunk chunk = new TreeChunk();
					
					chunk.chunkSize_XDim = xChunkSize;
					chunk.chunkSize_YDim = zChunkSize;
					
					chunk.imagePosition_X = (int)(j * xChunkSize);
					chunk.imagePosition_Y = (int)(k * zChunkSize);
					
					chunk.curLoadedPosition_X = chunk.imagePosition_X;
					chunk.curLoadedPosition_Y = chunk.imagePosition_Y;
					
					chunk.xScaleFactor = pixelXSize;
					chunk.zScaleFactor = pixelZSize;
					
					// The chunk origin in world space is the tile's minimum bound plus the pixel
					// offset times the pixel size.
					textureXPos = size.minBounds.x + (chunk.imagePosition_X * pixelXSize);
					textureZPos = size.minBounds.z + (chunk.imagePosition_Y * pixelZSize);
					
					chunk.chunkPosition = 
						new Vector3(textureXPos, 0f, textureZPos);
					
					chunk.chunkCenter =  
						new Vector3(chunk.chunkPosition.x + (xChunkSize * pixelXSize * 0.5f), 0f, chunk.chunkPosition.z + (zChunkSize * pixelZSize * 0.5f));
					
					data.treeChunks.Add(chunk);
				}
			}
		}
		
		chunksReadyForLoad = true;
	}
	
	
	/// <summary>
	/// Adds the tree to terrain data so we can track the amount of trees available and residing 
	/// on the terrain
	/// </summary>
	/// <param name='terrain'>
	/// Terrain.
	/// </param>
	/// <param name='newTree'>
	/// New tree.
	/// </param>
	public void addTreeToTerrainData(GameObject terrain, TreeInstance newTree)
	{
		TerrainTreeData data = getTerrainTreeData(terrain);
		
		TreeGroup group = getTreeGroupData(data, newTree.treeType);
		group.trees.Add(newTree);
		// The tree is moved under its type group so it is tracked per terrain.
		newTree.treeObject.transform.parent = group.treesParent.transform;
	}
	
	
	public TerrainTreeData getTerrainTreeData(GameObject terrain)
	{
		for(int i=0; i<terrainData.Count; i++)
		{
			if(terrainData[i].terrain == terrain)
			{
				return terrainData[i];
			}
		}
		
		// otherwise, add it
		TerrainTreeData newTD = new TerrainTreeData();
		newTD.terrain = terrain;
		terrainData.Add(newTD);
		
		return newTD;
	}
	
	
	public TreeGroup getTreeGroupData(TerrainTreeData ttd, string treeType)
	{
		for(int i=0; i<ttd.treeGroups.Count; i++)
		{
			if(ttd.treeGroups[i].treeType == treeType)
			{
				return ttd.treeGroups[i];
			}
		}
		
		// otherwise, add it
		TreeGroup newTreeGroup = new TreeGroup();
		
		newTreeGroup.treeType = treeType;
		
		// The group parent sits at local zero under the terrain and is named after the tree type,
		// which is the instance name.
		newTreeGroup.treesParent = new GameObject();
		newTreeGroup.treesParent.transform.parent = ttd.terrain.transform;
		newTreeGroup.treesParent.name = treeType;
		newTreeGroup.treesParent.transform.localPosition = Vector3.zero;
		
		ttd.treeGroups.Add(newTreeGroup);
		
		return newTreeGroup;
	}
	
	
	/// <summary>
	/// Checks all maps to make sure they conform to the terrain's limits,
	/// namely if the tree map is bigger or smaller, calculations wont work.
	/// </summary>
	private void checkAllMaps()
	{
		for(int i=0; i<treeMaps.Length; i++)
		{
			check2DMapFormat(treeMaps[i]);
		}
	}
	
	/// <summary>
	/// Gets the tree map from the textureName associated with that terrain
	/// </summary>
	/// <returns>
	/// The tree map.
	/// </returns>
	/// <param name='textureName'>
	/// Texture name.
	/// </param>
	private Texture2D getTreeMap(string textureName)
	{
		for(int i=0; i<treeMaps.Length; i++)
		{
			if(treeMaps[i].name.Contains(textureName))
			{
				if(reverseTreePlacementMaps)
				{
					return reverseTreeMap(treeMaps[i]);
				}
				else
				{
					return treeMaps[i];
				}
			}
		}
		
		Debug.LogError("Could not find a tree map containing the name: " + textureName);
		return null;
	}
	
	
	/// <summary>
	/// Reverses a tree map based on our default for all of the tree placement
	/// maps. We do this because our tree placement map is in the wrong
	/// orientation, so we have to spin it 270 degrees
	/// </summary>
	/// <returns>
	/// The tree map.
	/// </returns>
	/// <param name='map'>
	/// Map.
	/// </param>
	private Texture2D reverseTreeMap(Texture2D map)
	{
		// First get all the points from the map and reverse the entire array.
		// This mirrors the map for us
		Color32[] pixels90 = map.GetPixels32();
		// Reversing the flat pixel array turns the image 180 degrees.
		Array.Reverse(pixels90);
		
		Texture2D tmp = new Texture2D(map.width, map.height);
		
		tmp.SetPixels32(pixels90);
		tmp.Apply();
		
		// Now we make a 2 dimensional color array, with the first index describing
		// the X position and the second index describing the Y position. We can access
		// the points much faster and with greater ease by storing the X/Y positions
		Color[,] tmpColor = new Color[tmp.width, tmp.height];
		
		// However we need to move the points from the original 90 array into our new 2D array
		for(int x=0; x<tmp.width; x++)
		{
			for(int y=0; y<tmp.height; y++)
			{
				tmpColor[x,y] = tmp.GetPixel(x,y);
			}
		}
		
		// Now that we have access to our color pixels in the array, we
		// can start mirroring and changing their orientation.
		Color[,] rotatedMap = tmpColor;
		
		// Rotate 270 degrees
		for(int i=0; i<3; i++)
		{
			Color[,] newC = new Color[tmp.width, tmp.height];
			
			for(int x=0; x<tmp.width; x++)
			{
				for(int y=0; y<tmp.width; y++)
				{
					newC[x, y] = rotatedMap[tmp.width - y - 1, x];
				}
			}
			
			rotatedMap = newC;
		}
		
		// Now that we have reversed the textures, we can set the colors
		// to our reversed map, which is already set in our 2D array.
		for(int x=0; x<tmp.width; x++)
		{
			for(int y=0; y<tmp.width; y++)
			{
				tmp.SetPixel(x, y, rotatedMap[x, y]);
			}
		}
		
		// Apply our reversed tree map and give it to the caller! :D
		tmp.Apply();
		
		return tmp;
	}
	
	
	/// <summary>
	/// Obtains the terrain size
	/// </summary>
	/// <returns>
	/// The terrain size.
	/// </returns>
	/// <param name='terrain'>
	/// Terrain.
	/// </param>
	private TerrainSize getTerrainSize(TerrainTile terrain)
	{
		TerrainSize size = new TerrainSize();
		
		// Get the x and z bounds for the terrain tile
		Renderer r = terrain.terrainObject.GetComponent<Renderer>();
		
		size.xSize = r.bounds.size.x;
		size.zSize = r.bounds.size.z;
		
		// This gives us the world position so that we can properly distribute our
		// trees to the correct terrain tile since there will be several.
		size.minBounds = r.bounds.min;
		
		return size;
	}
	
	
	/// <summary>
	/// Processes the tree generation for the chunk based on the tree
	/// height map reference we grabbed earlier on.
	/// </summary>
	/// <param name='terrain'>
	/// THe terrain
	/// </param>
	/// <param name='chunk'>
	/// Chunk.
	/// </param>
	private void processTreeGeneration(TerrainTile terrain, TreeChunk chunk)
	{
		TerrainTreeData data = getTerrainTreeData(terrain.terrainObject);
		
		// Keep the density within its allowed range
		if(treeDensity > 0.75f)
		{
			treeDensity = 0.75f;
		}
		
		if(treeDensity < 0.01f)
		{
			treeDensity = 0.01f;
		}
		
		int gSize = Mathf.RoundToInt(1.0f / treeDensity);
		
		int xSize = (int)(chunk.imagePosition_X + chunk.chunkSize_XDim);
		int zSize = (int)(chunk.imagePosition_Y + chunk.chunkSize_YDim);
		
		// See, this is where we continue from having left off the past time
		if(chunk.curLoadedPosition_X <= xSize)
		{
			// The integer Random.Range excludes its max, so the defaults give 0..9.
			int randomPosVar = UnityEngine.Random.Range(treeMinPosVariation, treeMaxPosVariation);
			
			int zPos = chunk.curLoadedPosition_Y + ((UnityEngine.Random.Range(0, 2) == 0) ? randomPosVar : -randomPosVar);
			int xPos = chunk.curLoadedPosition_X + ((UnityEngine.Random.Range(0, 2) == 0) ? randomPosVar : -randomPosVar);
			
			Color c = Color.white;
			
			try
			{
				// An index outside the array throws, and the catch retries at the unjittered
				// cursor.
				c = data.treeMapColors[(zPos * data.treeMap.width) + xPos];
			}
			catch
			{
				zPos = chunk.curLoadedPosition_Y;
				xPos = chunk.curLoadedPosition_X;
				
				c = data.treeMapColors[(zPos * data.treeMap.width) + xPos];
			}
			
			// Determine what the colors mean by this formula. 33.333 comes from 100% / 3
			// colors.
			float colorCalc = (c.r + c.g + c.b) * 33.333332f;
			
			// For most likely scenario (if treePlacementSelection = 0) then the color
			// will be the lowest value. BUT for reverse maps (if treePlacementSelection = 1) then we
			// want the highest value (ie 1 whitest).
			//
			// Hopefully that made sense.
			
			bool colorTest = treePlacementSelection == 0 ? colorCalc < treeThreshold : colorCalc > treeThreshold;
			
			if(colorTest)
			{
				// The ray starts at y = 10000 so that it reaches the terrain surface from above.
				Vector3 treePos = new Vector3(
					data.tSize.minBounds.x + (xPos * chunk.xScaleFactor),
					10000f,
					data.tSize.minBounds.z + (zPos * chunk.zScaleFactor)
				);
				
				// maximum slope allowed: If we set to zero then ignore. If
				// angle slope is less than max toleranece, then its a go.
				bool maxSlopeAngleGood = ((maxSlopeForTrees == 0) ? true : (getTerrainSlopeAngleAtLocation(treePos) <= maxSlopeForTrees));
				
				if(maxSlopeAngleGood)
				{
					if((treeMinDistanceApart == 0f || canPlaceTreeAtPosition(terrain, treePos)))
					{
						// Placement is deferred, so trees still in flight are not seen by the next
						// distance check.
						StartCoroutine(generateTreeAtAdjustedHeight(treePos, terrain.terrainObject, chunk));
					}
				}
			}
			
			// Do our bits and pieces for the next time we wish to resume tree generation
			chunk.curLoadedPosition_Y += gSize;
			
			if(chunk.curLoadedPosition_Y >= zSize)
			{
				// When wrapping, the cursor restarts one pixel before the chunk's first row,
				// except at the map edge.
				chunk.curLoadedPosition_Y = chunk.imagePosition_Y > 0 ? (chunk.imagePosition_Y-1) : chunk.imagePosition_Y;
				
				chunk.curLoadedPosition_X += gSize;
			}
		}
		
		// We set the chunk to be generated at a very specific position/size only
		if((chunk.curLoadedPosition_X >= xSize && chunk.curLoadedPosition_Y >= (zSize - chunk.imagePosition_Y)))
		{
			chunk.chunkGenerated = true;
		}
	}
	
	
	/// <summary>
	/// Checks the 2D map format.
	/// </summary>
	/// <param name='map'>
	/// Map.
	/// </param>
	void check2DMapFormat(Texture2D map)
	{
		// GetPixels in calculateTreeChunks relies on the map being readable.
		if(map.format != TextureFormat.RGB24)
		{
			Debug.LogError("The map " + map.name + " is not in the format RGB24 OR the file is not readable!");
		}
	}
	
	
	/// <summary>
	/// Gets the terrain slope angle at the specified location. Note that this is not accurate
	/// though due to the fact that we are placing trees, not billboard grass! However, it works
	/// for this tutorial when we want trees to spawn on mild inclines and not on vertical surfaces.
	/// 
	/// Grass, however, is horizontal.
	/// </summary>
	/// <returns>
	/// The terrain slope angle at location.
	/// </returns>
	/// <param name='location'>
	/// Location.
	/// </param>
	private float getTerrainSlopeAngleAtLocation(Vector3 location)
	{
		treePosLocator.transform.position = location;
		RaycastHit info;
		
		// The angle between up and the hit normal is 0 on flat ground and 90 on a vertical face.
		if(Physics.Raycast(new Ray(treePosLocator.transform.position, Vector3.down), out info))
		{
			return (Vector3.Angle(Vector3.up, info.normal));
		}
		
		return 999f;
	}
	
	/// <summary>
	/// Generates the tree at adjusted height from the terrain. We also
	/// register the tree into a list so that we can keep track of all actively
	/// loaded trees (for screen culling - so trees on the other side of the map
	/// do not kill performance)
	/// </summary>
	/// <param name='adjustedTPos'>
	/// Adjusted texture position values (X/Z only)
	/// </param>
	/// <param name='terrain'>
	/// Terrain where gameobject resides because we need the localscale property
	/// to position our trees correctly - its relative to the terrain size it seems
	/// </param>
	/// <param name='chunk'>
	/// Chunk this tree will belong to
	/// </param>
	private IEnumerator generateTreeAtAdjustedHeight(Vector3 adjustedTPos, GameObject terrain, TreeChunk chunk)
	{
		// Do this in a waiting círcular buffer to prevent from killing the game's performance
		// when spawning several trees
		yield return new WaitForFixedUpdate();
		
		// Now we need to raycast and get the current height of the terrain at this position
		float treeYPosition = getYHeight(adjustedTPos, true);
		
		// To prevent errors in the result, we want to ignore any tree positions that were too far
		// from the ground (definitely no trees in the sky!)
		if(treeYPosition != 999999f && availableTrees.Count > 0)
		{
			spawnedTreeCount++;
			
			 // Take from the available trees list
			TreeInstance availableTree = availableTrees[UnityEngine.Random.Range(0, availableTrees.Count)];
			
			// Check for a null tree object before we continue
			if(availableTree != null)
			{
				// Move the tree into place
				availableTree.treeObject.transform.position = new Vector3(adjustedTPos.x, (treeYPosition-treeHeightPlacementAdjustment), adjustedTPos.z);
				
				// Register the tree to the chunk where it can be removed later on
				chunk.spawnedTrees.Add(availableTree);
				
				// Register the tree to the Terrain data
				addTreeToTerrainData(terrain, availableTree);
				
				availableTrees.Remove(availableTree);
			}
		}
	}
	
	/// <summary>
	/// Gets the Y height from a specified location. We use this to properly
	/// adjust our tree positions to accomodate hilly terrains.
	/// </summary>
	/// <returns>
	/// The Y height.
	/// </returns>
	/// <param name='location'>
	/// Location.
	/// </param>
	/// <param name='checkForTerrain'>
	/// If set to <c>true</c> check for terrain.
	/// </param>
	private float getYHeight(Vector3 location, bool checkForTerrain)
	{
		treePosLocator.transform.position = location;
		RaycastHit info;
		
		// The linecast stops at y = 0, so ground below zero returns the sentinel.
		if(Physics.Linecast(treePosLocator.transform.position, new Vector3(treePosLocator.transform.position.x, 0f, treePosLocator.transform.position.z), out info))
		{
			// With checkForTerrain set, the first hit must be tagged Terrain; any other first hit
			// yields the sentinel.
			if(info.transform.tag == "Terrain" || !checkForTerrain)
			{
				return info.point.y;
			}
		}
		
		return 999999f;
	}
}
