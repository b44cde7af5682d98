/*
 * Drives whole levels through the game's command runner. Each test opens every level, starts one
 * from its level-menu button and plays a fixed list of commands. It then checks the solved sound,
 * the stars written to the save file and the arrival of the next character group. Solutions holds
 * one command string per level, split on "; " into single commands, so Solve works only for levels
 * 1 to 15. Level 16 reads its feather order from the running Puzzle16 and is scripted inside its
 * own test, using the Feathers and Hats tables.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests {
    // Level 13: the cook's four gears into their slots.
    public const string Gears = "click Cuisinier; wait 0.7; click Rouage01; wait 1.1; click RouageFond01; click Rouage02; wait 1.1; " +
        "click RouageFond02; click Rouage03; wait 1.1; click RouageFond03; click Rouage04; wait 1.1; click RouageFond04";

    // The fewest clicks that solve each level, as a player types them; a wait lets a carried item
    // reach the ghost or the level's own animation end.
    public static readonly string[] Solutions = {
        null,
        "click Old; wait 0.7; click OldJar",
        "click ShirtGuy; wait 0.7; click RedShirt",
        "click BricoGirl; wait 0.7; click Boulon01; click Boulon02",
        "click TrainGuy; wait 0.7; click Interrupteur01; click Interrupteur02",
        "click Geekette; wait 0.7; click Tirelire; click Tirelire; click Tirelire",
        "click Player; wait 0.7; click Button; click SwitchButton; click SwitchButton",
        "click Cook; wait 0.7; click Oeuf; click Oeuf; click Oeuf; click Batteur; click Chocolat; wait 0.6; click Batteur; click Sucre",
        "click Boy; wait 0.7; click BoyWindow; click Empty; wait 0.5; click Girl; wait 0.7; click GirlWindow",
        "click Amoureux; wait 0.7; click Letter; wait 0.6; click Empty; wait 0.5; click Amoureuse; wait 0.7; click AmoureuseBubble",
        "click Rich; wait 0.7; click Money; wait 0.6; click Empty; wait 0.5; click Poor; wait 0.7; click PoorBubble; click Dogs; wait 0.6; " +
            "click Empty; wait 0.5; click Rich; wait 0.7; click RichBubble",
        "click Animaliere; wait 0.7; click FoodDog; wait 0.6; click Dog; click FoodCat; wait 0.6; click Cat; click Cameleon; wait 0.6; click Vivarium",
        "click CatLady; wait 0.7; click Pelotte; wait 1.1; click HerbeChat; wait 2.2; click Empty; wait 0.5; click Business; wait 0.7; " +
            "click ChatNoir; wait 1.1; click ChatNoir; wait 1.1; click Empty; wait 0.5; click CatLady; wait 0.7; click CatLadyBubble",
        Gears + "; click Outil; wait 1.1; click Boulon; wait 4.5; click Gateau; wait 1.1; click Empty; wait 0.5; click Scientifique; wait 0.7; click Entonnoir; wait 1.1; click Pile; " +
            "wait 1.1; click Empty; wait 0.5; click Garagiste; wait 0.7; click Voiture",
        "click Son; wait 0.7; click Pile; wait 1.1; click Chargeur; wait 1.1; click Pile; wait 1.1; click Empty; wait 0.5; click Dad; wait 0.7; " +
            "click Aimant; wait 1.6; click RobotHead; wait 0.9; click RobotBox; click RobotArm; wait 0.9; click RobotBox; click RobotLeg; " +
            "wait 0.9; click RobotBox; click RobotBox; wait 1.1; click Empty; wait 0.5; click Son; wait 0.7; click PapierCadeau; wait 2.5; click SonBubble",
        "click Daughter; wait 0.7; click Bouffe; wait 1.1; click Empty; wait 0.5; click Son; wait 0.7; click Gamelle; wait 2; click Veste; " +
            "wait 1.1; click Valise; click Casquette; wait 1.1; click Valise; click Valise; wait 1.1; click Empty; wait 0.5; click Mom; wait 0.7; " +
            "click Voiture; click Empty; wait 0.5; click Son; wait 0.7; click Chat; wait 1.1; click Empty; wait 0.5; click Daughter; wait 0.7; " +
            "click CaisseChat; wait 1.1; click CaisseChat; wait 1.1; click Empty; wait 0.5; click Mom; wait 0.7; click Voiture",
    };

    // Each feather of level 16 and the hat it goes onto.
    public static readonly string[] Feathers = { "PlumeBleu", "PlumeRouge", "PlumeMarron", "PlumeNoir" };
    /// <summary>
    /// Paired by index with Feathers: the feather at position i goes onto the hat at position i, so
    /// PlumeRouge, at index 1, goes onto ChapeauIndien.
    /// </summary>
    public static readonly string[] Hats = { "ChapeauVieux", "ChapeauIndien", "ChapeauCowboy", "ChapeauPirate" };

    // Starts a level from its button, with every level unlocked.
    public static Manager Start(int level) {
        // Save(16) writes MaxDay 16 with best score 0 and no stars, which the tests treat as every
        // level open. Main loads the main scene and returns its single Manager.
        Manager manager = Play.Main(Play.Save(16));
        // ToString("00") pads the number, so level 3 clicks LevelButton03. The 4.5-second wait
        // covers the bus ride, by which time the group has arrived and the banner has been
        // reloaded and hidden, as PlayTests checks.
        Play.Run("click PlayButton", "click LevelButton" + level.ToString("00"), "wait 4.5");
        // Reading the output here empties it, so later asserts see only what the level itself
        // printed.
        Play.Output();
        return manager;
    }

    public static void Solve(int level) {
        // Solutions[1] splits into "click Old", "wait 0.7" and "click OldJar". Level 0 has a null
        // entry and level 16 has none, so calling Solve with either throws.
        Play.Run(Solutions[level].Split("; "));
    }

    /// <summary>
    /// Level 16 is left out here because its feather order is only known once the level runs.
    /// </summary>
    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    [InlineData(6)]
    [InlineData(7)]
    [InlineData(8)]
    [InlineData(9)]
    [InlineData(10)]
    [InlineData(11)]
    [InlineData(12)]
    [InlineData(13)]
    [InlineData(14)]
    [InlineData(15)]
    public void TheFewestClicksSolveTheLevelForThreeStarsAndTheNextGroupArrives(int level) {
        Start(level);
        Solve(level);
        // Six seconds let the solved sound play, the stars be saved and the next group ride in.
        Play.Run("wait 6");
        Assert.Contains("sound: ProblemSolvedSound", Play.Output());
        // LevelStars keeps slot 0 unused, so the level number indexes it directly. A shortest
        // solution makes no wrong clicks and earns 3.
        Assert.Equal(3, Play.Saved("LevelStars", level));
        // For level 15 this looks for Puzzle16(Clone), the name Instantiate gives the spawned
        // group.
        Assert.NotNull(Play.Find("Puzzle" + (level + 1).ToString("00") + "(Clone)"));
    }

    // Level 16: the mouse brings the bird, each feather goes onto its own hat, and the old man
    // wants his three gifts and every hat worn. After it, the end and support screens.
    [Fact]
    public void TheLastLevelNeedsTheGiftsAndTheHatsThenTheEndAndSupportScreensShow() {
        Manager manager = Start(16);
        // Three clicks on Souris are not enough: the bird is still absent after them.
        Play.Run("click Cowboy; wait 0.7; click Souris; click Souris; click Souris".Split("; "));
        Assert.Null(Play.Find("Oiseau"));
        // The loop below clicks Oiseau, so the fourth click plus 1.3 seconds must bring it into
        // the scene.
        Play.Run("click Souris", "wait 1.3");
        // ToArray copies the feathers first, so the clicks inside the loop cannot disturb the
        // iteration. Each pass takes the bird's next feather and carries it onto its hat.
        foreach (GameObject feather in Object.FindObjectsOfType<Puzzle16>().Single().RandomPlumes.ToArray()) {
            // IndexOf maps a feather's name to its hat: PlumeNoir, at index 3, gives
            // ChapeauPirate.
            Play.Run("click Oiseau", "wait 1.1", "click " + Hats[System.Array.IndexOf(Feathers, feather.name)]);
        }
        Play.Run(("click ChapeauVieux; wait 1.1; click Empty; wait 0.5; click Vieux; wait 0.7; click VieuxBubble; click Empty; wait 0.5; " +
            "click Indien; wait 0.7; click PeintureBleu; wait 1.1; click StatutCowboy; click PeintureVert; wait 1.1; click StatutPirate; " +
            "click PeintureJaune; wait 1.1; click StatutIndien; wait 1.1; click AllStatuts; wait 1.1; click Empty; wait 0.5; click Vieux; wait 0.7; " +
            "click VieuxBubble; click Empty; wait 0.5; click Pirate; wait 0.7; click Sirene; wait 1.1; click Navire; click Voile; wait 1.1; " +
            "click Navire; click Encre; wait 1.1; click Navire; click Navire; wait 1.1; click Empty; wait 0.5; click Vieux; wait 0.7; " +
            "click VieuxBubble; wait 1; click Empty; wait 0.5").Split("; "));
        // The three gifts alone do not solve the level, because the hats are not yet worn.
        Assert.DoesNotContain("sound: ProblemSolvedSound", Play.Output());

        // Each hat is handed to its wearer, which meets the second condition and solves the level.
        Play.Run(("click Cowboy; wait 0.7; click ChapeauCowboy; wait 1.1; click CowboyBubble; click ChapeauIndien; wait 1.1; click Empty; " +
            "wait 0.5; click Indien; wait 0.7; click IndienBubble; click Empty; wait 0.5; click Cowboy; wait 0.7; click ChapeauPirate; " +
            "wait 1.1; click Empty; wait 0.5; click Pirate; wait 0.7; click PirateBubble; wait 6").Split("; "));
        Assert.Contains("sound: ProblemSolvedSound", Play.Output());
        Assert.Equal(3, Play.Saved("LevelStars", 16));
        // The end screen shows at once. The support screen replaces it four seconds later, and its
        // restart button leads back to the main menu.
        Assert.True(manager.endMenu.activeSelf);
        Play.Run("wait 4");
        Assert.False(manager.endMenu.activeSelf);
        Assert.True(manager.supportMenu.activeSelf);
        Play.Run("click RestartButton");
        Assert.False(manager.supportMenu.activeSelf);
        Assert.True(manager.mainMenu.activeSelf);
    }
}
