/*
 * Checks the menus from the splash scene onward: the splash sound order and its switch to the main
 * scene, and the level menu drawn from a given save. It also covers credits, leaving through the
 * program's own entry point, the social links and the volume and music steps. The last checks are
 * the lifetime of a spawned sound and how the save file is created, read back and left alone when
 * malformed. Each test starts from a fresh save folder through Play and reads Play.Output to see
 * the lines the game printed.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests {
    [Fact]
    public void SplashPlaysItsThreeSoundsThenLoadsTheMainSceneAfterThreeSeconds() {
        Play.Load(0);
        Play.Run("wait 2.9");
        string output = Play.Output();
        // IndexOf gives -1 for a missing line, so this also fails if Blink01 or Blink02 never
        // plays.
        Assert.True(output.IndexOf("sound: Appear") < output.IndexOf("sound: Blink01") && output.IndexOf("sound: Blink01") < output.IndexOf("sound: Blink02"), output);
        // At 2.9 seconds no Manager exists yet; by 3.1 seconds the main scene has loaded one.
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Manager>());
        Play.Run("wait 0.2");
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Manager>());
    }

    [Fact]
    public void PlayShowsTheLevelMenuAndCreditsOpenAndClose() {
        // MaxDay 2, best score 1500 and two stars on level 1.
        Manager manager = Play.Main(Play.Save(2, 1500, 2));
        Play.Run("click PlayButton");
        Assert.Equal("SCORE: 1500", manager.ScoreText.text);
        // Level 1 shows its two stars and level 2 is open with none. Level 3, beyond MaxDay, is
        // grey and Untagged, while an open button carries the Menu tag, as the save-file test
        // shows.
        Assert.Equal("levelStarSprites2", Play.SpriteOf("LevelButton01"));
        Assert.Equal("levelStarSprites0", Play.SpriteOf("LevelButton02"));
        Assert.Equal(Color.white, Play.Find("LevelButton02").GetComponent<SpriteRenderer>().color);
        Assert.Equal(Color.grey, Play.Find("LevelButton03").GetComponent<SpriteRenderer>().color);
        Assert.Equal("Untagged", Play.Find("LevelButton03").tag);
        Assert.False(manager.mainMenu.activeSelf);

        Play.Run("click ReturnLevelButton");
        Assert.True(manager.mainMenu.activeSelf);
        Assert.False(manager.levelMenu.activeSelf);
        Play.Run("click CreditButton");
        Assert.True(manager.creditMenu.activeSelf);
        Assert.False(manager.mainMenu.activeSelf);
        Play.Run("click ReturnButton");
        Assert.False(manager.creditMenu.activeSelf);
        Assert.True(manager.mainMenu.activeSelf);
    }

    [Fact]
    public void ExitEndsTheProgram() {
        Play.Load(0);
        // The entry point reads commands from standard input. Waiting 3.1 seconds passes the
        // splash and ExitButton quits, so the trailing look must print no PlayButton line.
        Console.SetIn(new StringReader("wait 3.1\nclick ExitButton\nlook\n"));
        typeof(Scenes).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
        string output = Play.Output();
        Assert.Contains("ad: banner hidden", output);
        Assert.DoesNotContain("PlayButton [", output);
    }

    [Fact]
    public void SocialButtonsOpenTheirLinks() {
        Play.Main();
        Play.Run("click TwitterButton", "click AndroidButton", "click PatreonButton");
        string output = Play.Output();
        Assert.Contains("open: https://twitter.com/ExampleStudio", output);
        Assert.Contains("open: https://play.google.com/store/apps/details?id=com.example.busstopgame", output);
        Assert.Contains("open: https://www.patreon.com/examplestudio", output);
    }

    [Fact]
    public void OptionsStepTheVolumesAndMuteAndUnmute() {
        Manager manager = Play.Main();
        Play.Run("click OptionButton");
        Assert.True(manager.optionMenu.activeSelf);
        // Both steps start at 5, so one step down and one step up give 4 and 6.
        Play.Run("click VolumeLess", "click MusicMore");
        Assert.Equal("SoundValues4", Play.SpriteOf("VolumeValue"));
        Assert.Equal("SoundValues6", Play.SpriteOf("MusicValue"));
        // Clears the output so the next asserts see only the clicks that follow.
        Play.Output();

        Play.Run("click VolumeButton", "wait 0.1");
        // Muting plays the click at volume 0; unmuting restores step 4, which plays at 0.4.
        Assert.Contains("sound: MenuClickSound (volume 0)", Play.Output());
        Assert.Equal("VolumeOff", Play.SpriteOf("VolumeButton"));
        Play.Run("click VolumeButton", "wait 0.1");
        Assert.Contains("sound: MenuClickSound (volume 0.4)", Play.Output());
        Assert.Equal("VolumeOn", Play.SpriteOf("VolumeButton"));

        Play.Run("click MusicButton");
        Assert.Equal(0f, manager.GetComponent<AudioSource>().volume);
        Assert.Equal("MusicOff", Play.SpriteOf("MusicButton"));
        Play.Run("click MusicButton");
        // Unmuting at music step 6 gives 0.12, compared to four decimal places.
        Assert.Equal(0.12f, manager.GetComponent<AudioSource>().volume, 4);
        Assert.Equal("MusicOn", Play.SpriteOf("MusicButton"));

        Play.Run("click ReturnOptionButton");
        Assert.False(manager.optionMenu.activeSelf);
    }

    [Fact]
    public void StepsStayBetweenZeroAndTenAndStepZeroShowsTheOffIcon() {
        Play.Main();
        Play.Run("click OptionButton");
        // Six clicks down from 5 reach 0 with one to spare, showing the floor. Step 0 also
        // switches the icon to VolumeOff.
        for (int i = 0; i < 6; i++) {
            Play.Run("click VolumeLess");
        }
        Assert.Equal("SoundValues0", Play.SpriteOf("VolumeValue"));
        Assert.Equal("VolumeOff", Play.SpriteOf("VolumeButton"));
        Play.Run("click VolumeMore");
        Assert.Equal("SoundValues1", Play.SpriteOf("VolumeValue"));
        Assert.Equal("VolumeOn", Play.SpriteOf("VolumeButton"));
        // Six clicks up from 5 stop at 10.
        for (int i = 0; i < 6; i++) {
            Play.Run("click MusicMore");
        }
        Assert.Equal("SoundValues10", Play.SpriteOf("MusicValue"));
    }

    [Fact]
    public void ASoundPlaysItsClipAndRemovesItselfAfterTheClip() {
        Play.Main();
        Play.Run("click CreditButton", "wait 0.1");
        // At the default step 5 the click sound plays at 0.5.
        Assert.Contains("sound: MenuClickSound (volume 0.5)", Play.Output());
        Assert.NotNull(Play.Find("MenuClickSound(Clone)"));
        // Half a second later the sound object has removed itself.
        Play.Run("wait 0.5");
        Assert.Null(Play.Find("MenuClickSound(Clone)"));
    }

    [Fact]
    public void TheSaveFileIsWrittenAtFirstReadBackAndIgnoredWhenMalformed() {
        // With no save given, the first run writes a file whose MaxDay is 0.
        Play.Main();
        Assert.Equal(0, Play.Saved("MaxDay"));

        // MaxDay 3 opens levels 1 to 3, so LevelButton03 carries the Menu tag and LevelButton04
        // stays Untagged. The stars 1 and 2 go to levels 1 and 2.
        Manager manager = Play.Main(Play.Save(3, 777, 1, 2));
        Play.Run("click PlayButton");
        Assert.Equal("SCORE: 777", manager.ScoreText.text);
        Assert.Equal("levelStarSprites2", Play.SpriteOf("LevelButton02"));
        Assert.Equal("Menu", Play.Find("LevelButton03").tag);
        Assert.Equal("Untagged", Play.Find("LevelButton04").tag);

        // A malformed file is read as no progress, with score 0, and the file is not overwritten.
        manager = Play.Main("{oops");
        Play.Run("click PlayButton");
        Assert.Equal("SCORE: 0", manager.ScoreText.text);
        Assert.Equal("{oops", File.ReadAllText(Play.SavePath));
    }
}
