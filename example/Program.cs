// The host's part: SampleScene built in code, and the player loop in a terminal, with characters for art.
using System;
using System.Linq;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

SceneManager.scenes["SampleScene"] = SampleScene.Build;
SceneManager.LoadScene("SampleScene");
Console.CursorVisible = false;
Console.Clear();
while (!Application.hasQuit)
{
    // A key is held for the frame that reads it.
    Input.keys.Clear();
    // All keys pressed since the last pass are drained and held for this one frame; ReadKey(true)
    // keeps them off the picture.
    while (Console.KeyAvailable)
    {
        var key = Console.ReadKey(true);
        // Only keys named like a KeyCode member, here the four arrows, parse.
        if (Enum.TryParse(key.Key.ToString(), out KeyCode code))
        {
            Input.keys.Add(code);
        }
        // A letter key acts as a click on the first active clickable object whose name starts with
        // it, upper-cased, so s presses Start; arrows carry no letter and match nothing.
        Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name[0] == char.ToUpper(key.KeyChar) && o.GetComponent<IPointerDownHandler>() != null)
            ?.GetComponent<IPointerDownHandler>().OnPointerDown(null);
    }
    Engine.Frame(0.05f);
    // 13 rows for y = 6 down to -6 and 21 columns for x = -10 to 10, the lines the walls in Build
    // sit on.
    var field = Enumerable.Range(0, 13).Select(row => new string(Enumerable.Range(-10, 21).Select(x => Cell(x, 6 - row)).ToArray()));
    var texts = Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<TextMeshProUGUI>()?.text ?? (o.GetComponent<IPointerDownHandler>() != null ? "[" + o.name[0] + "]" + o.name.Substring(1) : null));
    // Cursor home, then clearing past the new text, redraws in place each pass.
    Console.Write("\x1b[H" + string.Join("\n", field) + "\n\n" + string.Join("  ", texts.Where(t => t != null)) + "\x1b[J");
    Thread.Sleep(50);
}
Console.CursorVisible = true;
Console.WriteLine();

static char Cell(int x, int y)
{
    // Detectors are skipped so the cells they watch don't draw; a point is filled when it lies
    // strictly inside a collider's box, so a 0.9 body covers just its own whole point.
    var o = Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.GetComponent<Detector>() == null && g.GetComponent<Collider2D>() is Collider2D c
        && Math.Abs(c.transform.position.x - x) * 2 < c.size.x && Math.Abs(c.transform.position.y - y) * 2 < c.size.y);
    // The first matching object in the list decides; a body with none of these three, such as a
    // wall, draws as #.
    return o == null ? ' ' : o.GetComponent<SnakeController>() != null ? '@' : o.GetComponent<Food>() != null ? '*' : o.GetComponent<Tail>() != null ? 'o' : '#';
}

public static class SampleScene
{
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.parent = parent?.transform;
        g.transform.localPosition = new Vector2(x, y);
        g.SetActive(active);
        return g;
    }

    static TextMeshProUGUI Text(string name, string text, GameObject parent = null, bool active = true)
    {
        var t = Make(name, parent, active: active).AddComponent<TextMeshProUGUI>();
        t.SetText(text);
        return t;
    }

    /// <summary>
    /// At size 0.9, bodies one cell apart don't touch: Engine.Frame would need 1 × 2 &lt; 0.9 +
    /// 0.9.
    /// </summary>
    static GameObject Body(string name, GameObject parent, float x = 0, float y = 0, bool active = true, string tag = "Untagged", float width = 0.9f, float height = 0.9f)
    {
        var g = Make(name, parent, x, y, active, tag);
        g.AddComponent<Collider2D>().size = new Vector2(width, height);
        return g;
    }

    public static void Build()
    {
        var title = Text("Title", "SNAKE").gameObject;
        var menu = Make("Menu");
        // Inactive, so the walls and the snake under it neither run nor collide until something
        // activates it.
        var borders = Make("Borders", active: false);
        var start = Make("Start", menu).AddComponent<StartGame>();
        start.menu = menu;
        start.borders = borders;
        start.text = title;
        var help = Make("HelpPanel", active: false);
        Text("HelpText", "Arrows steer. Eat *; # or o ends the round.", help);
        Make("Help", menu).AddComponent<Instruction>().helpPanel = help;
        Make("Quit", menu).AddComponent<ExitBtn>();
        Make("Back", help).AddComponent<BackBtn>().helpPanel = help;
        var lose = Make("LosePanel", active: false);
        Text("LoseText", "You lost!", lose);
        Make("Restart", lose).AddComponent<Restart>();

        // Templates under an inactive parent never draw or run; Instantiate copies have no parent
        // and start active.
        var prefabs = Make("Prefabs", active: false);
        var food = Body("FoodPrefab", prefabs);
        var generator = food.AddComponent<Food>();
        // Instantiate repoints fields that name the original, so each food copy holds itself as
        // foodPrefab.
        generator.foodPrefab = food;
        // The extra 0.9 length carries each wall past the corners, leaving no gap where two walls
        // meet.
        generator.borderTop = Body("Top", borders, 0, 6, tag: "Die", width: 20.9f).transform;
        generator.borderBottom = Body("Bottom", borders, 0, -6, tag: "Die", width: 20.9f).transform;
        generator.borderLeft = Body("Left", borders, -10, 0, tag: "Die", height: 12.9f).transform;
        generator.borderRight = Body("Right", borders, 10, 0, tag: "Die", height: 12.9f).transform;
        var head = Body("Snake", borders, -5, 0);
        var snake = head.AddComponent<SnakeController>();
        snake.Rdet = snake.ActDet = Body("Rdet", head, 1, 0);
        snake.Ldet = Body("Ldet", head, -1, 0, false);
        snake.Udet = Body("Udet", head, 0, 1, false);
        snake.Ddet = Body("Ddet", head, 0, -1, false);
        foreach (var d in new[] { snake.Rdet, snake.Ldet, snake.Udet, snake.Ddet })
        {
            d.AddComponent<Detector>().snakeController = snake;
        }
        snake.sctext = Text("ScoreText", "Score:", active: false);
        snake.sc = Text("Score", "0", active: false);
        snake.bestsctext = Text("BestText", "Best:", active: false);
        snake.bestsc = Text("Best", "", active: false);
        snake.lose = lose;
        snake.generator = generator;
        snake.tailPrefab = Body("TailPrefab", prefabs, tag: "Die");
        snake.tailPrefab.AddComponent<Tail>();
    }
}
