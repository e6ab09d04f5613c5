/*
 * Builds a voxel world as one flat int array of block ids, then splits it into a grid of chunk
 * objects that are meshed gradually around a moving center. GenerateWorld fills the array (layered
 * noise for Hills, fixed layers for Flat), adds water and trees, then instantiates every chunk. It
 * has to run before Update, because Update indexes chunkArray on every scan. Update rescans all
 * chunks every 0.1 s, queueing those within range of the center and calling Degenerate on the
 * rest, and meshes one queued chunk every 0.02 s. While loading, the center stays at the world
 * middle and progress is reported; afterwards the center follows the player.
 */
using System.Collections;
using UnityEngine;

public class Generator : MonoBehaviour
{
    public enum TerrainType { Hills, Flat };
    public TerrainType terrainType;
    /// <summary>
    /// Block ids indexed x + sizeX·y + sizeX·sizeY·z, allocated only in GenerateWorld; generation
    /// treats 0 as an empty cell.
    /// </summary>
    int[] worldData;
    /// <summary>
    /// Frequency of the heaviest noise layer in Perlin; Hills sets it to 0.001–0.006, and at 0 that
    /// layer samples one fixed point.
    /// </summary>
    float seed = 0f;
    /// <summary>
    /// chunkAmount is this divided by chunkBlockAmount and truncated to int: 256/16 gives 16 chunks
    /// across x and 64/64 gives 1 up.
    /// </summary>
    public Vector3 worldSize = new Vector3(256, 64, 256);
    public Vector3 chunkBlockAmount = new Vector3(16, 64, 16);
    [HideInInspector]
    public Vector3 chunkAmount = new Vector3(16, 4, 16);

    public Chunk worldChunkPrefab;
    public Bounds worldBounds;

    public int viewRadius = 4;
    public bool generateOnStart = true;

    public Chunk[,,] chunkArray;
    /// <summary>
    /// Chunks waiting for meshes, in the order the scan found them; Update removes one from the
    /// front per tick.
    /// </summary>
    ArrayList chunkGenQueue = new ArrayList(1);
    /// <summary>
    /// Set by GenerateWorld and cleared once the queue first drains; while set, the view center is
    /// pinned to the world middle.
    /// </summary>
    bool loading = true;

    public LoadingScreen loadingScreen;
    [System.Serializable]
    public class TerrainTexture
    {
        public string name;
        [HideInInspector]
        public Vector2 position;
        public Texture2D texture;
    }
    /// <summary>
    /// Source tiles that GenerateTexture packs into one atlas, each recording its grid cell in
    /// position.
    /// </summary>
    public TerrainTexture[] textures = new TerrainTexture[1];
    public int tex_resolution = 32;
    /// <summary>
    /// Atlas side length in tiles, always a power of two once GenerateTexture has run.
    /// </summary>
    int tex_squareRootRes = 1;

    [System.Serializable]
    public class TreeProperties
    {
        public bool spawnTrees = true;
        public int radius = 4;
        public int height = 6;
        public int spawnChance = 2;
    }
    public TreeProperties treeProperties;

    [System.Serializable]
    public class Bounds
    {
        public Transform north, south, east, west;
    }

    

    /// <summary>
    /// Handed to each chunk, and used as the view center once loading ends.
    /// </summary>
    public Transform playerObj;
    /// <summary>
    /// Point that chunk distances are measured from in Update.
    /// </summary>
    Vector3 centerPosition;

    public Material mat_terrain;
    public Texture tex_terrain;
   

    void Awake ()
    {
        loadingScreen.text.text = "Making New World...";
        // GenerateWorld and Update both replace this value before it is used for chunk ranges.
        centerPosition = new Vector3((int)worldSize.x / 2, (int)worldSize.y, (int)worldSize.z / 2);

        // Walls sit half a unit beyond the first and last integer coordinate: with worldSize.x
        // 256, east is at x -0.5 and west at 255.5.
        worldBounds.north.position = new Vector3((int)worldSize.x / 2, (int)worldSize.y / 2, (int)worldSize.z - 0.5f);
        worldBounds.south.position = new Vector3((int)worldSize.x / 2, (int)worldSize.y / 2, -0.5f);
        worldBounds.east.position = new Vector3(-0.5f, (int)worldSize.y / 2, (int)worldSize.z / 2);
        worldBounds.west.position = new Vector3((int)worldSize.x - 0.5f, (int)worldSize.y / 2, (int)worldSize.z / 2);

        // Colliders are centered at half height with twice the height, so for 64 they span y -32
        // to 96.
        worldBounds.north.GetComponent<BoxCollider>().size = new Vector3((int)worldSize.x, (int)worldSize.y * 2, 1);
        worldBounds.south.GetComponent<BoxCollider>().size = new Vector3((int)worldSize.x, (int)worldSize.y * 2, 1);
        worldBounds.east.GetComponent<BoxCollider>().size = new Vector3(1, (int)worldSize.y * 2, (int)worldSize.z);
        worldBounds.west.GetComponent<BoxCollider>().size = new Vector3(1, (int)worldSize.y * 2, (int)worldSize.z);


        // A texture set in the inspector takes precedence over the material's own; the warning
        // fires only when neither supplies one.
        if (tex_terrain != null)
        {
            mat_terrain.mainTexture = tex_terrain;
        }
        if (mat_terrain.mainTexture == null)
        {
            Debug.LogWarning("Terrain texture not found. Select 'Generate Texture' under the Terrain Game Object.");
        }

    }

    /// <summary>
    /// Doubles the grid side until it holds every entry of textures, then copies each tile column
    /// by column. With 5 textures the side goes 1, 2, 4, giving 16 cells with 11 left blank; at
    /// tex_resolution 32 the atlas is 128 pixels square. Each source must allow pixel reads and be
    /// at least tex_resolution pixels on each side for GetPixels to succeed.
    /// </summary>
    public Texture2D GenerateTexture()
    {
        tex_squareRootRes = 1;

        while (textures.Length > (Mathf.Pow(tex_squareRootRes, 2)))
        {
            tex_squareRootRes = tex_squareRootRes * 2;
        }
        // The new atlas is only returned, not stored in tex_terrain.
        tex_terrain = null;
        Texture2D finalTexture = new Texture2D(tex_resolution * tex_squareRootRes, tex_resolution * tex_squareRootRes);

        int textureIndex = 0;
        for (int x = 0; x < tex_squareRootRes; x++)
        {
            for (int y = 0; y < tex_squareRootRes; y++)
            {
                // The break exits only the inner loop, but every later column breaks at once, so
                // remaining cells stay blank.
                if (textureIndex >= textures.Length)
                {
                    break;
                }

                Color[] color = textures[textureIndex].texture.GetPixels(0, 0, tex_resolution, tex_resolution);
                finalTexture.SetPixels(x * tex_resolution, y * tex_resolution, tex_resolution, tex_resolution, color);
                // x is the column and y the row, so tiles fill upward within a column before
                // moving right.
                textures[textureIndex].position = new Vector2(x, y);
                textureIndex++;
            }
        }

        finalTexture.Apply();
        // Set on the prefab, so only chunks instantiated afterwards inherit the new grid side.
        worldChunkPrefab.textureSize = tex_squareRootRes;
        return finalTexture;
    }
    /// <summary>
    /// Resources.Load returns null when no TerrainTexture asset exists, and the material then gets
    /// no texture.
    /// </summary>
    public void ApplyTexture()
    {
        tex_terrain = Resources.Load("TerrainTexture") as Texture;
        mat_terrain.mainTexture = tex_terrain;
    }
    void Start()
    {
        if (generateOnStart)
        { GenerateWorld(false); }
    }

    /// <summary>
    /// Rebuilds all block data and creates a new chunk grid. The passes run in order because each
    /// later one reads blocks the earlier ones wrote. inEditor meshes every chunk at once;
    /// otherwise chunks whose generated flag is false are left for Update's queue.
    /// </summary>
    public void GenerateWorld(bool inEditor)
    {        
        chunkAmount = new Vector3(worldSize.x / chunkBlockAmount.x, worldSize.y / chunkBlockAmount.y, worldSize.z / chunkBlockAmount.z);
        // One int per block, all starting at 0: the 256×64×256 default is 4,194,304 entries.
        worldData = new int[Mathf.RoundToInt(worldSize.x * worldSize.y * worldSize.z)];
        centerPosition = new Vector3(worldSize.x / 2, worldSize.y / 2, worldSize.z / 2);


        // With the defaults this is 16×1×16, or 256 chunks.
        chunkArray = new Chunk[(int)chunkAmount.x, (int)chunkAmount.y, (int)chunkAmount.z];
        loading = true;

        if (terrainType == TerrainType.Hills)
        {
            seed = Random.Range(1f, 6f) / 1000;

            for (int x = 0; x < worldSize.x; x++)
            {
                // Stops one below the top, so this pass never fills the highest layer.
                for (int y = 0; y < worldSize.y - 1; y++)
                {
                    for (int z = 0; z < worldSize.z; z++)
                    {
                        // A cell is solid when y is below the 3D noise value divided by 1.5, so
                        // overhangs are possible rather than one height per column.
                        if (y < Perlin(new Vector3(x, y, z)) / 1.5)
                        {
                            // Solid cells below y 8 get id 7 regardless of what lies above.
                            if (y < 8)
                            { UpdateBlock(new Vector3(x, y, z), 7, true); }

                            else
                            {
                                // Id 3 when the cell above is also solid, 1 when this is the top
                                // of the solid region.
                                if (y + 1 < Perlin(new Vector3(x, y + 1, z)) / 1.5)
                                { UpdateBlock(new Vector3(x, y, z), 3, true); }

                                else
                                { UpdateBlock(new Vector3(x, y, z), 1, true); }
                            
                                // Overwrites with 2 when the three cells above are all solid, so a
                                // column reads 1 on top, 3 for the next two cells, and 2 deeper.
                                if (y + 1 < Perlin(new Vector3(x, y + 1, z)) / 1.5)
                                {
                                    if (y + 2 < Perlin(new Vector3(x, y + 2, z)) / 1.5)
                                    {
                                        if (y + 3 < Perlin(new Vector3(x, y + 3, z)) / 1.5)
                                        { UpdateBlock(new Vector3(x, y, z), 2, true); }
                                    }
                                }
                            }
                        }
                        // The bottom layer is always 7, even where the noise left it empty.
                        if (y == 0)
                        { UpdateBlock(new Vector3(x, y, z), 7, true); }
                    }

                }

            }
        }


        // Same layers in every column: 2 for y 0–5, 3 for y 6–7, 1 at y 8, empty above.
        if (terrainType == TerrainType.Flat)
        {
            for (int x = 0; x < worldSize.x; x++)
            {
                for (int y = 0; y < worldSize.y; y++)
                {
                    for (int z = 0; z < worldSize.z; z++)
                    {
                        if (y < 8 && y > 5)
                        {
                            UpdateBlock(new Vector3(x, y, z), 3, true);
                        }

                        if (y <= 5)
                        {
                            UpdateBlock(new Vector3(x, y, z), 2, true);
                        }


                        if (y == 8)
                        {
                            UpdateBlock(new Vector3(x, y, z), 1, true);
                        }

                    }

                }

            }
        }
        
        // Runs after terrain so it only fills what the terrain left at 0.
        for (int x = 0; x < worldSize.x; x++)
        {
            for (int y = 0; y < worldSize.y; y++)
            {
                for (int z = 0; z < worldSize.z; z++)
                {
                    // Water
                    if (y < 7)
                    {
                        // Every cell still empty from y 0 to 6 becomes 18.
                        if (GetBlock(new Vector3(x, y, z)) == 0)
                        { UpdateBlock(new Vector3(x, y, z), 18, true); }
                    }

                    if (y > 11)
                    {
                        // Random.Range(0, 1000) gives 0–999, so only 999 passes, about 1 cell in
                        // 1000; cells above and below must be non-empty, and out-of-world reads of
                        // -1 fail this test.
                        if (Random.Range(0, 1000) > 998 && GetBlock(new Vector3(x, y + 1, z)) > 0 && GetBlock(new Vector3(x, y - 1, z)) > 0)
                        {
                            // At least one horizontal neighbour must be empty; out-of-world
                            // neighbours read -1, so world edges do not count as open.
                            if (GetBlock(new Vector3(x + 1, y, z)) == 0 || GetBlock(new Vector3(x - 1, y, z)) == 0 || GetBlock(new Vector3(x, y, z + 1)) == 0 || GetBlock(new Vector3(x, y, z - 1)) == 0)
                            { UpdateBlock(new Vector3(x, y, z), 18, true); }

                        }
                    }
                    
                }

            }

        }

        if (treeProperties.spawnTrees)
        {
            for (int x = 0; x < worldSize.x; x++)
            {
                for (int z = 0; z < worldSize.z; z++)
                {
                    // Draws 1..1000. With spawnChance 2, 999 and 1000 pass, so spawnChance in
                    // 1000 columns get a tree.
                    if (Random.Range(1, 1001) > 1000 - treeProperties.spawnChance)
                    {
                        int testHeight = -1;

                        // Scans down from the top for the highest id 1 above y 10 and bases the
                        // tree one cell higher; columns without one get no tree.
                        for (int y = (int)(worldSize.y - 1); y > 10; y--)
                        {
                            if (GetBlock(new Vector3(x, y, z)) == 1)
                            {
                                testHeight = y + 1;
                                break;
                            }
                        }

                        if (testHeight > -1)
                        { PlantTree(x, testHeight, z); }
                    }
                }

            }
        }
        int chunkIndex = 0;
        for (int x = 0; x < chunkAmount.x; x++)
        {
            for (int y = 0; y < chunkAmount.y; y++)
            {
                for (int z = 0; z < chunkAmount.z; z++)
                {
                    // Chunk origins step by block count times the prefab's scale: chunk (1,0,2)
                    // with 16-block chunks at scale 1 starts at (16, 0, 32).
                    Chunk newObject = Instantiate(worldChunkPrefab, new Vector3(x * chunkBlockAmount.x * worldChunkPrefab.transform.localScale.x, y * chunkBlockAmount.y * worldChunkPrefab.transform.localScale.y, z * chunkBlockAmount.z * worldChunkPrefab.transform.localScale.z), Quaternion.identity);

                    chunkArray[x, y, z] = newObject;
                    newObject.gameObject.name = x + " " + y + " " + z + " " + chunkIndex;
                    newObject.generator = this;
                    newObject.blockSize = chunkBlockAmount;
                    newObject.position = new Vector3(x, y, z);
                    newObject.playerObj = playerObj;

                    // Editor generation meshes now; at runtime, Update queues any chunk whose
                    // generated flag is false.
                    if (inEditor)
                    {
                        newObject.gameObject.SetActive(true);
                        newObject.BuildLandMesh();
                        newObject.BuildLiquidMesh();
                        newObject.generated = true;
                        newObject.OnInstantiate();
                    }

                    chunkIndex++;
                }

            }

        }
    }


    /// <summary>
    /// Lists cell positions for a box of the given size centered horizontally on pos, one more than
    /// the rounded size per axis, without reading blocks. For pos (10.4, 5.2, 3.6) and size (1, 2,
    /// 1) the start is (9.5, 4.5, 3.5) and 2×3×2 = 12 positions are returned.
    /// </summary>
    public ArrayList TestPlayerPosition(Vector3 pos, Vector3 size)
    {
        Vector3 roundedPos = new Vector3(Mathf.RoundToInt(pos.x) - size.x / 2, Mathf.RoundToInt(pos.y) - 0.5f, Mathf.RoundToInt(pos.z) - size.z / 2);
        Vector3 roundedSize = new Vector3(Mathf.RoundToInt(size.x), Mathf.RoundToInt(size.y), Mathf.RoundToInt(size.z));

        ArrayList positions = new ArrayList(1);

        for (int x = 0; x < roundedSize.x + 1; x++)
        {
            for (int y = 0; y < roundedSize.y + 1; y++)
            {
                for (int z = 0; z < roundedSize.z + 1; z++)
                {
                    positions.Add(new Vector3(roundedPos.x + x, roundedPos.y + y, roundedPos.z + z));
                }
            }
        }
        return positions;
    }




    /// <summary>
    /// Uses the same start as TestPlayerPosition but scans exactly the rounded size, truncating
    /// coordinates toward zero with int casts. It returns true at the first id from 11 to 20. For
    /// pos (10.4, 5.2, 3.6) and size (1, 2, 1) it reads (9,4,3) and (9,5,3).
    /// </summary>
    public bool PlayerBouyancy(Vector3 pos, Vector3 size)
    {
        Vector3 roundedPos = new Vector3(Mathf.RoundToInt(pos.x) - size.x / 2, Mathf.RoundToInt(pos.y) - 0.5f, Mathf.RoundToInt(pos.z) - size.z / 2);
        Vector3 roundedSize = new Vector3(Mathf.RoundToInt(size.x), Mathf.RoundToInt(size.y), Mathf.RoundToInt(size.z));

        for (int x = 0; x < roundedSize.x; x++)
        {
            for (int y = 0; y < roundedSize.y; y++)
            {
                for (int z = 0; z < roundedSize.z; z++)
                {
                    if (GetBlock(new Vector3((int)roundedPos.x + x, (int)roundedPos.y + y, (int)roundedPos.z + z)) >= 11 && GetBlock(new Vector3((int)roundedPos.x + x, (int)roundedPos.y + y, (int)roundedPos.z + z)) <= 20)
                    { return true; }
                }
            }
        }
        return false;
    }

    public bool CameraWater(Vector3 pos)
    {
        // Rounded to the nearest cell; outside the world GetBlock returns -1, so the result is
        // false.
        Vector3 roundedPos = new Vector3(Mathf.RoundToInt(pos.x), Mathf.RoundToInt(pos.y), Mathf.RoundToInt(pos.z));
        if (GetBlock(roundedPos) >= 11 && GetBlock(roundedPos) <= 20)
        { return true; }
                
        else { return false; }
    }

    /// <summary>
    /// With a 256×64 world, (1,2,3) maps to 1 + 512 + 49152 = 49665. Out-of-range positions return
    /// -1 rather than indexing, but worldData must already exist.
    /// </summary>
    public int GetBlock(Vector3 pos)
    {
        if (pos.x < worldSize.x && pos.x >= 0 && pos.y < worldSize.y && pos.y >= 0 && pos.z < worldSize.z && pos.z >= 0)
        {
            return (worldData[Mathf.RoundToInt(pos.x + worldSize.x * pos.y + worldSize.x * worldSize.y * pos.z)]);
        }
        return -1;
    }

    /// <summary>
    /// Out-of-range writes are dropped. With creation false, y 0 is excluded too, so that layer
    /// only changes through creation writes. Meshes are not rebuilt here.
    /// </summary>
    public void UpdateBlock(Vector3 pos, int blockIndex, bool creation)
    {
        if(creation)
        {
            if (pos.x < worldSize.x && pos.x >= 0 && pos.y < worldSize.y && pos.y >= 0 && pos.z < worldSize.z && pos.z >= 0)
            {
                worldData[Mathf.RoundToInt(pos.x + worldSize.x * pos.y + worldSize.x * worldSize.y * pos.z)] = blockIndex;
            }
        }
        else
        {
            if (pos.x < worldSize.x && pos.x >= 0 && pos.y < worldSize.y && pos.y >= 1 && pos.z < worldSize.z && pos.z >= 0)
            {
                worldData[Mathf.RoundToInt(pos.x + worldSize.x * pos.y + worldSize.x * worldSize.y * pos.z)] = blockIndex;
            }
        }
    }

    /// <summary>
    /// Takes a chunk grid coordinate, not a block position: block (37,5,20) with 16×64×16 chunks
    /// lies in chunk (2,0,1). Out-of-range coordinates are ignored.
    /// </summary>
    public void UpdateChunkLandMesh(Vector3 pos)
    {
        if ((int)pos.x < (int)chunkAmount.x && (int)pos.x >= 0 && (int)pos.y < (int)chunkAmount.y && (int)pos.y >= 0 && (int)pos.z < (int)chunkAmount.z && (int)pos.z >= 0)
        {
            chunkArray[(int)pos.x, (int)pos.y, (int)pos.z].BuildLandMesh();
        }
    }

    /// <summary>
    /// Same coordinate rules as UpdateChunkLandMesh, rebuilding the liquid mesh instead.
    /// </summary>
    public void UpdateChunkLiquidMesh(Vector3 pos)
    {
        if ((int)pos.x < (int)chunkAmount.x && (int)pos.x >= 0 && (int)pos.y < (int)chunkAmount.y && (int)pos.y >= 0 && (int)pos.z < (int)chunkAmount.z && (int)pos.z >= 0)
        {
            chunkArray[(int)pos.x, (int)pos.y, (int)pos.z].BuildLiquidMesh();
        }
    }

    /// <summary>
    /// Starting at -10 lets both timed blocks run on the first frame.
    /// </summary>
    float lastChunkCheck = -10f;
    float lastChunkUpdate = -10f;
    Vector3 curChunkPos;
    /// <summary>
    /// Baseline for the loading bar, captured once while still 0.
    /// </summary>
    int startingChunksToLoad;
    /// <summary>
    /// Rescans chunk ranges every 0.1 s and meshes one queued chunk every 0.02 s. The scan comes
    /// first, so on the first frame the queue is already filled before the meshing step checks it.
    /// </summary>
    void Update()
    {

        if (Time.time > lastChunkCheck + 0.1f)
        {
            loadingScreen.text.text = "Making New World...";
            for (int x = 0; x < chunkAmount.x; x++)
            {
                for (int y = 0; y < chunkAmount.y; y++)
                {
                    for (int z = 0; z < chunkAmount.z; z++)
                    {
                        // The chunk center adds half the block counts unscaled, so it matches the
                        // real center only at prefab scale 1.
                        curChunkPos = chunkArray[x,y,z].myTransform.position;

                        // The range is viewRadius chunk widths: 4 × 16 = 64 units. The y
                        // half-height counts too, so a 64-tall chunk's center sits 32 up.
                        if (Vector3.Distance(new Vector3(curChunkPos.x + (int)chunkBlockAmount.x / 2, curChunkPos.y + (int)chunkBlockAmount.y / 2, curChunkPos.z + (int)chunkBlockAmount.z / 2), centerPosition) < viewRadius * chunkBlockAmount.x)
                        {
                            if (!chunkArray[x, y, z].generated)
                            {
                                chunkGenQueue.Add(chunkArray[x, y, z]);
                                // Marked at once so later scans do not queue it again before it is
                                // meshed.
                                chunkArray[x, y, z].generated = true;
                            }
                            
                            
                        }
                        else
                        {
                            // Called on every out-of-range chunk on every scan, whatever its
                            // state.
                            chunkArray[x, y, z].Degenerate();
                        }

                    }

                }

            }
           

            if (loading)
            {
                // Captured on the first scan, one less than the queue size but at least 1, so
                // progress runs 0 to 1. For example, 21 queued gives 20: progress is 0 at 21 left,
                // 0.5 at 11 and 1 at 1.
                if(startingChunksToLoad == 0)
                { startingChunksToLoad = Mathf.Max(1, chunkGenQueue.Count - 1); }
            }
            lastChunkCheck = Time.time;
        }
        if (Time.time > lastChunkUpdate + 0.02f)
        {
            // One chunk per tick spreads mesh building over many frames.
            if (chunkGenQueue.Count > 0)
            {
                (chunkGenQueue[0] as Chunk).gameObject.SetActive(true);
                (chunkGenQueue[0] as Chunk).BuildLandMesh();
                (chunkGenQueue[0] as Chunk).BuildLiquidMesh();
                (chunkGenQueue[0] as Chunk).generated = true;
                chunkGenQueue.RemoveAt(0);
            }
            else
            {
                    // If no chunk is in range on the first scan, loading ends immediately.
                    loading = false;
                
            }
            lastChunkUpdate = Time.time;
        }
        // While loading, the pinned center makes the world middle mesh first; afterwards playerObj
        // must be assigned.
        if (loading)
        {
            centerPosition = new Vector3(worldSize.x / 2, worldSize.y / 2, worldSize.z / 2);
            loadingScreen.curProgress = 1f - ((chunkGenQueue.Count - 1f) / startingChunksToLoad);
        }
        else
        {
            centerPosition = playerObj.position;
        }
    }

    /// <summary>
    /// Writes a sphere of id 4, clipped to the world, centered height + 3 above the base, then a
    /// column of id 5 over 2 × height + 1 cells. The column is written second, so it overwrites the
    /// sphere where they meet. With height 6 and radius 4 the sphere spans 5 to 13 above the base
    /// and the column 0 to 12.
    /// </summary>
    private void PlantTree(int baseX, int baseY, int baseZ)
    {
        for (int x = baseX - treeProperties.radius; x <= baseX + treeProperties.radius; x++)
        {
            for (int y = baseY + (treeProperties.height + 3) - treeProperties.radius; y <= baseY + (treeProperties.height + 3) + treeProperties.radius; y++)
            {
                for (int z = baseZ - treeProperties.radius; z <= baseZ + treeProperties.radius; z++)
                {
                    if (Vector3.Distance(new Vector3(baseX, baseY + (treeProperties.height + 3), baseZ), new Vector3(x, y, z)) <= treeProperties.radius)
                    {
                        if (x >= 0 && x <= worldSize.x - 1 && y >= 0 && y <= worldSize.y - 1 && z >= 0 && z <= worldSize.z - 1)
                        { UpdateBlock(new Vector3(x, y, z), 4, true); }
                    }
                }

            }

        }

        for (int i = 0; i <= treeProperties.height * 2; i++)
        {
            UpdateBlock(new Vector3(baseX, baseY + i, baseZ), 5, true);
        }

    }

    float Perlin(Vector3 pos)
    {
        // Three noise layers weighted 64, 16 and 2; only the first depends on seed, so the other
        // two give the same values at the same coordinates in every world.
        return ((PerlinSimplexNoise.noise(pos.x * seed, pos.y * seed, pos.z * seed) * 64) + (PerlinSimplexNoise.noise(pos.x * 0.03f, pos.y * 0.05f, pos.z * 0.03f) * 16) + (PerlinSimplexNoise.noise(pos.x * 0.02f, pos.y * 0.02f, pos.z * 0.02f) * 2));
    }
    float PerlinCaves(Vector3 pos)
    {
        // Two layers weighted 16 and 8, the first sharing seed with Perlin.
        return ((PerlinSimplexNoise.noise(pos.x * seed, pos.y * seed, pos.z * seed) * 16) + (PerlinSimplexNoise.noise(pos.x * 0.03f, pos.y * 0.05f, pos.z * 0.03f) * 8));
    }


}
