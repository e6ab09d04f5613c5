/*
 * Builds the scene in code and links its parts: a chunk prefab removed from the scene's object
 * list, the terrain generator with walls, tile textures and a shared material, a loading screen, a
 * player whose camera child carries the pickaxe and underwater effects, and a canvas of inventory
 * controls. The player and the play objects start inactive, so frames skip their behaviours until
 * they are activated; the loading screen holds both. Fields keep the parts so Game can drive and
 * print them.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene: the objects, their components and the inspector values that the scene file
/// holds, built in code.
/// </summary>
public class GameScene
{
    public Generator generator;
    public Chunk chunkPrefab;
    public LoadingScreen loadingScreen;
    public Transform player;
    public Transform camera;
    public Pickaxe pickaxe;
    public CameraUnderwaterEffects underwater;
    public Inventory inventory;

    /// <summary>
    /// Entry i names the tile of block i + 1, so the eighteen entries cover blocks 1 to 18; Water
    /// at index 17 is block 18, which falls in the 11 to 20 range that Chunk draws in its liquid
    /// mesh.
    /// </summary>
    static readonly string[] tileNames = { "Grass", "Stone", "Dirt", "Leaves", "Wood", "", "Bedrock", "", "", "", "", "", "", "", "", "", "", "Water" };

    public GameScene(bool flat, bool texture)
    {
        // A single material instance goes to both the prefab's renderer and generator.mat_terrain;
        // Chunk also hands the renderer's material on to its liquid child.
        Material terrainMaterial = new Material();
        GameObject chunkObject = new GameObject("Chunk");
        chunkObject.AddComponent<MeshFilter>();
        chunkObject.AddComponent<MeshCollider>();
        chunkObject.AddComponent<MeshRenderer>().sharedMaterial = terrainMaterial;
        // The filter and collider are added before Chunk because BuildLandMesh and Degenerate
        // fetch both with GetComponent.
        chunkPrefab = chunkObject.AddComponent<Chunk>();
        // A prefab is an asset, not a part of the scene.
        Engine.objects.Remove(chunkObject);

        generator = new GameObject("Terrain").AddComponent<Generator>();
        generator.terrainType = flat ? Generator.TerrainType.Flat : Generator.TerrainType.Hills;
        generator.worldChunkPrefab = chunkPrefab;
        generator.worldBounds = new Generator.Bounds { north = Wall("North"), south = Wall("South"), east = Wall("East"), west = Wall("West") };
        generator.treeProperties = new Generator.TreeProperties();
        generator.mat_terrain = terrainMaterial;
        // Tile n is block n + 1; the blocks the world holds have named, blank placeholder tiles.
        generator.textures = new Generator.TerrainTexture[tileNames.Length];
        for (int i = 0; i < tileNames.Length; i++)
        {
            generator.textures[i] = new Generator.TerrainTexture { name = tileNames[i], texture = new Texture2D(32, 32) };
        }

        loadingScreen = new GameObject("Loading Screen").AddComponent<LoadingScreen>();
        loadingScreen.generator = generator;
        // Naming RectTransform in the type list makes the constructor use it as the transform, so
        // the cast gives a RectTransform rather than null.
        loadingScreen.loadingBar = new GameObject("Loading Bar", typeof(RectTransform)).transform as RectTransform;
        loadingScreen.text = new GameObject("Loading Text", typeof(RectTransform)).AddComponent<Text>();
        generator.loadingScreen = loadingScreen;

        GameObject playerObject = new GameObject("Player");
        player = playerObject.transform;
        playerObject.AddComponent<CharacterMotor>();
        playerObject.AddComponent<FPSControllerInput>();
        playerObject.AddComponent<MouseLook>().axes = MouseLook.RotationAxes.MouseX;
        playerObject.AddComponent<PlayerPosition>().generator = generator;
        playerObject.SetActive(false);
        generator.playerObj = player;
        loadingScreen.player = player;

        GameObject cameraObject = new GameObject("Camera");
        camera = cameraObject.transform;
        // With worldPositionStays false the local values stand as given, so the 0.6 is measured
        // from the player's position.
        camera.SetParent(player, false);
        camera.localPosition = new Vector3(0, 0.6f, 0);
        cameraObject.AddComponent<MouseLook>().axes = MouseLook.RotationAxes.MouseY;
        pickaxe = cameraObject.AddComponent<Pickaxe>();
        pickaxe.playerPositionScript = playerObject.GetComponent<PlayerPosition>();
        pickaxe.removeCube = new GameObject("Remove Cube", typeof(MeshRenderer)).transform;
        pickaxe.placementCube = new GameObject("Placement Cube").transform;
        pickaxe.mask = 1;
        underwater = cameraObject.AddComponent<CameraUnderwaterEffects>();
        underwater.gen = generator;
        underwater.blur = cameraObject.AddComponent<Blur>();
        underwater.fog = cameraObject.AddComponent<GlobalFog>();
        // All three start off, so Show reports no target and both effects off at first.
        underwater.blur.enabled = underwater.fog.enabled = pickaxe.removeCube.GetComponent<Renderer>().enabled = false;

        GameObject playObjects = new GameObject("Play Objects");
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(LoadAds));
        canvas.transform.SetParent(playObjects.transform, false);
        inventory = canvas.AddComponent<Inventory>();
        inventory.CanvasObj = canvas;
        inventory.itemNameDisplay = UI<Text>(canvas, "Item Name");
        inventory.selectionIcon = UI<RawImage>(canvas, "Selection");
        string[] itemNames = { "Grass", "Stone", "Dirt", "Wood", "Leaves" };
        int[] itemBlocks = { 1, 2, 3, 5, 4 };
        for (int i = 0; i < 5; i++)
        {
            // Slot order differs from tile order: Wood is slot 4 and block 5, Leaves slot 5 and
            // block 4, matching their tiles at indices 4 and 3.
            inventory.itemLibrary[i] = new Inventory.Item { name = itemNames[i], icon = new Texture2D(32, 32), blockIndex = itemBlocks[i] };
            inventory.equipSlots[i] = UI<RawImage>(canvas, "Slot " + (i + 1));
        }
        // Each button gets an Image in Button below, which Game.Show reads to print each button as
        // green or white.
        inventory.Butt1 = Button(canvas, 1);
        inventory.Butt2 = Button(canvas, 2);
        inventory.Butt3 = Button(canvas, 3);
        inventory.Butt4 = Button(canvas, 4);
        inventory.Butt5 = Button(canvas, 5);
        // Parenting Pause under Play Objects makes it inactive along with them, since
        // activeInHierarchy follows the parent chain.
        new GameObject("Pause").AddComponent<Pause>().transform.SetParent(playObjects.transform, false);
        playObjects.SetActive(false);
        loadingScreen.PlayObjects = playObjects;
        pickaxe.inventory = inventory;

        // Storing the atlas under TerrainTexture first lets code that loads that name from
        // Resources find it; without the flag nothing is stored and Resources.Load gives null for
        // it.
        if (texture)
        {
            // The editor's "Generate Texture" step, which saves the atlas as a resource.
            Resources.assets["TerrainTexture"] = generator.GenerateTexture();
            generator.ApplyTexture();
        }
    }

    static Transform Wall(string name)
    {
        return new GameObject(name, typeof(BoxCollider)).transform;
    }

    static T UI<T>(GameObject canvas, string name) where T : Component, new()
    {
        GameObject part = new GameObject(name, typeof(RectTransform));
        part.transform.SetParent(canvas.transform, false);
        return part.AddComponent<T>();
    }

    static Button Button(GameObject canvas, int number)
    {
        Button button = UI<Button>(canvas, "Button " + number);
        button.image = button.gameObject.AddComponent<Image>();
        return button;
    }
}
