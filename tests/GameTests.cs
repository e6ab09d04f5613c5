/*
 * xUnit tests that build a Game, drive it with text commands through Game.Run and then read its
 * scene: block ids from the generator, vertex counts of chunk meshes, the player and camera
 * transforms, inventory UI and engine statics such as Time.timeScale. Each input command, such as
 * look, break, place, key or esc, is followed by a frames command, which advances the game so the
 * input can act. Play makes a finished flat world, Block and LandMesh read the world, and Output
 * captures what the game writes to the console. Every test starts from a new Game.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // A flat world puts the player at (128, 10, 128), standing on grass at height 8.
    static Game Play(bool flat = true)
    {
        // With the second flag false no terrain atlas is made, and a game made that way logs that
        // the texture is not found. The loading test shows that 150 one-frame steps are enough for
        // loading to end.
        Game game = new Game(flat, false);
        game.Run("frames 150");
        return game;
    }

    /// <summary>
    /// Each command goes through Game.Run in the order given, so an input and the frames that let
    /// it act can be listed in one call.
    /// </summary>
    static void Run(Game game, params string[] commands)
    {
        foreach (string command in commands)
        {
            game.Run(command);
        }
    }

    /// <summary>
    /// The cell holding the point; 0 is empty, as the break tests expect, and the tests use 18 for
    /// water.
    /// </summary>
    static int Block(Game game, float x, float y, float z) => game.scene.generator.GetBlock(new Vector3(x, y, z));

    /// <summary>
    /// Chunk indices are world coordinates over 16, since the 256 faces of one chunk make 16 by 16
    /// cells. The player at x and z 128 is therefore in chunk 8, 8, and a chunk that has not been
    /// built has a null mesh.
    /// </summary>
    static Mesh LandMesh(Game game, int x, int z) => game.scene.generator.chunkArray[x, 0, z].GetComponent<MeshFilter>().mesh;

    static string Output(Action action)
    {
        // The real console writer is put back in finally, so an action that throws still leaves
        // later output going to the console.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    [Fact]
    public void LoadingFillsTheBarThenPlacesThePlayer()
    {
        // Built without Play so that each of the first frames can be watched; the loop ends once
        // the loading screen tests false, or after 150 frames.
        Game game = new Game(true, false);
        LoadingScreen loading = game.scene.loadingScreen;
        float last = 0;
        for (int i = 0; i < 150 && loading; i++)
        {
            game.Run("frames 1");
            Assert.Equal("Making New World...", loading.text.text);
            // The bar is 200 wide per unit of progress: at 0.5 it is 100 wide, compared to 3
            // decimals.
            Assert.Equal(200 * loading.curProgress, loading.loadingBar.sizeDelta.x, 3);
            // The first frame's progress lies in 0 to 0.1, and each later one is no less than the
            // one before and at most 1.
            Assert.InRange(loading.curProgress, i == 0 ? 0 : last, i == 0 ? 0.1f : 1);
            last = loading.curProgress;
        }
        Assert.False(loading);
        Assert.Equal(1, last);
        // At the frame loading ends the player is placed at y 12, above the height of 10 that
        // Play's longer run reaches.
        Assert.Equal(new Vector3(128, 12, 128), game.scene.player.position);
        Assert.True(game.scene.player.gameObject.activeSelf && game.scene.inventory.gameObject.activeInHierarchy);
        // Only the grass tops face the air: 256 faces of 4 corners.
        Assert.Equal(1024, LandMesh(game, 8, 8).vertices.Length);
        // Chunk 0, 0 lies far from the player in chunk 8, 8 and has no mesh.
        Assert.Null(LandMesh(game, 0, 0));
    }

    [Fact]
    public void HillsHaveBedrockWaterAndVaryingHeights()
    {
        Game game = new Game(false, false);
        // One frame is enough here, since only block ids are read, not meshes.
        game.Run("frames 1");
        int[] tops = new int[256];
        for (int x = 0; x < 256; x++)
        {
            // Along z 128, every column has 7 at y 0 and no empty cell up to y 6.
            Assert.Equal(7, Block(game, x, 0, 128));
            Assert.All(Enumerable.Range(0, 7), y => Assert.NotEqual(0, Block(game, x, y, 128)));
            // The top is the highest cell below 64 that is not empty; a spread of more than 3
            // between the highest and lowest tops shows the ground is not flat.
            tops[x] = Enumerable.Range(0, 64).Last(y => Block(game, x, y, 128) != 0);
        }
        Assert.True(tops.Max() - tops.Min() > 3);
    }

    [Fact]
    public void ChunksNearThePlayerAreBuiltAndFarOnesDropped()
    {
        Game game = Play();
        // At (20, 10, 20) the player is in chunk 1, 1 (20 / 16), so chunk 0, 0 is near and chunk
        // 8, 8, where the world began, is far enough to be dropped within 100 frames.
        game.scene.player.position = new Vector3(20, 10, 20);
        game.Run("frames 100");
        Chunk near = game.scene.generator.chunkArray[0, 0, 0], far = game.scene.generator.chunkArray[8, 0, 8];
        Assert.True(near.generated && near.gameObject.activeSelf);
        Assert.NotNull(LandMesh(game, 0, 0));
        Assert.False(far.generated || far.gameObject.activeSelf);
        Assert.Null(LandMesh(game, 8, 8));
    }

    [Fact]
    public void BreakingEmptiesTheCellAndRebuildsBothChunks()
    {
        Game game = Play();
        // At x = 128 the target cell is on the face between chunks 7 and 8.
        Run(game, "look 0 -3", "frames 1", "break", "frames 2");
        Assert.Equal(0, Block(game, 128, 8, 129));
        // The broken cell's top face goes (-4), and the hole shows its floor and three walls
        // inside chunk 8 (4 faces of 4 corners, +16). Its wall at x 127 belongs to chunk 7, which
        // gains one face (+4).
        Assert.Equal(1024 - 4 + 16, LandMesh(game, 8, 8).vertices.Length);
        Assert.Equal(1024 + 4, LandMesh(game, 7, 8).vertices.Length);
        // Layer 0 stays as generated.
        game.scene.generator.UpdateBlock(new Vector3(5, 0, 5), 0, false);
        Assert.Equal(2, Block(game, 5, 0, 5));
    }

    [Fact]
    public void PlacingFillsTheCellInFrontButNotThePlayers()
    {
        Game game = Play();
        Inventory.Item grass = game.scene.inventory.itemLibrary[0];
        // With blockIndex -1 the selected item places nothing, so the target cell stays empty.
        grass.blockIndex = -1;
        Run(game, "look 0 -3", "frames 1", "place", "frames 2");
        Assert.Equal(0, Block(game, 128, 9, 129));
        // The click is dropped: giving the item a block places nothing until the next click.
        grass.blockIndex = 1;
        game.Run("frames 1");
        Assert.Equal(0, Block(game, 128, 9, 129));
        Run(game, "place", "frames 2");
        Assert.Equal(1, Block(game, 128, 9, 129));
        // Looking 2 units down aims at the player's own cell (128, 9, 128): the placement cube
        // sits at its centre, half a unit in on each axis, but no block is put there.
        Run(game, "look 0 -2", "frames 1", "place", "frames 2");
        Assert.Equal(new Vector3(128.5f, 9.5f, 128.5f), game.scene.pickaxe.placementCube.position);
        Assert.Equal(0, Block(game, 128, 9, 128));
    }

    [Fact]
    public void WaterHasNoColliderSoTheTargetStaysUnderIt()
    {
        Game game = Play();
        // Item 0 now places block 18, water.
        game.scene.inventory.itemLibrary[0].blockIndex = 18;
        Run(game, "look 0 -3", "frames 1", "place", "frames 2");
        Assert.Equal(18, Block(game, 128, 9, 129));
        // After water fills (128, 9, 129), the remove target stays at the centre of the grass cell
        // (128, 8, 129) under it.
        Assert.Equal(new Vector3(128.5f, 8.5f, 129.5f), game.scene.pickaxe.removeCube.position);
        // Water shows its top and sides; the grass under it keeps its top.
        Transform chunk = game.scene.generator.chunkArray[8, 0, 8].transform;
        GameObject liquid = Engine.objects.Single(g => g.name == "Liquid" && g.transform.parent == chunk);
        // 20 corners make 5 faces of 4.
        Assert.Equal(20, liquid.GetComponent<MeshFilter>().mesh.vertices.Length);
        Assert.Equal(1024, LandMesh(game, 8, 8).vertices.Length);
    }

    [Fact]
    public void KeysAndButtonsSelectTheItem()
    {
        Game game = Play();
        Inventory inventory = game.scene.inventory;
        // The name shown follows the selection a frame later.
        Run(game, "key 3", "frames 2");
        Assert.Equal("Dirt", inventory.itemNameDisplay.text);
        Assert.Equal(0, inventory.selectionIcon.rectTransform.anchoredPosition.x);
        Run(game, "button 5", "frames 2");
        Assert.Equal("Leaves", inventory.itemNameDisplay.text);
        Assert.Equal(200, inventory.selectionIcon.rectTransform.anchoredPosition.x);
        // Only the chosen button turns green; the other four are white.
        Assert.Equal(Color.green, inventory.Butt5.image.color);
        Assert.All(new[] { inventory.Butt1, inventory.Butt2, inventory.Butt3, inventory.Butt4 }, b => Assert.Equal(Color.white, b.image.color));
        // The fifth slot shows the same texture object as the fifth item's icon.
        Assert.Same(inventory.itemLibrary[4].icon, inventory.equipSlots[4].texture);
    }

    [Fact]
    public void TheStickWalksThePlayerWhereItFaces()
    {
        Game game = Play();
        // With the stick held forward for 51 frames the player moves 6 units along +z, the way it
        // faces at the start, and stays at height 10.
        Run(game, "move 0 1", "frames 51");
        Assert.Equal(new Vector3(128, 10, 134), game.scene.player.position, (a, b) => Vector3.Distance(a, b) < 0.01f);
        // A quarter turn right, forward is along +x.
        Run(game, "look 6 0", "frames 1", "frames 50");
        Assert.InRange(game.scene.player.position.x, 133.5f, 134.5f);
    }

    [Fact]
    public void TheJumpButtonAndKeyBothJump()
    {
        Game game = Play();
        Run(game, "jump", "frames 5");
        Assert.True(game.scene.player.position.y > 10.5f);
        // Five frames after the button the jump flag reads false again, and 100 frames later the
        // player is back at height 10.
        Assert.False(Globals.Jump);
        game.Run("frames 100");
        Assert.Equal(10, game.scene.player.position.y);
        Run(game, "key Jump", "frames 5");
        Assert.True(game.scene.player.position.y > 10.5f);
    }

    [Fact]
    public void LookingTurnsTheBodyAndTiltsTheCameraOnlyWhileTheCursorIsHidden()
    {
        Game game = Play();
        Run(game, "look 2 1", "frames 1");
        // look 2 1 turns the body 2 x 15 = 30 degrees and the camera -15, which eulerAngles gives
        // as 345. look 0 10 would add -150 more, but the pitch stops at 300, that is -60.
        Assert.Equal(30, game.scene.player.localEulerAngles.y, 3);
        Assert.Equal(345, game.scene.camera.localEulerAngles.x, 3);
        Run(game, "look 0 10", "frames 1");
        Assert.Equal(300, game.scene.camera.localEulerAngles.x, 3);
        // After esc the cursor is shown, and look 2 0 leaves the body at 30.
        Run(game, "esc", "frames 1", "look 2 0", "frames 1");
        Assert.Equal(30, game.scene.player.localEulerAngles.y, 3);
    }

    [Fact]
    public void PauseHoldsEditsUntilReturn()
    {
        Game game = Play();
        Run(game, "look 0 -3", "esc", "frames 1");
        // An esc in the same frame as the look pauses the game: time stops and the cursor shows.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Cursor.visible);
        Assert.Equal("Press enter to unpause", GUILayout.labels[0]);
        // While paused, break leaves the grass (1) at the target; the edit is made once enter
        // resumes.
        Run(game, "break", "frames 5");
        Assert.Equal(1, Block(game, 128, 8, 129));
        Run(game, "enter", "frames 2");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Press escape to pause", GUILayout.labels[0]);
        Assert.Equal(0, Block(game, 128, 8, 129));
    }

    [Fact]
    public void EffectsFollowTheCameraInAndOutOfWater()
    {
        Game game = Play();
        CameraUnderwaterEffects effects = game.scene.underwater;
        // Water in the cell at the player's position turns blur and fog on at the next frame, and
        // emptying that cell turns them off.
        game.scene.generator.UpdateBlock(new Vector3(128, 10, 128), 18, false);
        game.Run("frames 1");
        Assert.True(effects.blur.enabled && effects.fog.enabled);
        game.scene.generator.UpdateBlock(new Vector3(128, 10, 128), 0, false);
        game.Run("frames 1");
        Assert.False(effects.blur.enabled || effects.fog.enabled);
    }

    [Fact]
    public void BuoyancyAnswersForThePlayersCell()
    {
        Game game = Play();
        Vector3 size = new Vector3(1, 2, 1);
        // For size (1, 2, 1) at (128, 10, 128) the dry cells give false. Water at (127, 10, 127)
        // or at (127, 9, 127) gives true, and each is set back to empty before the next check.
        Assert.False(game.scene.generator.PlayerBouyancy(game.scene.player.position, size));
        // Water at the head alone, above a dry first cell.
        game.scene.generator.UpdateBlock(new Vector3(127, 10, 127), 18, false);
        Assert.True(game.scene.generator.PlayerBouyancy(game.scene.player.position, size));
        game.scene.generator.UpdateBlock(new Vector3(127, 10, 127), 0, false);
        game.scene.generator.UpdateBlock(new Vector3(127, 9, 127), 18, false);
        Assert.True(game.scene.generator.PlayerBouyancy(game.scene.player.position, size));
    }

    [Fact]
    public void TheMenuShowsAnAdUnlessNoAdsThenMakesANewWorld()
    {
        Game game = Play();
        GameScene old = game.scene;
        // The menu command prints the ad and loads scene 0. One frame later a new GameScene
        // stands, the old generator's object is gone from Engine.objects, and the new world has
        // its chunk array.
        string output = Output(() => Run(game, "menu", "frames 1"));
        Assert.Contains("Full-page ad shown", output);
        Assert.Contains("Loading scene 0", output);
        Assert.NotSame(old, game.scene);
        Assert.DoesNotContain(old.generator.gameObject, Engine.objects);
        Assert.NotNull(game.scene.generator.chunkArray);
        PlayerPrefs.SetInt("NoAds", 1);
        // With NoAds set to 1 the ad line is not printed.
        Assert.DoesNotContain("Full-page ad shown", Output(() => game.Run("menu")));
    }

    [Fact]
    public void GenerateTexturePacksTheTilesForTheChunks()
    {
        // With the second flag true the atlas is made, so Resources can load TerrainTexture.
        Game game = new Game(true, true);
        Generator generator = game.scene.generator;
        Texture2D atlas = (Texture2D)Resources.Load("TerrainTexture");
        // 18 tiles need a grid of side 8: 256 pixels of 32-pixel tiles.
        Assert.Equal(256, atlas.width);
        Assert.Equal(8, game.scene.chunkPrefab.textureSize);
        // Tile 17 sits at (2, 1), that is 17 / 8 and 17 % 8 in the grid of side 8.
        Assert.Equal(new Vector2(2, 1), generator.textures[17].position);
        Assert.Same(atlas, generator.mat_terrain.mainTexture);
        Assert.DoesNotContain("Terrain texture not found", Output(() => game.Run("frames 150")));
        // Grass is block 1, so its tops take tile 0.
        Assert.All(LandMesh(game, 8, 8).uv, uv => Assert.True(uv.x <= 0.125f && uv.y <= 0.125f));
        // Without the atlas the game logs on its first frame that the texture is not found.
        Assert.Contains("Terrain texture not found", Output(() => new Game(true, false).Run("frames 1")));
    }

    [Fact]
    public void EditorWorldBuildsEveryChunk()
    {
        Game game = new Game(true, false);
        // GenerateWorld(true) builds every chunk, not only those near the player; each one has the
        // flat 1024-corner mesh and myTransform set to its own transform.
        game.scene.generator.GenerateWorld(true);
        foreach (Chunk chunk in game.scene.generator.chunkArray)
        {
            Assert.True(chunk.generated);
            Assert.Same(chunk.transform, chunk.myTransform);
            Assert.Equal(1024, chunk.GetComponent<MeshFilter>().mesh.vertices.Length);
        }
    }
}
