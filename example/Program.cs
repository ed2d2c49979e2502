/*
 * Reads commands from standard input one line at a time until input ends. After the screen size is
 * set and the scene built, one frame runs and the screen is printed. Each line then becomes a
 * click, a pointer event or a wait, and is followed by one more frame and another print. Clicks
 * and pointer events go straight to the first matching active object, with no hit testing by
 * position.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The host: loads the scene, runs its frames and hands typed clicks and pointer moves to the game.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length == 2)
        {
            Screen.SetResolution(int.Parse(args[0]), int.Parse(args[1]), false);
        }
        else
        {
            Screen.SetResolution(1080, 1920, false);
        }
        MazeScene.Load();
        PlayerLoop.RunFrame();
        PrintScreen();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            if (words[0] == "click" && words.Length == 2)
            {
                // Only active objects are searched, so buttons on hidden panels or templates can't
                // be clicked; with duplicate names the one made first wins.
                Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == words[1]);
                if (button == null)
                {
                    Console.WriteLine("no button " + words[1] + " to click here");
                }
                else
                {
                    button.onClick.Invoke();
                }
            }
            else if (words[0] == "press" || words[0] == "drag" || words[0] == "release")
            {
                // Without coordinates the pointer keeps its last position, so a bare release lets
                // go where the last drag left it.
                if (words.Length == 3)
                {
                    Input.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0);
                }
                // StartPanel turns the skin, MazeGameGroup is the joystick; one of them shows at a time.
                MonoBehaviour panel = Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(b => b is IPointerDownHandler);
                if (panel == null)
                {
                    Console.WriteLine("nothing here takes pointer events");
                }
                else if (words[0] == "press")
                {
                    ((IPointerDownHandler)panel).OnPointerDown(new PointerEventData());
                }
                else if (words[0] == "drag")
                {
                    ((IDragHandler)panel).OnDrag(new PointerEventData());
                }
                else
                {
                    ((IPointerUpHandler)panel).OnPointerUp(new PointerEventData());
                }
            }
            else if (words[0] == "wait" && words.Length == 2)
            {
                float seconds = float.Parse(words[1], CultureInfo.InvariantCulture);
                // With deltaTime 0.02, wait 0.05 runs frames here at t 0.02 and 0.04 and one more
                // below: three frames, or 0.06 seconds. A wait of 0.02 or less runs only that last
                // frame.
                for (float t = Time.deltaTime; t < seconds; t += Time.deltaTime)
                {
                    PlayerLoop.RunFrame();
                }
            }
            else
            {
                Console.WriteLine("commands: click NAME, press X Y, drag X Y, release, wait SECONDS");
            }
            // Every line, even an unknown or failed command, advances one frame before the print.
            PlayerLoop.RunFrame();
            PrintScreen();
        }
    }

    /// <summary>
    /// Every active text by its object's name, the buttons that can be clicked and, while a level is
    /// played, the prisoner.
    /// </summary>
    static void PrintScreen()
    {
        Console.WriteLine("----");
        foreach (Text text in Object.FindObjectsOfType<Text>())
        {
            Console.WriteLine(text.gameObject.name + ": " + text.text);
        }
        Console.WriteLine("buttons: " + string.Join(" ", Object.FindObjectsOfType<Button>().Select(b => b.gameObject.name)));
        // The prisoner line needs the current level's player, so it is printed only while the
        // state is Game; the heading is the y rotation rounded to whole degrees.
        if (GameManager.gameManagerInstace.gameState == enGameStatus.Game)
        {
            Transform prisoner = GameManager.gameManagerInstace.mazePanel.mazeGameGroup.thisMazeLevelPrefab.player.transform;
            Console.WriteLine("prisoner: " + prisoner.position + " heading " + prisoner.eulerAngles.y.ToString("0", CultureInfo.InvariantCulture));
        }
    }
}
