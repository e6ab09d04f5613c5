/*
 * Reads commands from standard input, one a line, and drives the scene with them: frame steps,
 * input values, direct calls on the pickaxe and inventory, and a printed summary of the scene's
 * state. The constructor resets the engine and registers a builder as scene 0 that assigns the
 * rebuilt GameScene to scene, so commands and Show follow a reloaded scene. Held keys, presses and
 * axes are cleared after every frame, while the Globals stick values stay until the next move
 * command.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the game's scene, one typed command a line. Input lasts for the next frame only; the
/// stick (move) is held until changed.
/// </summary>
public class Game
{
    public GameScene scene;

    public Game(bool flat, bool texture)
    {
        Engine.Reset();
        // Engine.Reset does not touch Globals, so the stick and jump flag are cleared here for a
        // fresh game.
        Globals.MoveSideways = Globals.MoveForwards = 0;
        Globals.Jump = false;
        SceneManager.scenes[0] = () => scene = new GameScene(flat, texture);
        scene = new GameScene(flat, texture);
    }

    public static void Main(string[] args)
    {
        Game game = new Game(args.Contains("flat"), args.Contains("texture"));
        string line;
        while ((line = Console.ReadLine()) != null && game.Run(line))
        {
        }
    }

    /// <summary>
    /// Runs one command; false on quit.
    /// </summary>
    public bool Run(string line)
    {
        // Empty entries are dropped, so a blank line gives no words, FirstOrDefault gives null and
        // the null case does nothing.
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (word.FirstOrDefault())
        {
            case "frames":
                // Each step advances 0.02 seconds scaled by Time.timeScale; frames 50 at scale 1
                // moves Time.time on by one second.
                for (int i = 0; i < int.Parse(word[1]); i++)
                {
                    Engine.Frame(0.02f);
                    // Clearing after each step means a key or look set before frames 10 acts in
                    // the first of the ten only.
                    Input.held.Clear();
                    Input.pressed.Clear();
                    Input.axes.Clear();
                }
                break;
            case "move":
                Globals.MoveSideways = float.Parse(word[1]);
                Globals.MoveForwards = float.Parse(word[2]);
                break;
            case "look":
                Input.axes["Mouse X"] = float.Parse(word[1]);
                Input.axes["Mouse Y"] = float.Parse(word[2]);
                break;
            case "key":
                Input.held.Add(word[1]);
                break;
            case "esc":
                // Names are stored as KeyCode.ToString, the same string Input.GetKeyDown looks up.
                Input.pressed.Add(KeyCode.Escape.ToString());
                break;
            case "enter":
                Input.pressed.Add(KeyCode.Return.ToString());
                break;
            case "break":
                scene.pickaxe.LeftMouse();
                break;
            case "place":
                scene.pickaxe.RightMouse();
                break;
            case "button":
                // The number picks the method by name, so button 3 calls Inventory.Button3.
                typeof(Inventory).GetMethod("Button" + word[1]).Invoke(scene.inventory, null);
                break;
            case "jump":
                scene.inventory.Jump();
                break;
            case "menu":
                scene.inventory.LoadNewScene();
                break;
            case "show":
                Show();
                break;
            case "quit":
                return false;
            case null:
                break;
            default:
                Console.WriteLine("Unknown command: " + word[0]);
                break;
        }
        return true;
    }

    void Show()
    {
        GameScene s = scene;
        Console.WriteLine("labels: " + string.Join(" | ", GUILayout.labels));
        // The bool test on the loading screen fails once it is destroyed, which prints loading:
        // done.
        Console.WriteLine(s.loadingScreen ? $"loading: {s.loadingScreen.text.text} {s.loadingScreen.curProgress:0.00}, bar {s.loadingScreen.loadingBar.sizeDelta.x:0}" : "loading: done");
        Inventory inv = s.inventory;
        string buttons = string.Join(" ", new[] { inv.Butt1, inv.Butt2, inv.Butt3, inv.Butt4, inv.Butt5 }.Select(b => b.image.color.Equals(Color.green) ? "green" : "white"));
        Console.WriteLine($"item: {inv.itemNameDisplay.text} (slot {inv.selection}), marker {inv.selectionIcon.rectTransform.anchoredPosition}, buttons {buttons}");
        Console.WriteLine($"player: {s.player.position}, facing {s.player.localEulerAngles.y:0}; camera: {s.camera.position}, pitch {s.camera.localEulerAngles.x:0}");
        Console.WriteLine(s.pickaxe.removeCube.GetComponent<Renderer>().enabled ? $"target: {Cell(s.pickaxe.removeCube)}; in front: {Cell(s.pickaxe.placementCube)}" : "target: none");
        Console.WriteLine($"underwater effects: blur {(s.underwater.blur.enabled ? "on" : "off")}, fog {(s.underwater.fog.enabled ? "on" : "off")}");
        Console.WriteLine($"time scale: {Time.timeScale}, cursor {(Cursor.visible ? "shown" : "hidden")}");
    }

    string Cell(Transform cube)
    {
        // Flooring maps a position such as (3.5, 10.5, -0.5) to cell (3, 10, -1).
        Vector3 cell = new Vector3(Mathf.Floor(cube.position.x), Mathf.Floor(cube.position.y), Mathf.Floor(cube.position.z));
        return $"cell {cell} block {scene.generator.GetBlock(cell)}";
    }
}
