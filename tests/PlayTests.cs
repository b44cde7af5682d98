/*
 * Plays through the game loop itself: the ad banner around the bus ride, bubbles opened by holding
 * a character and the ghost following the pointer. It also covers stars lost to wrong clicks but
 * never lowered, leaving a level by the menu or the space key, and time attack with its shuffled
 * order, countdown and best score. Commands run through Play and LevelTests, and the printed ad:
 * and sound: lines are checked, the ad lines in the order they appear.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests {
    const string Loaded = "ad: banner ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX loaded at Top";

    /// <summary>
    /// Keeps only the trimmed ad lines, in output order, so the asserts can compare whole
    /// sequences.
    /// </summary>
    static string[] AdLines(string output) {
        return output.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("ad:")).ToArray();
    }

    [Fact]
    public void ALevelButtonRidesTheBusWithTheBannerShownAndDropsThatGroup() {
        Play.Main(Play.Save(16));
        // At the main menu the banner is loaded and then hidden.
        Assert.Equal(new[] { Loaded, "ad: banner hidden" }, AdLines(Play.Output()));
        Play.Run("click PlayButton", "click LevelButton03", "wait 1");
        Assert.Equal(new[] { "ad: banner shown" }, AdLines(Play.Output()));
        // After 1 second the group has not arrived; by 2.5 seconds it has.
        Assert.Null(Play.Find("Puzzle03(Clone)"));
        Play.Run("wait 1.5");
        Assert.NotNull(Play.Find("Puzzle03(Clone)"));
        Play.Run("wait 2");
        // Once the group is there, the banner is destroyed, then a new one is loaded and hidden
        // again.
        Assert.Equal(new[] { "ad: banner destroyed", Loaded, "ad: banner hidden" }, AdLines(Play.Output()));
    }

    [Fact]
    public void PressingACharacterPopsTheBubbleReleasingOpensItAndOnlyAShortTapOutsideClosesIt() {
        Manager manager = LevelTests.Start(2);
        // A 0.3-second hold plays both bubble sounds and shows every circle, but the bubble itself
        // appears only half a second later.
        Play.Run("hold ShirtGuy 0.3");
        string output = Play.Output();
        Assert.Contains("sound: BubbleSound01", output);
        Assert.Contains("sound: BubbleSound03", output);
        Assert.All(manager.Circles, circle => Assert.True(circle.activeSelf));
        Assert.Null(Play.Find("ShirtGuyBubble"));
        Play.Run("wait 0.5");
        Assert.NotNull(Play.Find("ShirtGuyBubble"));

        Play.Run("click ShirtGuyBubble");
        // A click inside the bubble counts as one click.
        Assert.Equal(1, Manager.clickCount);
        // A one-second hold outside leaves the bubble open; only a short click closes it.
        Play.Run("hold Empty 1", "wait 0.5");
        Assert.NotNull(Play.Find("ShirtGuyBubble"));
        Play.Run("click Empty", "wait 0.5");
        Assert.Null(Play.Find("ShirtGuyBubble"));
    }

    [Fact]
    public void TheGhostFollowsThePointerSidewaysWhileHeldAndStopsWithinStopDistance() {
        Manager manager = Play.Main();
        Vector3 start = manager.Ghost.transform.position;
        // With the pointer held at screen point -1, -1.5 for 3 seconds, the ghost ends
        // stopDistance to the right of -1, within 0.01, and its height never changes.
        Play.Run("hold -1 -1.5 3");
        Vector3 ghost = manager.Ghost.transform.position;
        Assert.InRange(ghost.x - -1f, manager.stopDistance - 0.01f, manager.stopDistance);
        Assert.Equal(start.y, ghost.y);
    }

    [Fact]
    public void WrongClicksCountSoASolvedLevelGetsFewerStarsAndTheNextGroupArrives() {
        LevelTests.Start(1);
        // The two clicks on OldBubble count as wrong, so the level still solves but saves 2 stars
        // instead of 3.
        Play.Run("click Old", "wait 0.7", "click OldBubble", "click OldBubble", "click OldJar", "wait 6");
        string output = Play.Output();
        Assert.Contains("sound: BadSound", output);
        Assert.Contains("sound: ProblemSolvedSound", output);
        Assert.Equal(2, Play.Saved("LevelStars", 1));
        Assert.NotNull(Play.Find("Puzzle02(Clone)"));
    }

    [Fact]
    public void AWorseResultNeverLowersALevelsStars() {
        Play.Main(Play.Save(16, 0, 3));
        Play.Run("click PlayButton", "click LevelButton01", "wait 4.5");
        // Three wrong clicks here, yet the earlier 3 stars stay.
        Play.Run("click Old", "wait 0.7", "click OldBubble", "click OldBubble", "click OldBubble", "click OldJar", "wait 6");
        Assert.Equal(3, Play.Saved("LevelStars", 1));
    }

    [Fact]
    public void MenuButtonRemovesTheGroupAndWhatTheGhostCarriesAndGoesBackToTheMainMenu() {
        Manager manager = LevelTests.Start(9);
        Play.Run("click Amoureux", "wait 0.7", "click Letter", "wait 0.6");
        // The carried letter is a child of the ghost until the menu button removes it along with
        // the group.
        Assert.Same(manager.Ghost.transform, Play.Find("Letter").transform.parent);
        Play.Run("click OptionButton", "click MenuButton");
        Assert.Null(Play.Find("Puzzle09(Clone)"));
        Assert.Null(Play.Find("Letter"));
        // Only the Shadow child stays on the ghost.
        Assert.Equal(new[] { "Shadow" }, manager.Ghost.transform.Cast<Transform>().Select(t => t.gameObject.name));
        Assert.True(manager.mainMenu.activeSelf);
    }

    [Fact]
    public void SpaceRestartsFromTheFirstStop() {
        LevelTests.Start(5);
        // Space drops level 5's group and sends the bus back to the first stop.
        Play.Run("space", "wait 4.5");
        Assert.Null(Play.Find("Puzzle05(Clone)"));
        Assert.NotNull(Play.Find("Puzzle01(Clone)"));
    }

    [Fact]
    public void TimeAttackShufflesTheMiddleLevelsCountsDownAndKeepsTheBestScore() {
        // MaxDay 15 hides TimeAttackButton; MaxDay 16 shows it.
        Play.Main(Play.Save(15));
        Play.Run("click PlayButton");
        Assert.Null(Play.Find("TimeAttackButton"));

        Manager manager = Play.Main(Play.Save(16, 100));
        Play.Run("click PlayButton", "click TimeAttackButton", "wait 4.5");
        // The first and last groups keep their places, and the shuffled list holds the same
        // groups.
        Assert.Same(manager.charGroups[0], manager.randomLevels[0]);
        Assert.Same(manager.charGroups[16], manager.randomLevels[16]);
        Assert.Equal(manager.charGroups.OrderBy(g => g.name), manager.randomLevels.OrderBy(g => g.name));

        // The options pause the countdown while the first level is solved.
        Text timer = manager.TimerText.GetComponent<Text>();
        // Two seconds in the options leave the timer at 10.
        Play.Run("click OptionButton", "wait 2");
        Assert.Equal("10", timer.text);
        // The level at shuffled position 1 is solved with its own solution, found through its
        // index in charGroups.
        LevelTests.Solve(System.Array.IndexOf(manager.charGroups, manager.randomLevels[1]));
        Play.Run("wait 6", "click ReturnOptionButton");
        var shown = new System.Collections.Generic.List<string>();
        // The timer text is sampled once a second until the timer hides.
        while (manager.TimerText.activeSelf) {
            shown.Add(timer.text);
            Play.Run("wait 1");
        }
        Assert.All(shown, text => Assert.Matches(@"^\d\d$", text));
        // Seeing 14 shows the solve raised the timer above its starting 10; 05 shows the zero
        // padding.
        Assert.Contains("14", shown);
        Assert.Contains("05", shown);
        Assert.True(manager.endMenu.activeSelf);
        Assert.Equal(manager.GoldScore, Play.Saved("BestScore"));

        // A worse run keeps the best score.
        Play.Run("click OptionButton", "click MenuButton", "click PlayButton", "click TimeAttackButton", "wait 20");
        Assert.True(manager.endMenu.activeSelf);
        Assert.Equal(manager.GoldScore, Play.Saved("BestScore"));
    }
}
