/*
 * Drives SampleScene headless under xUnit the way the host does: buttons are pressed by calling
 * OnPointerDown directly, and time moves by Engine.Frame in 0.2 s steps. The engine keeps its
 * state in static fields, so the constructor, which xUnit runs before every test, rebuilds the
 * scene and resets that state. The tests then read the scene's objects and components to check
 * menus, movement, eating, losing, the saved best score, restart and food placement.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class JobTests
{
    /// <summary>
    /// A new temp file per test makes PlayerPrefs load afresh and keeps saved scores apart; the
    /// time scale and held keys are static and would outlive a test.
    /// </summary>
    public JobTests()
    {
        PlayerPrefs.path = Path.GetTempFileName();
        SceneManager.scenes["SampleScene"] = SampleScene.Build;
        SceneManager.LoadScene("SampleScene");
        Time.timeScale = 1;
        Input.keys.Clear();
    }

    /// <summary>
    /// Searches all objects, inactive templates too, and throws if none has T.
    /// </summary>
    static T Find<T>() => Engine.objects.Select(o => o.GetComponent<T>()).First(c => c != null);

    /// <summary>
    /// Only active objects count, so the inactive food template is left out.
    /// </summary>
    static GameObject[] Foods() => Engine.objects.Where(o => o.activeInHierarchy && o.GetComponent<Food>() != null).ToArray();

    static void Press<T>() where T : IPointerDownHandler => Find<T>().OnPointerDown(null);

    static SnakeController Play(int frames)
    {
        Press<StartGame>();
        return Frames(frames);
    }

    /// <summary>
    /// Each frame is 0.2 s of game time.
    /// </summary>
    static SnakeController Frames(int count)
    {
        for (var i = 0; i < count; i++)
        {
            Engine.Frame(0.2f);
        }
        return Find<SnakeController>();
    }

    [Fact]
    public void StartShowsFieldScoresBestAndFoodThenMoves()
    {
        PlayerPrefs.SetInt("BestScore", 7);
        var x = Find<SnakeController>().transform.position.x;
        var snake = Play(2);
        Assert.False(Find<StartGame>().menu.activeSelf);
        Assert.True(new[] { snake.sctext, snake.sc, snake.bestsctext, snake.bestsc }.All(t => t.gameObject.activeSelf));
        Assert.Equal("7", snake.bestsc.text);
        Assert.Single(Foods());
        Assert.Equal(x + 2, snake.transform.position.x);
    }

    [Fact]
    public void HelpOpensAndCloses()
    {
        Press<Instruction>();
        Assert.True(Find<BackBtn>().helpPanel.activeSelf);
        Press<BackBtn>();
        Assert.False(Find<Instruction>().helpPanel.activeSelf);
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Press<ExitBtn>();
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void ArrowTurnsHeadAndDetectorButNotStraightBack()
    {
        var snake = Play(1);
        var p = snake.transform.position;
        Input.keys.Add(KeyCode.UpArrow);
        // A zero-length frame reads the key without moving; Left then joins Up, and Down alone
        // would reverse, yet the snake must go up twice.
        Engine.Frame(0);
        Input.keys.Add(KeyCode.LeftArrow);
        Frames(1);
        Input.keys = new() { KeyCode.DownArrow };
        Frames(1);
        Assert.Equal(p + Vector2.up + Vector2.up, snake.transform.position);
        Assert.Equal(new[] { snake.Udet }, new[] { snake.Rdet, snake.Ldet, snake.Udet, snake.Ddet, snake.ActDet }.Where(d => d.activeSelf).Distinct());
    }

    [Fact]
    public void EatingRespawnsOneFoodThenGrowsTailAndScores()
    {
        var snake = Play(1);
        Foods().ToList().ForEach(Object.Destroy);
        var head = snake.transform.position;
        var food = Object.Instantiate(snake.generator.foodPrefab, head + new Vector2(2, 0), Quaternion.identity);
        Frames(1);
        Assert.False(food.activeInHierarchy);
        Assert.Single(Foods());
        Frames(2);
        // The score label is expected with a leading space.
        Assert.Equal((1, " 1"), (snake.Score, snake.sc.text));
        Assert.Equal(head + new Vector2(2, 0), Assert.Single(snake.tail).position);
    }

    [Fact]
    public void HittingAWallLosesStopsTimeAndSavesAHigherScore()
    {
        PlayerPrefs.SetInt("BestScore", 3);
        var snake = Play(1);
        Foods().ToList().ForEach(Object.Destroy);
        snake.Score = 4;
        // From x = -5, 21 one-cell steps would pass the wall at x = 10, so the two further frames
        // confirm the head has stopped.
        var p = Frames(20).transform.position;
        Frames(2);
        Assert.True(snake.lose.activeSelf);
        Assert.Equal(p, snake.transform.position);
        Assert.Equal(4, PlayerPrefs.GetInt("BestScore"));
    }

    [Fact]
    public void BestScoreIsShownAfterANewRun()
    {
        var snake = Play(1);
        snake.Score = 6;
        snake.SaveScore();
        // A new path is read afresh, as in a new run.
        File.Copy(PlayerPrefs.path, PlayerPrefs.path += ".new");
        SceneManager.LoadScene("SampleScene");
        Assert.Equal("6", Play(1).bestsc.text);
    }

    [Fact]
    public void RestartLoadsAFreshSceneAndTimeRunsAgain()
    {
        Play(1).ate = true;
        Frames(20);
        Press<Restart>();
        Assert.True(Find<StartGame>().menu.activeSelf);
        var x = Find<SnakeController>().transform.position.x;
        var snake = Play(1);
        Assert.Equal((x + 1, 0, 0), (snake.transform.position.x, snake.Score, snake.tail.Count));
    }

    [Fact]
    public void FoodFallsOnAWholeFreePointInsideBordersAfterRetries()
    {
        // Leaves only x = 6 and 7 free.
        var blocker = new GameObject("Blocker");
        blocker.transform.localPosition = new Vector2(-4, 0);
        // A 16 × 20 box at x = -4 covers x from -12 to 4 and the whole field in y, so most random
        // tries land on it.
        blocker.AddComponent<Collider2D>().size = new Vector2(16, 20);
        Play(1);
        var p = Assert.Single(Foods()).transform.position;
        Assert.Equal(new Vector2((int)p.x, (int)p.y), p);
        Assert.InRange(p.x, 6, 9);
        Assert.InRange(p.y, -5, 5);
    }

    [Fact]
    public void FoodTouchedByADieObjectIsReplaced()
    {
        var snake = Play(1);
        var food = Assert.Single(Foods());
        // A Die-tagged tail copy is placed right on the food.
        Object.Instantiate(snake.tailPrefab, food.transform.position, Quaternion.identity);
        Frames(1);
        Assert.False(food.activeInHierarchy);
        Assert.NotEqual(food.transform.position, Assert.Single(Foods()).transform.position);
    }
}
