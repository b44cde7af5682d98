/*
 * Runs a point-and-click puzzle. ObjectSelect turns each mouse release on a tagged object into a
 * pick-up or a drop, keyed on the single integer hasObject that records what the player holds, and
 * starts MoveObject coroutines to animate each transfer. Drops raise counters (NavirePart,
 * NbStatue, ChapeauOnHead, CadeauVieux). Update polls those counters every frame to swap Vieux,
 * Pirate, Indien and Cowboy to their happy sprites, reveal the end objects and finally set
 * Manager.nextDay. A separate chain, started after four clicks on Souris, brings Oiseau to Balcon
 * for about 7.5 seconds so the shuffled feathers can be taken. Start must run first, because it
 * resets progress, records the Chat and Oiseau home positions and shuffles RandomPlumes.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Clicks are found with 3D physics raycasts, so every clickable object needs a 3D collider.
/// Turning a BoxCollider off is how the class takes a finished item out of play, and turning it
/// back on makes the item clickable again.
/// </summary>
public class Puzzle16 : MonoBehaviour
{
    [Header ("Vieux")]
    public GameObject PirateEnd;
    public GameObject IndienEnd;
    public GameObject CowboyEnd;
    

    [Header ("Pirate")]
    public GameObject Navire;
    public GameObject Sirene;
    public GameObject Encre;
    public GameObject Voile;

    [Header ("Indien")]
    public GameObject PeintureBleu;
    public GameObject PinceauBleu;
    public GameObject PeintureVert;
    public GameObject PinceauVert;
    public GameObject PeintureJaune;
    public GameObject PinceauJaune;
    public GameObject AllStatuts;
    public GameObject StatutIndien;
    public GameObject StatutPirate;
    public GameObject StatutCowboy;
    /// <summary>
    /// These are the painted sprites that MoveObject swaps onto a statue once its matching brush
    /// has reached it.
    /// </summary>
    public Sprite StatutIndienSprite;
    public Sprite StatutPirateSprite;
    public Sprite StatutCowboySprite;

    [Header("Cowboy")]
    public GameObject Oiseau;
    public GameObject Balcon;
    public GameObject PlumeBleu;
    public GameObject PlumeRouge;
    public GameObject PlumeMarron;
    public GameObject PlumeNoir;
    /// <summary>
    /// Holds the four Plume objects in an order shuffled in Start. Oiseau hands them out from index
    /// 0 upward through PlumeTaken, so each entry is expected to be one of PlumeBleu, PlumeRouge,
    /// PlumeMarron or PlumeNoir for hasObject to receive a feather code.
    /// </summary>
    public GameObject[] RandomPlumes;
    public GameObject ChapeauCowboy;
    public GameObject ChapeauIndien;
    public GameObject ChapeauPirate;
    public GameObject ChapeauVieux;
    public GameObject Chat;
    public GameObject Souris;

    [Header("Charges")]
    public Sprite[] SourisChargeSprite;

    [Header("Personnages")]
    public GameObject Vieux;
    /// <summary>
    /// Each Bubble is the drop target for that figure's gifts, and it gets the same happy sprite as
    /// the figure in Update.
    /// </summary>
    public GameObject VieuxBubble;
    public GameObject Pirate;
    public GameObject PirateBubble;
    public GameObject Indien;
    public GameObject IndienBubble;
    public GameObject Cowboy;
    public GameObject CowboyBubble;
    public GameObject VieuxHouse;
    public GameObject PirateHouse;
    public GameObject IndienHouse;
    public GameObject CowboyHouse;
    public Sprite VieuxHappy;
    public Sprite PirateHappy;
    public Sprite IndienHappy;
    public Sprite CowboyHappy;

    [Header("Objectif")]
    int hasObject = 0;
    /// <summary>
    /// Counts Souris clicks from 0 to 4 and starts at the field default of 0. SourisEvent puts it
    /// back to 0, and that ends the wobble loops in SourisMove and ChatMove.
    /// </summary>
    private int NbCharge;
    /// <summary>
    /// Counts painted statues from 0 to 3. Update reacts once it reaches 3.
    /// </summary>
    private int NbStatue;
    private bool StatueRanger;

    /// <summary>
    /// Each flag is set when the matching feather has been fixed to that hat. A hat can be picked
    /// up only after its flag is set, and no second feather is accepted afterwards.
    /// </summary>
    private bool ChapeauVieuxDone;
    private bool ChapeauPirateDone;
    private bool ChapeauIndienDone;
    private bool ChapeauCowboyDone;

    /// <summary>
    /// Each flag is set when that hat reaches its figure's bubble, which unlocks the figure's end
    /// object in Update.
    /// </summary>
    private bool ChapeauOnPirate;
    private bool ChapeauOnIndien;
    private bool ChapeauOnCowboy;

    /// <summary>
    /// The index of the next feather Oiseau will hand out. It stops at 4, so each feather can be
    /// taken only once.
    /// </summary>
    private int PlumeTaken;
    /// <summary>
    /// Counts hats delivered to any of the four bubbles. At 4, Cowboy becomes happy.
    /// </summary>
    private int ChapeauOnHead;

    private int NavirePart;

    /// <summary>
    /// Counts the gifts VieuxBubble accepts: ChapeauVieux, Navire and AllStatuts, up to 3 in all.
    /// </summary>
    private int CadeauVieux;

    /// <summary>
    /// These flags latch at true, so each happy sprite swap in Update runs only once. PirateIsHappy
    /// and IndienIsHappy also unlock picking up Navire and AllStatuts.
    /// </summary>
    private bool PirateIsHappy;
    private bool IndienIsHappy;
    private bool CowboyIsHappy;
    private bool VieuxIsHappy;

    /// <summary>
    /// Filled in Start before anything moves, so ChatMove and OiseauPart can return Chat and Oiseau
    /// to their scene positions.
    /// </summary>
    Vector3 ChatPos = Vector3.zero;
    Vector3 OiseauPos = Vector3.zero;


    /// <summary>
    /// Resets all puzzle progress for a fresh run of the level, then shuffles the feather order
    /// once.
    /// </summary>
    private void Start ()
    {
        Manager.levelGold = 36;
        Manager.levelSilver = 40;

        NbStatue = 0;
        StatueRanger = false;
        
        ChapeauVieuxDone = false;
        ChapeauPirateDone = false;
        ChapeauIndienDone = false;
        ChapeauCowboyDone = false;

        ChapeauOnPirate = false;
        ChapeauOnIndien = false;
        ChapeauOnCowboy = false;

        PlumeTaken = 0;
        ChapeauOnHead = 0;

        NavirePart = 0;

        CadeauVieux = 0;

        PirateIsHappy = false;
        IndienIsHappy = false;
        CowboyIsHappy = false;
        VieuxIsHappy = false;

        // These reads must come before any coroutine moves Chat or Oiseau, because the return
        // animations rely on the stored values.
        ChatPos = Chat.transform.position;
        OiseauPos = Oiseau.transform.position;


        MelangerPlume();
    }
    /// <summary>
    /// Fisher–Yates shuffle done in place. For each i from the last index down to 1, it swaps entry
    /// i with a random entry in 0..i. With four feathers, i = 3, 2, 1 draw from 4, 3 and 2 choices,
    /// so 24 orders are equally likely. An array of length 0 or 1 is left unchanged.
    /// </summary>
    private void MelangerPlume()
    {
        for (var i = RandomPlumes.Length - 1; i > 0; i--)
        {
            // Random.Range with int arguments excludes the upper bound, so i + 1 is needed to let
            // entry i stay where it is.
            var r = Random.Range(0, i + 1);
            var tmp = RandomPlumes[i];
            RandomPlumes[i] = RandomPlumes[r];
            RandomPlumes[r] = tmp;

        }
    }

    /// <summary>
    /// Handles clicks first, then polls the progress counters. Every check is guarded by its latch
    /// flag or by activeSelf, so each reaction fires once even though Update runs every frame.
    /// </summary>
    private void Update ()
    {
        ObjectSelect();

        if(NavirePart == 3 && !PirateIsHappy)
        {
            Pirate.GetComponent<SpriteRenderer>().sprite = PirateHappy;
            PirateBubble.GetComponent<SpriteRenderer>().sprite = PirateHappy;
            PirateIsHappy = true;
        }
        // RangerStatues is started in the same frame that IndienIsHappy latches, so the statues
        // gather only once.
        if(NbStatue == 3 && !IndienIsHappy)
        {
            Indien.GetComponent<SpriteRenderer>().sprite = IndienHappy;
            IndienBubble.GetComponent<SpriteRenderer>().sprite = IndienHappy;
            StartCoroutine(RangerStatues());
            IndienIsHappy = true;
        }
        if(ChapeauOnHead == 4 && !CowboyIsHappy)
        {
            Cowboy.GetComponent<SpriteRenderer>().sprite = CowboyHappy;
            CowboyBubble.GetComponent<SpriteRenderer>().sprite = CowboyHappy;
            CowboyIsHappy = true;
        }

        // Vieux also waits for CowboyIsHappy, so the level cannot finish until all four hats,
        // including the one Vieux wears, are delivered.
        if(CadeauVieux == 3 && !VieuxIsHappy && CowboyIsHappy)
        {
            Vieux.GetComponent<SpriteRenderer>().sprite = VieuxHappy;
            VieuxBubble.GetComponent<SpriteRenderer>().sprite = VieuxHappy;
            VieuxIsHappy = true;
        }

        // Each end object is gated on its figure's happy flag as well as its hat. For example, a
        // hat on Pirate does nothing until NavirePart has reached 3.
        if(ChapeauOnCowboy && !CowboyEnd.activeSelf && CowboyIsHappy)
        {
            CowboyEnd.SetActive(true);
        }
        if(ChapeauOnPirate && !PirateEnd.activeSelf && PirateIsHappy)
        {
            PirateEnd.SetActive(true);
        }
        if(ChapeauOnIndien && !IndienEnd.activeSelf && IndienIsHappy)
        {
            IndienEnd.SetActive(true);
        }
        // Once Vieux is happy, this keeps setting Manager.nextDay to true on every later frame.
        if(VieuxIsHappy)
        {
            Manager.nextDay = true;
        }
    }
    /// <summary>
    /// Reparents item to target and slides it toward the local point TargetPos of target,
    /// recomputed each frame so the point follows a moving target. It then snaps exactly onto the
    /// point. It can also return the item to Manager.globalGhost or destroy it, though every call
    /// in this class passes false for both. A brush that lands on its matching statue then paints
    /// it and walks back to its pot.
    /// </summary>
    private IEnumerator MoveObject (GameObject item, GameObject target, Vector3 TargetPos, bool ComeBack, bool Destroyed)
    {
        // Setting the parent first lets a later move of the same item detect that it has been
        // taken over, because its parent check below then fails.
        item.transform.parent = target.transform;

        while (Vector3.Distance(item.transform.position, target.transform.TransformPoint(TargetPos)) > 0.01f)
        {
            // A later move has taken the item, so this one stops.
            if (item.transform.parent != target.transform)
            {
                yield break;
            }
            // Moves at 2 world units per second. At 60 fps, deltaTime is about 0.0167, so each
            // frame covers about 0.033 units, and a distance of 0.1 is covered in about three
            // frames.
            item.transform.position = Vector3.MoveTowards(item.transform.position, target.transform.TransformPoint(TargetPos), Time.deltaTime*2f);
            yield return null;
        }
        // The loop stops within 0.01 of the point, so this snap removes the remaining gap.
        item.transform.position = target.transform.TransformPoint(TargetPos);

        if(ComeBack)
        {
            item.transform.parent = Manager.globalGhost.transform;

            while (Vector3.Distance(item.transform.position, Manager.globalGhost.transform.TransformPoint(TargetPos)) > 0.001f)
            {
                item.transform.position = Vector3.MoveTowards(item.transform.position, Manager.globalGhost.transform.TransformPoint(TargetPos), Time.deltaTime*2f);
                yield return null;
            }
        }
        // Destroy is deferred to the end of the frame, so item stays usable in the brush checks
        // below.
        if(Destroyed)
        {
            Destroy(item);
        }
        // Only the brush that matches a statue gets here with that statue as target, because
        // ObjectSelect sends each brush to one statue alone.
        if(item == PinceauBleu && target == StatutCowboy)
        {
            StatutCowboy.GetComponent<SpriteRenderer>().sprite = StatutCowboySprite;
            item.transform.parent = PeintureBleu.transform;
            // Reset to 1.5 because the item has just been reparented under the pot.
            item.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            // Heads to a point 0.01 left of and 0.01 above the pot's world position. These return
            // loops have no parent check, so they run to the end.
            while (Vector3.Distance(item.transform.position, PeintureBleu.transform.position + Vector3.left*0.01f + Vector3.up*0.01f) > 0.001f)
            {
                item.transform.position = Vector3.MoveTowards(item.transform.position, PeintureBleu.transform.position + Vector3.left*0.01f + Vector3.up*0.01f, Time.deltaTime*2f);
                yield return null;
            }
            // The brush ends at sorting order 6 against the pot's 7, so it is drawn behind the
            // pot.
            PinceauBleu.GetComponent<SpriteRenderer>().sortingOrder = 6;
            PeintureBleu.GetComponent<SpriteRenderer>().sortingOrder = 7;
        }
        if(item == PinceauVert && target == StatutPirate)
        {
            StatutPirate.GetComponent<SpriteRenderer>().sprite = StatutPirateSprite;
            item.transform.parent = PeintureVert.transform;
            item.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            while (Vector3.Distance(item.transform.position, PeintureVert.transform.position + Vector3.left*0.01f + Vector3.up*0.01f) > 0.001f)
            {
                item.transform.position = Vector3.MoveTowards(item.transform.position, PeintureVert.transform.position + Vector3.left*0.01f + Vector3.up*0.01f, Time.deltaTime*2f);
                yield return null;
            }
            PinceauVert.GetComponent<SpriteRenderer>().sortingOrder = 6;
            PeintureVert.GetComponent<SpriteRenderer>().sortingOrder = 7;
        }
        if(item == PinceauJaune && target == StatutIndien)
        {
            StatutIndien.GetComponent<SpriteRenderer>().sprite = StatutIndienSprite;
            item.transform.parent = PeintureJaune.transform;
            item.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            while (Vector3.Distance(item.transform.position, PeintureJaune.transform.position + Vector3.left*0.01f + Vector3.up*0.01f) > 0.001f)
            {
                item.transform.position = Vector3.MoveTowards(item.transform.position, PeintureJaune.transform.position + Vector3.left*0.01f + Vector3.up*0.01f, Time.deltaTime*2f);
                yield return null;
            }
            PinceauJaune.GetComponent<SpriteRenderer>().sortingOrder = 6;
            PeintureJaune.GetComponent<SpriteRenderer>().sortingOrder = 7;
        }
    }
    /// <summary>
    /// Acts only on the frame the Click button is released. It casts a ray from the main camera
    /// through the mouse position, at most 20 units long. Hits on objects not tagged Object are
    /// ignored silently. A tagged hit goes through one branch per known object, and each branch
    /// checks hasObject to decide between a pick-up, a drop or the bad sound.
    /// </summary>
    void ObjectSelect()
    {
        if(Input.GetButtonUp("Click"))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Objects whose BoxCollider has been turned off cannot be hit, so placed or delivered
            // items are no longer clickable.
            if(Physics.Raycast(ray, out RaycastHit raycastHit, 20f))
            {
                if(raycastHit.collider.gameObject.CompareTag("Object"))
                {
                    

                    //-------------------------- PIRATE -------------------------//
                    if(raycastHit.collider.gameObject == Sirene)
                    {
                        // Picking up needs empty hands. Clicking Sirene again while holding it
                        // plays the bad sound, because hasObject is then 1.
                        if(hasObject == 0)
                        {
                            hasObject = 1;

                            //Set son grâce à un son booster
                            Sirene.GetComponent<SpriteRenderer>().sortingOrder = 16;
                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            
                            // Every pick-up sends the item to Manager.globalGhost at a local
                            // offset of 0.025 below its origin, and sorting order 16 keeps it
                            // drawn above the scene.
                            StartCoroutine(MoveObject(Sirene, Manager.globalGhost, Vector3.up*-0.025f, false, false));
                        }
                        else
                        {
                            Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                        }
                    }
                    else if(raycastHit.collider.gameObject == Voile)
                    {
                        if(hasObject == 0)
                        {
                            hasObject = 2;

                            //Set son grâce à un son booster
                            Voile.GetComponent<SpriteRenderer>().sortingOrder = 16;
                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);

                            StartCoroutine(MoveObject(Voile, Manager.globalGhost, Vector3.up*-0.025f, false, false));
                        }
                        else
                        {
                            Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                        }
                    }
                    else if(raycastHit.collider.gameObject == Encre)
                    {
                        if(hasObject == 0)
                        {
                            hasObject = 3;

                            Encre.GetComponent<SpriteRenderer>().sortingOrder = 16;
                            //Set son grâce à un son booster
                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);

                            StartCoroutine(MoveObject(Encre, Manager.globalGhost, Vector3.up*-0.025f, false, false));
                        }
                        else
                        {
                            Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                        }
                    }
                    else if(raycastHit.collider.gameObject == Navire)
                    {
                        // Navire accepts whichever of its three parts is held, each at its own
                        // local offset. Any other held code, for example a feather, falls through
                        // every branch silently, with no sound.
                        if(hasObject == 1)
                        {
                            hasObject = 0;

                            Sirene.GetComponent<SpriteRenderer>().sortingOrder = 7;

                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            StartCoroutine(MoveObject(Sirene, Navire, Vector3.right*0.040f + Vector3.up*-0.005f, false, false));
                            // The collider is turned off right away, while the slide is still
                            // running, so the part cannot be clicked again.
                            Sirene.GetComponent<BoxCollider>().enabled = false;
                            NavirePart++;

                        }
                        else if(hasObject == 2)
                        {
                            hasObject = 0;

                            Voile.GetComponent<SpriteRenderer>().sortingOrder = 7;

                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            StartCoroutine(MoveObject(Voile, Navire, Vector3.left*0.01f + Vector3.up*0.045f, false, false));
                            Voile.GetComponent<BoxCollider>().enabled = false;
                            NavirePart++;

                        }
                        else if(hasObject == 3)
                        {
                            hasObject = 0;

                            Encre.GetComponent<SpriteRenderer>().sortingOrder = 7;

                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            StartCoroutine(MoveObject(Encre, Navire, Vector3.left*0.08f, false, false));
                            Encre.GetComponent<BoxCollider>().enabled = false;
                            NavirePart++;
                        }
                        else if (hasObject == 0 && PirateIsHappy)
                        {
                            // The three parts are now children of Navire through MoveObject, so
                            // carrying Navire carries them too. The sorting orders are raised
                            // together: the parts at 17 sit above the ship at 16, except Voile at
                            // 15, which sits behind it.
                            hasObject = 4;

                            Navire.GetComponent<SpriteRenderer>().sortingOrder = 16;
                            Sirene.GetComponent<SpriteRenderer>().sortingOrder = 17;
                            Voile.GetComponent<SpriteRenderer>().sortingOrder = 15;
                            Encre.GetComponent<SpriteRenderer>().sortingOrder = 17;

                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            StartCoroutine(MoveObject(Navire, Manager.globalGhost, Vector3.up*-0.025f, false, false));
                        }
                    }


                    //-------------------------- INDIEN -------------------------//
                    else if(raycastHit.collider.gameObject == PeintureBleu)
                    {
                        // Only PeintureBleu's collider is turned off later, so a failed attempt
                        // can be repeated by clicking the pot again.
                        if(hasObject == 0)
                        {
                            hasObject = 5;

                            PinceauBleu.GetComponent<SpriteRenderer>().sortingOrder = 16;

                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            StartCoroutine(MoveObject(PinceauBleu, Manager.globalGhost, Vector3.up*-0.025f, false, false));
                        }
                        else
                        {
                            Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                        }
                    }
                    else if(raycastHit.collider.gameObject == PeintureVert)
                    {
                        if(hasObject == 0)
                        {
                            hasObject = 6;

                            PinceauVert.GetComponent<SpriteRenderer>().sortingOrder = 16;

                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            StartCoroutine(MoveObject(PinceauVert, Manager.globalGhost, Vector3.up*-0.025f, false, false));
                        }
                        else
                        {
                            Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                        }
                    }
                    else if(raycastHit.collider.gameObject == PeintureJaune)
                    {
                        if(hasObject == 0)
                        {
                            hasObject = 7;

                            PinceauJaune.GetComponent<SpriteRenderer>().sortingOrder = 16;

                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            StartCoroutine(MoveObject(PinceauJaune, Manager.globalGhost, Vector3.up*-0.025f, false, false));
                        }
                        else
                        {
                            Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                        }
                    }
                    else if(raycastHit.collider.gameObject == StatutCowboy)
                    {
                        // Painting a statue turns off its pot's collider so the brush cannot be
                        // taken again, and raises NbStatue. The sprite swap happens later, when
                        // MoveObject sees the brush arrive.
                        if(hasObject == 5)
                        {
                            hasObject = 0;
                            PinceauBleu.GetComponent<SpriteRenderer>().sortingOrder = 10;
                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);

                            StartCoroutine(MoveObject(PinceauBleu, StatutCowboy, Vector3.zero, false, false));
                            PeintureBleu.GetComponent<BoxCollider>().enabled = false;
                            NbStatue++;
                        }
                        else
                        {
                            Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                        }
                    }
                    else if(raycastHit.collider.gameObject == StatutPirate)
                    {
                        if(hasObject == 6)
                        {
                            hasObject = 0;
                            PinceauVert.GetComponent<SpriteRenderer>().sortingOrder = 10;
                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);

                            StartCoroutine(MoveObject(PinceauVert, StatutPirate, Vector3.zero, false, false));
                            PeintureVert.GetComponent<BoxCollider>().enabled = false;
                            NbStatue++;
                        }
                        else
                        {
                            Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                        }
                    }
                    else if(raycastHit.collider.gameObject == StatutIndien)
                    {
                        if(hasObject == 7)
                        {
                            hasObject = 0;
                            PinceauJaune.GetComponent<SpriteRenderer>().sortingOrder = 10;
                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);

                            StartCoroutine(MoveObject(PinceauJaune, StatutIndien, Vector3.zero, false, false));
                            PeintureJaune.GetComponent<BoxCollider>().enabled = false;
                            NbStatue++;
                        }
                        else
                        {
                            Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                        }
                    }
                    else if(raycastHit.collider.gameObject == AllStatuts)
                    {
                        // Picking up AllStatuts needs empty hands and all three statues painted.
                        // The statue orders 17–19 are raised above the stand's 16 so they stay
                        // visible while carried.
                        if(hasObject == 0 && IndienIsHappy)
                        {
                            hasObject = 8;

                            AllStatuts.GetComponent<SpriteRenderer>().sortingOrder = 16;
                            StatutPirate.GetComponent<SpriteRenderer>().sortingOrder = 17;
                            StatutCowboy.GetComponent<SpriteRenderer>().sortingOrder = 18;
                            StatutIndien.GetComponent<SpriteRenderer>().sortingOrder = 19;

                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            StartCoroutine(MoveObject(AllStatuts, Manager.globalGhost, Vector3.up*-0.025f, false, false));
                        }
                        else
                        {
                            Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                        }
                    }


                    //-------------------------- COWBOY -------------------------//            
                    else if(raycastHit.collider.gameObject == Souris)
                    {
                        // Each click below 4 charges Souris by one and shows SourisChargeSprite at
                        // the new count. For example, the third click sets NbCharge to 3 and shows
                        // index 3. SourisMove turns the collider off during an event, so the
                        // bad-sound branch is reached only if NbCharge is 4 while the collider is
                        // on.
                        if(NbCharge < 4)
                        {
                            NbCharge++;
                            //Set sprite
                            Souris.GetComponent<SpriteRenderer>().sprite = SourisChargeSprite[NbCharge];
                            //Après un certain temps répétitif, C'EST ICI que chaque items entre en jeu pour chaque jours, par exemple ici c'est l'oiseau qui descend
                            if(NbCharge == 4)
                            {
                                // The fourth click starts the event that brings Oiseau down and
                                // later sends it away.
                                StartCoroutine(SourisEvent());
                            }
                        }
                        else
                        {
                            Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                        }
                    }

                    else if(raycastHit.collider.gameObject == Oiseau)
                    {
                        // Feathers can be taken only while Oiseau's collider is on, which
                        // OiseauVient sets once the bird has arrived and OiseauPart clears. Up to
                        // four feathers can be taken across one or several Oiseau visits.
                        if(hasObject == 0 && PlumeTaken < 4)
                        {
                            //Change hasObject
                            if(RandomPlumes[PlumeTaken] == PlumeBleu)
                            {
                                // The feather's identity, not its slot in the shuffled array,
                                // decides the held code, so any order maps to the right codes
                                // 9–12.
                                hasObject = 9;                                
                            }
                            if(RandomPlumes[PlumeTaken] == PlumeRouge)
                            {
                                hasObject = 10;                                
                            }
                            if(RandomPlumes[PlumeTaken] == PlumeMarron)
                            {
                                hasObject = 11;                                
                            }
                            if(RandomPlumes[PlumeTaken] == PlumeNoir)
                            {
                                hasObject = 12;
                            }
                            
                            RandomPlumes[PlumeTaken].GetComponent<SpriteRenderer>().sortingOrder = 16;
                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);

                            StartCoroutine(MoveObject(RandomPlumes[PlumeTaken], Manager.globalGhost, Vector3.up*-0.025f, false, false));
                            // The index advances after the feather has been sent off, so the next
                            // click hands out the next shuffled entry.
                            PlumeTaken++;
                        }
                        else
                        {
                            Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                        }
                    }

                    else if(raycastHit.collider.gameObject == ChapeauVieux)
                    {
                        Debug.Log(hasObject);
                        // The first matching click fixes PlumeBleu to the hat. After that, a click
                        // with empty hands lifts the hat together with its feather. Any other
                        // feather, or a second attempt, plays the bad sound and leaves the held
                        // item where it is.
                        if(hasObject == 9 && !ChapeauVieuxDone)
                        {

                            hasObject = 0;

                            PlumeBleu.GetComponent<SpriteRenderer>().sortingOrder = 7;

                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);

                            // The feather becomes a child of the hat, so it travels with the hat
                            // when the hat is later carried.
                            StartCoroutine(MoveObject(PlumeBleu, ChapeauVieux, Vector3.up*0.015f + Vector3.right*0.030f, false, false));
                            ChapeauVieuxDone = true;
                        }
                        else if(hasObject == 0 && ChapeauVieuxDone)
                        {
                            hasObject = 13;

                            // Lifting raises both orders, with the hat at 17 above the feather at
                            // 16. ChapeauIndien instead puts its feather at 18, above the hat.
                            PlumeBleu.GetComponent<SpriteRenderer>().sortingOrder = 16;
                            ChapeauVieux.GetComponent<SpriteRenderer>().sortingOrder = 17;
                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            StartCoroutine(MoveObject(ChapeauVieux, Manager.globalGhost, Vector3.up*-0.025f, false, false));
                        }
                        else
                        {
                            Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                        }
                    }
                    else if(raycastHit.collider.gameObject == ChapeauIndien)
                    {
                        // Same two-step pattern as ChapeauVieux: PlumeRouge first, then the hat is
                        // lifted as code 14.
                        if(hasObject == 10 && !ChapeauIndienDone)
                        {
                            hasObject = 0;

                            PlumeRouge.GetComponent<SpriteRenderer>().sortingOrder = 6;

                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);

                            StartCoroutine(MoveObject(PlumeRouge, ChapeauIndien, Vector3.up*0.005f + Vector3.right*0.025f, false, false));
                            ChapeauIndienDone = true;
                        }
                        else if(hasObject == 0 && ChapeauIndienDone)
                        {
                            hasObject = 14;

                            PlumeRouge.GetComponent<SpriteRenderer>().sortingOrder = 18;
                            ChapeauIndien.GetComponent<SpriteRenderer>().sortingOrder = 17;
                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            StartCoroutine(MoveObject(ChapeauIndien, Manager.globalGhost, Vector3.up*-0.025f, false, false));
                        }
                        else
                        {
                            Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                        }
                    }
                    else if(raycastHit.collider.gameObject == ChapeauCowboy)
                    {
                        // Same two-step pattern: PlumeMarron first, then the hat is lifted as code
                        // 15.
                        if(hasObject == 11 && !ChapeauCowboyDone)
                        {
                            hasObject = 0;

                            PlumeMarron.GetComponent<SpriteRenderer>().sortingOrder = 6;

                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);

                            StartCoroutine(MoveObject(PlumeMarron, ChapeauCowboy, Vector3.up*0.015f + Vector3.left*0.030f, false, false));
                            ChapeauCowboyDone = true;
                        }
                        else if(hasObject == 0 && ChapeauCowboyDone)
                        {
                            hasObject = 15;

                            PlumeMarron.GetComponent<SpriteRenderer>().sortingOrder = 16;
                            ChapeauCowboy.GetComponent<SpriteRenderer>().sortingOrder = 17;
                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            StartCoroutine(MoveObject(ChapeauCowboy, Manager.globalGhost, Vector3.up*-0.025f, false, false));
                        }
                        else
                        {
                            Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                        }
                    }
                    else if(raycastHit.collider.gameObject == ChapeauPirate)
                    {
                        // Same two-step pattern: PlumeNoir first, then the hat is lifted as code
                        // 16.
                        if(hasObject == 12 && !ChapeauPirateDone)
                        {
                            hasObject = 0;

                            PlumeNoir.GetComponent<SpriteRenderer>().sortingOrder = 6;

                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);

                            StartCoroutine(MoveObject(PlumeNoir, ChapeauPirate, Vector3.up*0.015f + Vector3.left*0.040f, false, false));
                            ChapeauPirateDone = true;
                        }
                        else if(hasObject == 0 && ChapeauPirateDone)
                        {
                            hasObject = 16;

                            PlumeNoir.GetComponent<SpriteRenderer>().sortingOrder = 16;
                            ChapeauPirate.GetComponent<SpriteRenderer>().sortingOrder = 17;
                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            StartCoroutine(MoveObject(ChapeauPirate, Manager.globalGhost, Vector3.up*-0.025f, false, false));
                        }
                        else
                        {
                            Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                        }
                    }
                    else if(raycastHit.collider.gameObject == VieuxBubble)
                    {
                        // VieuxBubble accepts three gifts: the hat (code 13), Navire (code 4) and
                        // AllStatuts (code 8). Each one adds to CadeauVieux, and only the hat also
                        // counts toward ChapeauOnHead.
                        if(hasObject == 13)
                        {
                            hasObject = 0;

                            ChapeauVieux.GetComponent<SpriteRenderer>().sortingOrder = 7;

                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            StartCoroutine(MoveObject(ChapeauVieux, VieuxBubble, Vector3.up*0.050f, false, false));
                            ChapeauVieux.GetComponent<BoxCollider>().enabled = false;
                            CadeauVieux++;
                            ChapeauOnHead++;
                            ChapeauVieux.GetComponent<BoxCollider>().enabled = false;
                        }
                        else if(hasObject == 4)
                        {
                            // The sorting orders are lowered as a group, keeping the earlier
                            // layering of Navire and its three parts.
                            hasObject = 0;

                            Navire.GetComponent<SpriteRenderer>().sortingOrder = 9;
                            Sirene.GetComponent<SpriteRenderer>().sortingOrder = 10;
                            Voile.GetComponent<SpriteRenderer>().sortingOrder = 8;
                            Encre.GetComponent<SpriteRenderer>().sortingOrder = 10;

                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            StartCoroutine(MoveObject(Navire, VieuxBubble, Vector3.right*0.07f + Vector3.up*-0.07f, false, false));
                            Navire.GetComponent<BoxCollider>().enabled = false;
                            CadeauVieux++;
                        }
                        else if(hasObject == 8)
                        {
                            // The stand at 11 stays beneath the statues at 12–14 now that it is
                            // set down at VieuxBubble.
                            hasObject = 0;

                            AllStatuts.GetComponent<SpriteRenderer>().sortingOrder = 11;
                            StatutPirate.GetComponent<SpriteRenderer>().sortingOrder = 12;
                            StatutCowboy.GetComponent<SpriteRenderer>().sortingOrder = 13;
                            StatutIndien.GetComponent<SpriteRenderer>().sortingOrder = 14;

                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            StartCoroutine(MoveObject(AllStatuts, VieuxBubble, Vector3.left*0.07f + Vector3.up*-0.07f, false, false));
                            AllStatuts.GetComponent<BoxCollider>().enabled = false;
                            CadeauVieux++;
                        }
                        else
                        {
                            Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                        }
                    }
                    else if(raycastHit.collider.gameObject == IndienBubble)
                    {
                        // Each remaining bubble accepts only its own hat code. Delivery sets its
                        // ChapeauOn flag, which Update uses for the end object.
                        if(hasObject == 14)
                        {
                            hasObject = 0;

                            ChapeauIndien.GetComponent<SpriteRenderer>().sortingOrder = 9;

                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            StartCoroutine(MoveObject(ChapeauIndien, IndienBubble, Vector3.up*0.050f, false, false));
                            ChapeauIndien.GetComponent<BoxCollider>().enabled = false;
                            ChapeauOnHead++;
                            ChapeauOnIndien = true;
                        }
                        else
                        {
                            Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                        }
                    }
                    else if(raycastHit.collider.gameObject == CowboyBubble)
                    {
                        if(hasObject == 15)
                        {
                            hasObject = 0;

                            ChapeauCowboy.GetComponent<SpriteRenderer>().sortingOrder = 9;

                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            StartCoroutine(MoveObject(ChapeauCowboy, CowboyBubble, Vector3.up*0.050f, false, false));
                            ChapeauCowboy.GetComponent<BoxCollider>().enabled = false;
                            ChapeauOnHead++;
                            ChapeauOnCowboy = true;
                        }
                        else
                        {
                            Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                        }
                    }
                    else if(raycastHit.collider.gameObject == PirateBubble)
                    {
                        if(hasObject == 16)
                        {
                            hasObject = 0;

                            ChapeauPirate.GetComponent<SpriteRenderer>().sortingOrder = 9;

                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            StartCoroutine(MoveObject(ChapeauPirate, PirateBubble, Vector3.left*0.010f + Vector3.up*0.050f, false, false));
                            ChapeauPirate.GetComponent<BoxCollider>().enabled = false;
                            ChapeauOnHead++;
                            ChapeauOnPirate = true;
                        }
                        else
                        {
                            Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                        }
                    }

                    else
                    {
                        // Reached for objects tagged Object that none of the branches above name.
                        Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Starts the mouse, cat and bird animations together, then steps the Souris sprite back from 4
    /// to 0 every 1.5 seconds. After 7.5 seconds in total, clearing NbCharge stops the wobble loops
    /// and OiseauPart sends the bird away.
    /// </summary>
    private IEnumerator SourisEvent()
    {
        StartCoroutine(SourisMove());
        StartCoroutine(ChatMove());
        StartCoroutine(OiseauVient());
        yield return new WaitForSeconds(1.5f);
        Souris.GetComponent<SpriteRenderer>().sprite = SourisChargeSprite[4];
        yield return new WaitForSeconds(1.5f);
        Souris.GetComponent<SpriteRenderer>().sprite = SourisChargeSprite[3];
        yield return new WaitForSeconds(1.5f);
        Souris.GetComponent<SpriteRenderer>().sprite = SourisChargeSprite[2];
        yield return new WaitForSeconds(1.5f);
        Souris.GetComponent<SpriteRenderer>().sprite = SourisChargeSprite[1];
        yield return new WaitForSeconds(1.5f);
        Souris.GetComponent<SpriteRenderer>().sprite = SourisChargeSprite[0];
        // SourisMove and ChatMove are still polling NbCharge, so this line is what ends their
        // wobble phase.
        NbCharge = 0;
        StartCoroutine(OiseauPart());
    }
    /// <summary>
    /// Turns Souris's collider off for the whole event. It jitters Souris sideways until NbCharge
    /// drops to 0, then glides it back to where it started and turns clicking back on.
    /// </summary>
    private IEnumerator SourisMove()
    {
        Souris.GetComponent<BoxCollider>().enabled = false;
        Vector3 SourisPos = Souris.transform.position;
        float dir = 1;
        float i = 0;
        // Moves at 0.1 units per second. The direction flips on the first frame after the timer
        // passes 0.2 seconds, so each swing is about 0.02 units.
        while(NbCharge > 0)
        {
            Souris.transform.Translate(Vector3.left*dir*0.1f*Time.deltaTime);
            if(i < 0.2f)
            {
                i += Time.deltaTime;
            }
            else
            {
                dir *= -1;
                i = 0;
            }
            yield return null;
        }
        // Returns at 1 unit per second to the position read when the event began, which undoes any
        // drift the swings left behind.
        while (Vector3.Distance(Souris.transform.position, SourisPos) > 0.001f)
        {
            Souris.transform.position = Vector3.MoveTowards(Souris.transform.position, SourisPos, Time.deltaTime);
            yield return null;
        }
        Souris.GetComponent<BoxCollider>().enabled = true;
    }
    /// <summary>
    /// Walks Chat at 1 unit per second to a point 0.02 above the jittering Souris. It then rocks
    /// Chat around the z axis at 50 degrees per second, flipping direction every 0.2 seconds, until
    /// NbCharge is 0. If the walk alone lasts past 7.5 seconds, the rocking is skipped.
    /// </summary>
    private IEnumerator ChatMove()
    {
        while(Vector3.Distance(Chat.transform.position, Souris.transform.position + Vector3.up*0.02f) > 0.01f)
        {
            Chat.transform.position = Vector3.MoveTowards(Chat.transform.position, Souris.transform.position + Vector3.up*0.02f, Time.deltaTime);
            yield return null;
        }
        float dir = 1;
        float i = 0;
        while(NbCharge > 0)
        {
            Chat.transform.Rotate(Vector3.forward*dir*50f*Time.deltaTime);
            if(i < 0.2f)
            {
                i += Time.deltaTime;
            }
            else
            {
                dir *= -1;
                i = 0;
            }
            yield return null;
        }
        // Rotation is reset before the walk home, so Chat never comes back tilted.
        Chat.transform.eulerAngles = Vector3.zero;
        while (Vector3.Distance(Chat.transform.position, ChatPos) > 0.001f)
        {
            Chat.transform.position = Vector3.MoveTowards(Chat.transform.position, ChatPos, Time.deltaTime);
            yield return null;
        }
    }
    /// <summary>
    /// Makes Oiseau and each of its direct children fully transparent while keeping their material
    /// colour, turns it on, and flies it to 0.07 above Balcon at 1 unit per second while it fades
    /// in. Every child needs a SpriteRenderer.
    /// </summary>
    private IEnumerator OiseauVient()
    {
        Oiseau.GetComponent<SpriteRenderer>().color = new Color(Oiseau.GetComponent<Renderer>().material.color.r, Oiseau.GetComponent<Renderer>().material.color.g, Oiseau.GetComponent<Renderer>().material.color.b, 0f);
        foreach (Transform child in Oiseau.transform)
        {
            child.gameObject.GetComponent<SpriteRenderer>().color = new Color(child.gameObject.GetComponent<Renderer>().material.color.r, child.gameObject.GetComponent<Renderer>().material.color.g, child.gameObject.GetComponent<Renderer>().material.color.b, 0f);
        }
        // The collider stays off during the flight, so feathers cannot be taken before the bird
        // lands.
        Oiseau.GetComponent<BoxCollider>().enabled = false;
        float alpha = 0f;
        Oiseau.SetActive(true);
        while(Vector3.Distance(Oiseau.transform.position, Balcon.transform.position + new Vector3(0f, 0.07f, 0f)) > 0.001f)
        {
            // Alpha rises by 3.5 per second, so the bird is fully opaque after about 0.29 seconds,
            // well before a long flight ends.
            alpha = Mathf.MoveTowards(alpha, 1f, Time.deltaTime*3.5f);
            Oiseau.GetComponent<SpriteRenderer>().color = new Color(Oiseau.GetComponent<Renderer>().material.color.r, Oiseau.GetComponent<Renderer>().material.color.g, Oiseau.GetComponent<Renderer>().material.color.b, alpha);
            foreach (Transform child in Oiseau.transform)
            {
                child.gameObject.GetComponent<SpriteRenderer>().color = new Color(child.gameObject.GetComponent<Renderer>().material.color.r, child.gameObject.GetComponent<Renderer>().material.color.g, child.gameObject.GetComponent<Renderer>().material.color.b, alpha);
            }
            Oiseau.transform.position = Vector3.MoveTowards(Oiseau.transform.position, Balcon.transform.position + new Vector3(0f, 0.07f, 0f), Time.deltaTime);
            yield return null;
        }
        // From here until OiseauPart starts, clicking the bird hands out feathers.
        Oiseau.GetComponent<BoxCollider>().enabled = true;
    }
    /// <summary>
    /// Turns clicking off, then fades Oiseau out at 3.5 alpha per second while flying it back to
    /// the position stored in Start. At the end it is turned off, ready for the next OiseauVient.
    /// </summary>
    private IEnumerator OiseauPart()
    {
        float alpha = 1f;
        Oiseau.GetComponent<BoxCollider>().enabled = false;
        while(Vector3.Distance(Oiseau.transform.position, OiseauPos) > 0.001f)
        {
            alpha = Mathf.MoveTowards(alpha, 0f, Time.deltaTime*3.5f);
            Oiseau.GetComponent<SpriteRenderer>().color = new Color(Oiseau.GetComponent<Renderer>().material.color.r, Oiseau.GetComponent<Renderer>().material.color.g, Oiseau.GetComponent<Renderer>().material.color.b, alpha);
            foreach (Transform child in Oiseau.transform)
            {
                child.gameObject.GetComponent<SpriteRenderer>().color = new Color(child.gameObject.GetComponent<Renderer>().material.color.r, child.gameObject.GetComponent<Renderer>().material.color.g, child.gameObject.GetComponent<Renderer>().material.color.b, alpha);
            }
            Oiseau.transform.position = Vector3.MoveTowards(Oiseau.transform.position, OiseauPos, Time.deltaTime);
            yield return null;
        }
        // Turning it off also hides it from raycasts until OiseauVient turns it on again.
        Oiseau.SetActive(false);
    }
    /// <summary>
    /// Slides the three statues, each at 2 units per second, to slots relative to AllStatuts:
    /// Cowboy 0.02 to the left, Indien in the centre and Pirate 0.02 to the right, all 0.005 lower.
    /// Their scales shrink toward 0.6 at 10 per second.
    /// </summary>
    private IEnumerator RangerStatues()
    {
        // The loop keeps going until all three statues are within 0.001 of their slots. Scale is
        // not part of the test, but at 10 per second it normally finishes long before the
        // positions do.
        while(Vector3.Distance(StatutCowboy.transform.position, AllStatuts.transform.position + new Vector3(-0.020f, -0.005f, 0f)) > 0.001f || Vector3.Distance(StatutIndien.transform.position, AllStatuts.transform.position + new Vector3(0f, -0.005f, 0f)) > 0.001f || Vector3.Distance(StatutPirate.transform.position, AllStatuts.transform.position + new Vector3(0.020f, -0.005f, 0f)) > 0.001f)
        {
            StatutCowboy.transform.position = Vector3.MoveTowards(StatutCowboy.transform.position, AllStatuts.transform.position + new Vector3(-0.020f, -0.005f, 0f), Time.deltaTime*2f);
            StatutIndien.transform.position = Vector3.MoveTowards(StatutIndien.transform.position, AllStatuts.transform.position + new Vector3(0f, -0.005f, 0f), Time.deltaTime*2f);
            StatutPirate.transform.position = Vector3.MoveTowards(StatutPirate.transform.position, AllStatuts.transform.position + new Vector3(0.020f, -0.005f, 0f), Time.deltaTime*2f);
            StatutCowboy.transform.localScale = Vector3.MoveTowards(StatutCowboy.transform.localScale, new Vector3(0.6f, 0.6f, 0.6f), Time.deltaTime*10f);
            StatutIndien.transform.localScale = Vector3.MoveTowards(StatutIndien.transform.localScale, new Vector3(0.6f, 0.6f, 0.6f), Time.deltaTime*10f);
            StatutPirate.transform.localScale = Vector3.MoveTowards(StatutPirate.transform.localScale, new Vector3(0.6f, 0.6f, 0.6f), Time.deltaTime*10f);
            // Turning the statue colliders off leaves AllStatuts as the only way to move them.
            StatutCowboy.GetComponent<BoxCollider>().enabled = false;
            StatutIndien.GetComponent<BoxCollider>().enabled = false;
            StatutPirate.GetComponent<BoxCollider>().enabled = false;
            yield return null;
        }
    }
}
