/*
 * Checks level rules by scripted input. Each test loads a level with LevelTests.Start and drives
 * it with commands such as "click Name" and "wait seconds" through Play.Run or Play.Heard. It then
 * checks the sound names in the heard text, object parents and positions, or saved star counts. An
 * object whose parent is Play.Ghost counts as carried, so parent checks tell whether a click
 * picked an item up. Scripts are one string split on "; ", and several tests reuse prefixes of
 * LevelTests.Solutions or LevelTests.Gears cut out with Substring.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests {
    [Theory]
    [InlineData(4, "TrainGuy", "Interrupteur02", "Interrupteur01; click Interrupteur02")]
    [InlineData(6, "Player", "SwitchButton", "Button; click SwitchButton; click SwitchButton")]
    [InlineData(7, "Cook", "Batteur", "Oeuf; click Oeuf; click Oeuf; click Batteur; click Chocolat; wait 0.6; click Batteur; click Sucre")]
    public void AStepOutOfOrderIsAWrongClickThatCostsAStar(int level, string character, string early, string solution) {
        LevelTests.Start(level);
        string heard = Play.Heard("click " + character + "; wait 0.7; click " + early);
        Assert.Contains("sound: BadSound", heard);
        Assert.DoesNotContain("sound: GoodSound", heard);
        // Only the first step gets the "click " prefix, since the solution string carries its own
        // later ones; for level 4 this runs "click Interrupteur01", "click Interrupteur02", "wait
        // 6".
        Play.Run(("click " + solution + "; wait 6").Split("; "));
        Assert.Equal(2, Play.Saved("LevelStars", level));
    }

    [Theory]
    [InlineData(10, "click Rich; wait 0.7; click Money; wait 0.6; click Empty; wait 0.5; click Poor; wait 0.7", "Dogs")]
    [InlineData(11, "click Animaliere; wait 0.7; click FoodDog; wait 0.6", "FoodCat")]
    [InlineData(13, "click Cuisinier; wait 0.7; click Rouage01; wait 1.1", "Rouage02")]
    public void OneItemIsCarriedAtATime(int level, string carrying, string second) {
        LevelTests.Start(level);
        Play.Run(carrying.Split("; "));
        Assert.Contains("sound: BadSound", Play.Heard("click " + second));
        Assert.NotSame(Play.Ghost, Play.Find(second).transform.parent);
    }

    [Fact]
    public void Level12TheCatFleesUntilTrappedWithTheCatnipYarn() {
        LevelTests.Start(12);
        Play.Run("click Business", "wait 0.7");
        // The cat's position is taken before the click so the next checks can prove that it moved
        // away instead of being carried.
        Vector3 hidden = Play.Find("ChatNoir").transform.position;
        Assert.Contains("sound: BadSound", Play.Heard("click ChatNoir; wait 1"));
        Assert.NotEqual(hidden, Play.Find("ChatNoir").transform.position);
        Assert.NotSame(Play.Ghost, Play.Find("ChatNoir").transform.parent);

        // Once trapped and carried, a click on the cat leaves it in the ghost's hand.
        string carried = LevelTests.Solutions[12].Substring(0, LevelTests.Solutions[12].LastIndexOf("; click Empty"));
        // The leading "click Empty" drops whatever the earlier steps left in hand before the
        // carrying steps are replayed.
        Play.Run(("click Empty; wait 0.5; " + carried + "; click ChatNoir; wait 1").Split("; "));
        // The cat must sit within 0.01 of the point 0.04 units below the ghost's origin, measured
        // in the ghost's local space.
        Assert.True(Vector3.Distance(Play.Ghost.TransformPoint(Vector3.up * -0.04f), Play.Find("ChatNoir").transform.position) < 0.01f);
    }

    [Fact]
    public void Level13TheToolIsLockedUntilTheFourGearsArePlaced() {
        LevelTests.Start(13);
        // Runs the gear script up to, but not including, the fourth gear, so the tool click below
        // must still fail.
        Play.Run(LevelTests.Gears.Substring(0, LevelTests.Gears.IndexOf("; click Rouage04")).Split("; "));
        Assert.Contains("sound: BadSound", Play.Heard("click Outil"));
        Play.Run("click Rouage04", "wait 1.1", "click RouageFond04", "click Outil");
        Assert.Same(Play.Ghost, Play.Find("Outil").transform.parent);
        // Once on the bolt, the tool stays there.
        Play.Run("wait 1.1", "click Boulon", "wait 1.1", "click Outil");
        // Single throws if the scene holds no Puzzle13 or more than one.
        Puzzle13 puzzle = Object.FindObjectsOfType<Puzzle13>().Single();
        Assert.Same(puzzle.Boulon.transform, puzzle.Outil.transform.parent);
    }

    [Fact]
    public void Level14TheBatteryChargesOnlyEmptyAndFeedsTheMagnetOnlyFullAndTheDogsTakeBackWhatIsLeft() {
        LevelTests.Start(14);
        // The battery is taken to Dad before it is charged, so the magnet refuses it.
        Play.Run("click Son; wait 0.7; click Pile; wait 1.1; click Empty; wait 0.5; click Dad; wait 0.7".Split("; "));
        Assert.Contains("sound: BadSound", Play.Heard("click Aimant"));
        // After the charger fills the battery, a second charger click fails and the battery stays
        // in hand.
        Play.Run("click Empty; wait 0.5; click Son; wait 0.7; click Chargeur; wait 1.1; click Pile; wait 1.1".Split("; "));
        Assert.Contains("sound: BadSound", Play.Heard("click Chargeur"));
        Assert.Same(Play.Ghost, Play.Find("Pile").transform.parent);

        // Uses the full battery on the magnet and assembles the robot, with 3.7 seconds left for
        // what follows.
        Play.Run("click Empty; wait 0.5; click Dad; wait 0.7; click Aimant; wait 1.6; click RobotHead; wait 0.9; click RobotBox; wait 3.7".Split("; "));
        Puzzle14 puzzle = Object.FindObjectsOfType<Puzzle14>().Single();
        // Once drained, a part that its dog comes back for can't be taken.
        Play.Run("click RobotArm");
        Assert.NotSame(Play.Ghost, puzzle.RobotArm.transform.parent);
        Play.Run("wait 8");
        // After 8 seconds the arm and leg end up on their dogs, Dog02 is hidden, and the head
        // stays on the box.
        Assert.Same(puzzle.Dog03.transform, puzzle.RobotArm.transform.parent);
        Assert.Same(puzzle.Dog02.transform, puzzle.RobotLeg.transform.parent);
        Assert.False(puzzle.Dog02.activeSelf);
        Assert.Same(puzzle.RobotBox.transform, puzzle.RobotHead.transform.parent);
    }

    [Fact]
    public void Level15GarmentsCanBeTakenOnlyWhileTheCatEats() {
        LevelTests.Start(15);
        Play.Run("click Son", "wait 0.7");
        Vector3 cat = Play.Find("Chat").transform.position;
        // Clicking the jacket before the cat eats plays BadSound, leaves the jacket where it is,
        // and makes the cat move.
        Assert.Contains("sound: BadSound", Play.Heard("click Veste"));
        Assert.NotSame(Play.Ghost, Play.Find("Veste").transform.parent);
        Assert.NotEqual(cat, Play.Find("Chat").transform.position);
    }

    [Fact]
    public void Level15EachBagIsLoadedOnce() {
        LevelTests.Start(15);
        // Cuts level 15's solution just before the steps that return to the cat, leaving the bag
        // already loaded once.
        string loaded = LevelTests.Solutions[15].Substring(0, LevelTests.Solutions[15].IndexOf("; click Empty; wait 0.5; click Son; wait 0.7; click Chat"));
        Play.Run((loaded + "; wait 1.1; click Valise; wait 1.1; click Voiture; wait 0.1").Split("; "));
        // A second trip from Valise to Voiture must not bring SonCar back into view.
        Assert.False(Object.FindObjectsOfType<Puzzle15>().Single().SonCar.activeSelf);
    }

    [Fact]
    public void Level16AFeatherGoesOnlyOntoItsOwnHat() {
        LevelTests.Start(16);
        Play.Run("click Cowboy; wait 0.7; click Souris; click Souris; click Souris; click Souris; wait 1.3; click Oiseau; wait 1.1".Split("; "));
        // The feather is taken from RandomPlumes, and its index in LevelTests.Feathers names the
        // hat at the same index in LevelTests.Hats.
        GameObject feather = Object.FindObjectsOfType<Puzzle16>().Single().RandomPlumes[0];
        int own = System.Array.IndexOf(LevelTests.Feathers, feather.name);
        // (own + 1) % 4 picks a neighbouring hat and wraps index 3 to 0; the wrong hat plays
        // BadSound and the feather stays in hand.
        Assert.Contains("sound: BadSound", Play.Heard("click " + LevelTests.Hats[(own + 1) % 4]));
        Assert.Same(Play.Ghost, feather.transform.parent);
        Assert.Contains("sound: GoodSound", Play.Heard("click " + LevelTests.Hats[own]));
        Assert.Same(Play.Find(LevelTests.Hats[own]).transform, feather.transform.parent);
    }
}
