/*
 * Holds narrow checks on level details, the bubble, the menu and the save file, using the same
 * Play and LevelTests helpers as the rule tests. Each test scripts input and then checks a parent,
 * sorting order, position or saved value.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SlipTests {
    [Fact]
    public void Level16TheYellowBrushFirstLeavesTheBluePotClickable() {
        LevelTests.Start(16);
        // The statue is clicked with the yellow brush before the blue pot, and the blue brush must
        // still be picked up.
        Play.Run("click Indien; wait 0.7; click PeintureJaune; wait 1.1; click StatutIndien; click PeintureBleu; wait 1.1".Split("; "));
        Assert.Same(Play.Ghost, Play.Find("PinceauBleu").transform.parent);
    }

    [Fact]
    public void Level16ABrushGoesBackBehindItsPotAfterPainting() {
        LevelTests.Start(16);
        Play.Run("click Indien; wait 0.7; click PeintureBleu; wait 1.1; click StatutCowboy; wait 3".Split("; "));
        // Three seconds after painting, the blue brush's sorting order is back at 6.
        Assert.Equal(6, Play.Find("PinceauBleu").GetComponent<SpriteRenderer>().sortingOrder);
    }

    [Fact]
    public void Level03BoltTwoFirstStillTakesItsDropAway() {
        LevelTests.Start(3);
        // With Boulon02 clicked before Boulon01, Goutte02 must be gone within 0.1 seconds, so
        // Play.Find returns null.
        Play.Run("click BricoGirl; wait 0.7; click Boulon02; click Boulon01; wait 0.1".Split("; "));
        Assert.Null(Play.Find("Goutte02"));
    }

    [Fact]
    public void TheBubbleStandsJustRightOfTheCharacterAlsoWhenThePointerMovesFromAnother() {
        Manager manager = LevelTests.Start(8);
        // The pointer moves from Boy's bubble onto Girl; the bubble must then sit 0.02 to the
        // right of Girl, compared to 4 decimal places.
        Play.Run("click Boy", "wait 0.7", "click Empty", "hold Girl 1");
        Assert.Equal(Play.Find("Girl").transform.position.x + 0.02f, manager.Bubble.transform.position.x, 4);
    }

    [Fact]
    public void Level13TheCakeIsTakenOnlyOnceDone() {
        LevelTests.Start(13);
        // After the bolt, the cake refuses a click at 3.3 seconds and accepts one 1.5 seconds
        // later.
        Play.Run((LevelTests.Gears + "; click Outil; wait 1.1; click Boulon; wait 3.3").Split("; "));
        Assert.Contains("sound: BadSound", Play.Heard("click Gateau"));
        Assert.NotSame(Play.Ghost, Play.Find("Gateau").transform.parent);
        Play.Run("wait 1.5", "click Gateau");
        Assert.Same(Play.Ghost, Play.Find("Gateau").transform.parent);
    }

    [Fact]
    public void Level13APlacedGearStaysSoTheToolUnlocks() {
        LevelTests.Start(13);
        // Gear 01 is placed, clicked again and placed a second time before the remaining gears
        // follow from Rouage02 on.
        Play.Run("click Cuisinier; wait 0.7; click Rouage01; wait 1.1; click RouageFond01; wait 1.1; click Rouage01; wait 1.1; click RouageFond01".Split("; "));
        Play.Run(LevelTests.Gears.Substring(LevelTests.Gears.IndexOf("click Rouage02")).Split("; "));
        Play.Run("click Outil");
        Assert.Same(Play.Ghost, Play.Find("Outil").transform.parent);
    }

    [Fact]
    public void LeavingATimeAttackByTheMenuEndsIt() {
        // Starts from save data for level 16, begins a time attack and leaves it through the
        // options menu; a later normal run of level 3 must save 3 stars.
        Manager manager = Play.Main(Play.Save(16));
        Play.Run("click PlayButton", "click TimeAttackButton", "wait 4.5", "click OptionButton", "click MenuButton", "click PlayButton", "click LevelButton03", "wait 4.5");
        Assert.NotNull(Play.Find("Puzzle03(Clone)"));
        LevelTests.Solve(3);
        Play.Run("wait 6");
        Assert.Equal(3, Play.Saved("LevelStars", 3));
    }

    [Fact]
    public void ALevelStartsWithNoTapsCounted() {
        LevelTests.Start(2);
        // Taps and space on level 2 must not count against level 1, which still saves 3 stars when
        // solved.
        Play.Run("click ShirtGuy; wait 0.7; click ShirtGuyBubble; click ShirtGuyBubble; click ShirtGuyBubble; space; wait 4.5".Split("; "));
        LevelTests.Solve(1);
        Play.Run("wait 6");
        Assert.Equal(3, Play.Saved("LevelStars", 1));
    }

    [Fact]
    public void TheSaveFileKeepsTheLevelJustReached() {
        Play.Main();
        Play.Run("click PlayButton", "click LevelButton01", "wait 4.5");
        LevelTests.Solve(1);
        Play.Run("wait 6");
        // Restarts from the file written at Play.SavePath, so level 2's button must already be
        // white and tagged "Menu".
        Play.Main(File.ReadAllText(Play.SavePath));
        Play.Run("click PlayButton");
        Assert.Equal(Color.white, Play.Find("LevelButton02").GetComponent<SpriteRenderer>().color);
        Assert.Equal("Menu", Play.Find("LevelButton02").tag);
    }
}
