// The host's scenes, built in code instead of scene files: the splash scene (build index 0) and the
// main scene (build index 1) with its sixteen level groups. Sprites and clips are blank
// placeholders named after their fields.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes {
    // A layout names objects in order, "A(B C)" makes B and C children of A. "~" marks a plain
    // object (no tag, no collider), "*" one that starts hidden, "@" one with an Animator. An object
    // whose name ends in Text holds a Text instead of a sprite.
    static readonly string MainLayout = "mainMenu~(PlayButton CreditButton ExitButton) socialMenu~(TwitterButton AndroidButton PatreonButton) " +
        "levelMenu~*(" + string.Join(" ", Enumerable.Range(1, 16).Select(i => "LevelButton" + i.ToString("00"))) + " TimeAttackButton ReturnLevelButton ScoreText~) " +
        "creditMenu~*(ReturnButton) optionMenu~*(ReturnOptionButton MenuButton VolumeButton VolumeLess VolumeMore VolumeValue~ MusicButton MusicLess MusicMore MusicValue~) " +
        "supportMenu~*(RestartButton) endMenu~* OptionButton HelpButton TimerText~ Bus~@ Star1~*@ Star2~*@ Star3~*@ Bubble~(Circle1~ Circle2~ Circle3~) Ghost~(Shadow~)";

    /// <summary>
    /// Entries are "Field=value" separated by spaces. A comma list names layout objects for a
    /// GameObject[] field. A lone number is a count: for example, levelStarSprites=4 gives a
    /// Sprite[] of levelStarSprites0 to levelStarSprites3.
    /// </summary>
    static readonly string ManagerArrays = "LevelButtons=" + string.Join(",", Enumerable.Range(1, 16).Select(i => "LevelButton" + i.ToString("00"))) +
        " Stars=Star1,Star2,Star3 Circles=Circle1,Circle2,Circle3 SoundValues=11 levelStarSprites=4";

    /// <summary>
    /// Each name becomes an inactive object under the main scene's holder, with an AudioSource and
    /// an SFX holding one clip of that name. A Manager GameObject field with the same name is then
    /// wired to it.
    /// </summary>
    static readonly string[] Sounds = { "GoodSound", "BadSound", "ZoomSound", "DezoomSound", "MenuClickSound", "MenuBackSound",
        "BubbleSound01", "BubbleSound02", "BubbleSound03", "ProblemSolvedSound", "BusSound" };

    // Each level: its characters, "Character[/House]: what the house holds", then its prefabs;
    // and its arrays, "Field=count" or "Field=names". Vector3 spots named after an object lie
    // around it, as offsets from the first house.
    static readonly (Type puzzle, string layout, string arrays)[] Levels = {
        (typeof(Puzzle01), "Old/Bubble: OldBubble OldJar; prefab: Hint~", ""),
        (typeof(Puzzle02), "ShirtGuy: ShirtGuyBubble RedShirt", ""),
        (typeof(Puzzle03), "BricoGirl: BricoGirlBubble Boulon01 Boulon02 Clef01* Clef02* ClefGirl01 ClefGirl02 Goutte01 Goutte02", ""),
        (typeof(Puzzle04), "TrainGuy: TrainGuyBubble Interrupteur01 Interrupteur02 TrainTable Train@", ""),
        (typeof(Puzzle05), "Geekette: GeeketteBubble Tirelire", ""),
        (typeof(Puzzle06), "Player: PlayerBubble Button SwitchButton Channel*", ""),
        (typeof(Puzzle07), "Cook: CookBubble Oeuf Batteur@ Chocolat@ Sucre@ Cooking Egg01* Egg02* Egg03*", "OeufSprites=3"),
        (typeof(Puzzle08), "Boy: BoyBubble BoyWindow; Girl: GirlBubble GirlWindow", ""),
        (typeof(Puzzle09), "Amoureux: AmoureuxBubble Letter; Amoureuse: AmoureuseBubble", ""),
        (typeof(Puzzle10), "Poor: PoorBubble Pug Dogs; Rich: RichBubble Money", ""),
        (typeof(Puzzle11), "Animaliere: AnimaliereBubble FoodDog FoodCat Cameleon Dog Cat Vivarium", "CatPos=Cat DogPos=Dog"),
        (typeof(Puzzle12), "Business: BusinessBubble ChatNoir; CatLady: CatLadyBubble Pelotte HerbeChat", "CatPos=ChatNoir"),
        (typeof(Puzzle13), "Cuisinier: CuisinierBubble Rouage01 Rouage02 Rouage03 Rouage04 RouageFond01 RouageFond02 RouageFond03 RouageFond04 Boulon Outil Pate Gateau*; " +
            "Garagiste: GaragisteBubble Voiture(ChargeVoiture~); Scientifique: ScientifiqueBubble Pile(ChargePile~) Entonnoir", "Charges=6"),
        (typeof(Puzzle14), "Dad: DadBubble Aimant RobotBox Dog01*(RobotHead) Dog02*(RobotLeg) Dog03*(RobotArm); " +
            "Son: SonBubble Pile(ChargePile~) Chargeur PapierCadeau; prefab: Onde~", "DogPos=3 Charges=7"),
        (typeof(Puzzle15), "Mom: MomBubble Voiture(SonCar*~ DaughterCar*~); Son: SonBubble Veste Casquette Valise Chat Gamelle; " +
            "Daughter: DaughterBubble CaisseChat(CaisseChatFond~) Bouffe", "GamelleSprite=5"),
        // The balcony and the bird come first, so that the feathers land near the ghost's corner
        // and reach it while the bird stays.
        (typeof(Puzzle16), "Cowboy: Balcon Oiseau*(PlumeBleu PlumeRouge PlumeMarron PlumeNoir) CowboyBubble ChapeauVieux ChapeauIndien ChapeauPirate ChapeauCowboy Chat Souris; " +
            "Vieux: VieuxBubble PirateEnd* IndienEnd* CowboyEnd*; Pirate: PirateBubble Navire Sirene Encre Voile; " +
            "Indien: IndienBubble PeintureBleu(PinceauBleu~) PeintureVert(PinceauVert~) PeintureJaune(PinceauJaune~) AllStatuts(StatutCowboy StatutPirate StatutIndien)",
            "RandomPlumes=PlumeBleu,PlumeRouge,PlumeMarron,PlumeNoir SourisChargeSprite=5"),
    };

    /// <summary>
    /// Builders are kept by position, so the splash builder is build index 0 and the main builder
    /// is index 1. Clearing first means a second Register replaces the list instead of appending to
    /// it.
    /// </summary>
    public static void Register() {
        SceneManager.scenes.Clear();
        SceneManager.scenes.Add(SplashScene);
        SceneManager.scenes.Add(MainScene);
    }

    static void SplashScene() {
        var splash = new GameObject("Splash");
        splash.AddComponent<AudioSource>();
        // No made objects and an empty arrays string are passed, so no array field of the splash
        // script is set.
        Wire(splash.AddComponent<SplashScript>(), null, "", Vector3.zero);
    }

    static void MainScene() {
        // Player.Aim subtracts the camera's x and y to turn world points into pointer positions;
        // at x and y of 0 the subtraction changes nothing.
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        var manager = new GameObject("Manager");
        manager.AddComponent<AudioSource>();
        var made = new Dictionary<string, GameObject>();
        // Menu objects fill the grid in layout order from (-1, 3). For example, levelMenu is the
        // ninth object and lands at (-1, 2.75). Objects not marked ~ get the Menu tag and a
        // collider.
        Build(MainLayout, null, "Menu", Grid(3f), made);
        // Ghost and Shadow are moved after Build, replacing their grid spots; Shadow's offset is
        // local to Ghost, its parent.
        made["Ghost"].transform.position = new Vector3(1f, -0.625f);
        made["Shadow"].transform.localPosition = new Vector3(0f, -0.05f);
        // A spot that no collider covers, for tapping empty space.
        new GameObject("Empty").transform.position = new Vector3(1.5f, -1.5f);

        Transform prefabs = Holder(null);
        // ClickEffect is built like the sounds, then also gets a sprite.
        foreach (string sound in Sounds.Append("ClickEffect")) {
            made[sound] = new GameObject(sound);
            made[sound].transform.parent = prefabs;
            made[sound].AddComponent<AudioSource>();
            made[sound].AddComponent<SFX>().Sounds = new[] { Clip(sound) };
        }
        made["ClickEffect"].AddComponent<SpriteRenderer>().sprite = Sprite("ClickEffect");

        Manager script = manager.AddComponent<Manager>();
        // This must follow the layout and prefab building, because GameObject fields and the
        // ManagerArrays lists are looked up in made. A listed name missing from made throws
        // KeyNotFoundException.
        Wire(script, made, ManagerArrays, Vector3.zero);
        // VolumeOn and MusicOn are Sprite fields that Wire has just filled, so these lines must
        // come after it.
        made["VolumeButton"].GetComponent<SpriteRenderer>().sprite = script.VolumeOn;
        made["MusicButton"].GetComponent<SpriteRenderer>().sprite = script.MusicOn;
        // These assignments come after Wire, so they replace anything it set. levelStars gets
        // seventeen slots, as many entries as charGroups receives below.
        script.levelStars = new int[17];
        script.CornerGhostPos = new Vector3(1f, 0.125f);
        script.GhostNormalColor = Color.white;
        script.GhostBubbleColor = new Color(1f, 1f, 1f, 0.5f);
        var empty = new GameObject("Group00");
        empty.transform.parent = prefabs;
        // Group00 takes index 0, so charGroups[n] is the group of the nth Levels entry (Puzzle01
        // at 1, Puzzle16 at 16), in line with LevelButton01 to LevelButton16.
        script.charGroups = Levels.Select(level => Level(level, prefabs)).Prepend(empty).ToArray();
    }

    // A level group: the puzzle on the root, each character with its house, the prefabs.
    static GameObject Level((Type puzzle, string layout, string arrays) level, Transform prefabs) {
        var root = new GameObject(level.puzzle.Name);
        root.transform.parent = prefabs;
        var made = new Dictionary<string, GameObject>();
        // Each level has its own grid from (-1, 0.75). Characters, houses, contents and prefabs
        // take spots in layout order, so no two objects of a level share a spot.
        Func<Vector3> spot = Grid(0.75f);
        Vector3? home = null;
        // For example, "Old/Bubble: OldBubble OldJar" gives character Old, house Bubble, and
        // contents OldBubble and OldJar. Every part needs a ':' for part[1] to exist.
        foreach (string[] part in level.layout.Split(';').Select(p => p.Split(':'))) {
            string[] names = part[0].Trim().Split('/');
            // A prefab part has no character. Its objects go under a new inactive holder inside
            // the group, and they are tagged Object only when not marked ~.
            if (names[0] == "prefab") {
                Build(part[1], Holder(root.transform), "Object", spot, made);
                continue;
            }
            GameObject character = Build(names[0], root.transform, "Character", spot, made);
            // Without "/House" the house is the character's name plus House, for example
            // ShirtGuyHouse. The appended "~*" makes it hidden and untagged with no collider; the
            // Thought tag is then set by hand.
            GameObject house = Build((names.Length > 1 ? names[1] : names[0] + "House") + "~*", character.transform, null, spot, made);
            house.tag = "Thought";
            // Only the first house's position is kept. Wire subtracts it from Vector3 spots, so
            // those are relative to the first house.
            home = home ?? house.transform.position;
            Build(part[1], house.transform, "Object", spot, made);
        }
        // home.Value needs at least one character part; a layout made only of prefab parts would
        // throw InvalidOperationException here.
        Wire(root.AddComponent(level.puzzle), made, level.arrays, home.Value);
        return root;
    }

    // Makes the objects of a layout under the root, each on its own spot; returns the last.
    static GameObject Build(string layout, Transform root, string tag, Func<Vector3> spot, Dictionary<string, GameObject> made) {
        // The stack holds the current parent: root sits at the bottom, each "(" pushes the object
        // just made, and each ")" pops back to the outer parent.
        var parents = new Stack<Transform>();
        parents.Push(root);
        GameObject last = null;
        // Tokens are single parentheses or runs without spaces or parentheses. For example,
        // "Pile(ChargePile~)" yields Pile, (, ChargePile~ and ). The leading space left by the ':'
        // split is skipped.
        foreach (string token in Regex.Matches(layout, @"[()]|[^\s()]+").Select(m => m.Value)) {
            if (token == "(") {
                parents.Push(last.transform);
            } else if (token == ")") {
                parents.Pop();
            } else {
                // Markers are trimmed only from the end, in any order. For example, "Star1~*@"
                // gives Star1 with all three markers applied.
                string name = token.TrimEnd('~', '*', '@');
                // A repeated name replaces the earlier entry in made, so Wire sees the later
                // object.
                last = made[name] = new GameObject(name);
                last.transform.position = spot();
                last.transform.parent = parents.Peek();
                if (name.EndsWith("Text")) {
                    last.AddComponent<Text>();
                } else {
                    last.AddComponent<SpriteRenderer>().sprite = Sprite(name);
                }
                // Unmarked objects take the caller's tag (Menu, Character or Object) and a 0.04
                // box collider.
                if (!token.Contains('~')) {
                    last.tag = tag;
                    last.AddComponent<BoxCollider>().size = new Vector3(0.04f, 0.04f, 0.04f);
                }
                if (token.Contains('@')) {
                    last.AddComponent<Animator>();
                }
                // Activity is set last, after every component is added. Children of a hidden
                // object, such as Oiseau's feathers, are still made under it.
                last.SetActive(!token.Contains('*'));
            }
        }
        // For a single-name layout this is that object, which is how Level gets each character and
        // house. For "Voiture(ChargeVoiture~)" it would be ChargeVoiture, not the outer object.
        return last;
    }

    // Sets each public field from what was made, by the field's name.
    static void Wire(Component script, Dictionary<string, GameObject> made, string arrays, Vector3 home) {
        // An empty string gives no entries; a field named twice makes ToDictionary throw
        // ArgumentException.
        Dictionary<string, string> lists = arrays.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(a => a.Split('=')).ToDictionary(a => a[0], a => a[1]);
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
            string name = field.Name;
            lists.TryGetValue(name, out string list);
            object value = null;
            // Branch order picks one source per field. GameObject and Text fields come from made.
            // Every Sprite and AudioClip field gets a new placeholder, whether listed or not.
            // Array fields come from the lists. A GameObject field with no made object of its name
            // is left unset.
            if (field.FieldType == typeof(GameObject) && made.ContainsKey(name)) {
                value = made[name];
            } else if (field.FieldType == typeof(Text) && made.ContainsKey(name)) {
                value = made[name].GetComponent<Text>();
            } else if (field.FieldType == typeof(Sprite)) {
                value = Sprite(name);
            } else if (field.FieldType == typeof(AudioClip)) {
                value = Clip(name);
            } else if (list != null && field.FieldType == typeof(GameObject[])) {
                // For example, Stars=Star1,Star2,Star3 gives the three stars in that order.
                value = list.Split(',').Select(n => made[n]).ToArray();
            } else if (list != null && field.FieldType == typeof(Sprite[])) {
                value = Enumerable.Range(0, int.Parse(list)).Select(i => Sprite(name + i)).ToArray();
            } else if (list != null && field.FieldType == typeof(Vector3[])) {
                // The Select applies only to the offset array, so "DogPos=3" gives three zero
                // vectors. "CatPos=Cat" gives Cat's spot and spots 0.08 to each side and 0.125
                // below, each minus home. For example, Cat at (0.5, 0.5) with home (-0.75, 0.75)
                // gives (1.25, -0.25), (1.33, -0.375) and (1.17, -0.375).
                value = int.TryParse(list, out int count) ? new Vector3[count] : new[] { Vector3.zero, new Vector3(0.08f, -0.125f), new Vector3(-0.08f, -0.125f) }
                    .Select(offset => made[list].transform.position + offset - home).ToArray();
            }
            // A field matched by no branch keeps the value it already had.
            if (value != null) {
                field.SetValue(script, value);
            }
        }
    }

    // Spots 0.25 apart, eight to a row, from the top row down.
    static Func<Vector3> Grid(float top) {
        // next is captured by the closure, so each Grid call starts its own count at 0, and each
        // call of the returned function advances it.
        int next = 0;
        return () => {
            int i = next++;
            // For example, with top 3, i = 10 gives x = -1 + 2 * 0.25 = -0.5 and y = 3 - 1 * 0.25
            // = 2.75.
            return new Vector3(-1f + i % 8 * 0.25f, top - i / 8 * 0.25f);
        };
    }

    // Prefabs are kept under an inactive holder: they never start or update.
    static Transform Holder(Transform parent) {
        // Each call makes a separate holder named Prefabs: one at the main scene's root, and one
        // inside the group for each prefab part of a level.
        var holder = new GameObject("Prefabs");
        holder.transform.parent = parent;
        holder.SetActive(false);
        return holder.transform;
    }

    static Sprite Sprite(string name) {
        // Each call makes a new Sprite, so two fields with the same name get distinct objects that
        // match only by name.
        return new Sprite { name = name };
    }

    static AudioClip Clip(string name) {
        // Every placeholder clip reports a length of 0.5 seconds.
        return new AudioClip { name = name, length = 0.5f };
    }
}
