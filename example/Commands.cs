// The player's typed commands: each line runs frames or passes a touch, a click or a phone event
// to the engine, and returns what it has to print (empty when nothing).
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Commands
{
    public const string Help = "commands: wait S | drag X1 Y1 X2 Y2 | tap X Y | click NAME | key escape | pause | resume | offline | online | screen W H | seed N | show | quit";

    const int DragFrames = 12;

    /// <summary>
    /// Set once "quit" has run; the host stops reading then (a test may clear it).
    /// </summary>
    public static bool Quit { get; set; }

    public static string Run(string line)
    {
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return "";
        }
        float[] numbers = Numbers(words);
        switch (words[0])
        {
            case "wait":
                if (numbers == null || numbers.Length != 1) break;
                EngineHost.RunSeconds(numbers[0]);
                return "";
            case "drag":
                if (numbers == null || numbers.Length != 4) break;
                Drag(new Vector2(numbers[0], numbers[1]), new Vector2(numbers[2], numbers[3]));
                return "";
            case "tap":
                if (numbers == null || numbers.Length != 2) break;
                Vector3 point = ToScreen(new Vector2(numbers[0], numbers[1]));
                EngineHost.MouseDown(point);
                EngineHost.Frame();
                EngineHost.MouseUp(point);
                EngineHost.Frame();
                return "";
            case "click":
                if (words.Length < 2) break;
                return Click(line.Trim().Substring(5).Trim());
            case "key":
                KeyCode key;
                if (words.Length != 2 || !Enum.TryParse(words[1], true, out key)) break;
                EngineHost.KeyDown(key);
                EngineHost.Frame();
                return "";
            case "pause":
            case "resume":
                if (words.Length != 1) break;
                EngineHost.ApplicationPause(words[0] == "pause");
                return "";
            case "offline":
            case "online":
                if (words.Length != 1) break;
                EngineHost.SetReachability(words[0] == "offline" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork);
                return "";
            case "screen":
                if (numbers == null || numbers.Length != 2) break;
                EngineHost.SetScreen((int)numbers[0], (int)numbers[1]);
                return "";
            case "show":
                if (words.Length != 1) break;
                return Show();
            case "seed":
                if (numbers == null || numbers.Length != 1) break;
                UnityEngine.Random.InitState((int)numbers[0]);
                return "";
            case "help":
                return Help;
            case "quit":
                if (words.Length != 1) break;
                EngineHost.ApplicationQuit();
                Quit = true;
                return "";
        }
        return "unknown command: " + line.Trim();
    }

    // The numbers after the command word, or null when one of them is not a number.
    static float[] Numbers(string[] words)
    {
        var numbers = new float[words.Length - 1];
        for (int i = 1; i < words.Length; i++)
        {
            if (!float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i - 1]))
            {
                return null;
            }
        }
        return numbers;
    }

    static Vector3 ToScreen(Vector2 world)
    {
        return Camera.main.WorldToScreenPoint(new Vector3(world.x, world.y, 0f));
    }

    // Press at from, move there to over a dozen frames, release.
    static void Drag(Vector2 from, Vector2 to)
    {
        EngineHost.MouseDown(ToScreen(from));
        EngineHost.Frame();
        for (int i = 1; i <= DragFrames; i++)
        {
            EngineHost.MouseMove(ToScreen(Vector2.Lerp(from, to, i / (float)DragFrames)));
            EngineHost.Frame();
        }
        EngineHost.MouseUp(ToScreen(to));
        EngineHost.Frame();
    }

    // Clicks the first active object of that name (a copy's "(Clone)" may be left out) that takes
    // a press: a pointer-down handler, an interactable button or a toggle.
    static string Click(string name)
    {
        bool found = false;
        foreach (GameObject candidate in EngineHost.SceneObjects())
        {
            if (!candidate || !candidate.activeInHierarchy || (candidate.name != name && candidate.name != name + "(Clone)"))
            {
                continue;
            }
            found = true;
            var button = candidate.GetComponent<Button>();
            var toggle = candidate.GetComponent<Toggle>();
            var handler = candidate.GetComponent<IPointerDownHandler>();
            bool pressable = (button != null && button.enabled && button.interactable) || (toggle != null && toggle.enabled && toggle.interactable);
            if (!pressable && handler == null)
            {
                continue;
            }
            if (handler != null)
            {
                handler.OnPointerDown(new PointerEventData(null));
            }
            if (button != null && button.enabled && button.interactable)
            {
                button.onClick.Invoke();
            }
            else if (toggle != null && toggle.enabled && toggle.interactable)
            {
                toggle.isOn = !toggle.isOn;
            }
            EngineHost.Frame();
            return "";
        }
        return found ? name + " is not interactable" : "nothing clickable named " + name;
    }

    // The board's rows from the top (a number, B for a bomb, . for an empty cell), the next group,
    // the loading spinner's angle, then every Text on screen.
    static string Show()
    {
        var text = new StringBuilder();
        var grid = UnityEngine.Object.FindObjectOfType<HexGridManager>();
        if (grid != null)
        {
            for (int row = HexGridManager.row - 1; row >= 0; row--)
            {
                var cells = new string[HexGridManager.column];
                for (int column = 0; column < cells.Length; column++)
                {
                    cells[column] = grid.IsHexGridPosCorrect(column, row) ? Cell(grid.hexGrid[column, row]) : " ";
                }
                text.AppendLine(string.Join(" ", cells).TrimEnd());
            }
            text.Append("next:");
            if (grid.nextHexGroup != null)
            {
                foreach (Transform hex in grid.nextHexGroup.transform.GetChild(0))
                {
                    text.Append(" ").Append(Cell(hex));
                }
            }
            text.AppendLine();
        }
        var spinner = UnityEngine.Object.FindObjectOfType<Loading>();
        if (spinner != null)
        {
            text.AppendLine("Loading: turned to " + spinner.transform.eulerAngles.z.ToString("0", CultureInfo.InvariantCulture) + " degrees");
        }
        foreach (GameObject shown in EngineHost.SceneObjects())
        {
            var label = shown ? shown.GetComponent<Text>() : null;
            if (label != null && label.enabled && shown.activeInHierarchy)
            {
                text.Append(shown.name).Append(": ").AppendLine(label.text.Replace("\n", " "));
            }
        }
        return text.ToString().TrimEnd('\n', '\r');
    }

    static string Cell(Transform hex)
    {
        if (hex == null)
        {
            return ".";
        }
        int number = hex.GetComponent<Hex>().HexNumber;
        return number > Hex.maxHexNumber ? "B" : number < 1 ? "?" : number.ToString();
    }
}
