/*
 * Runs a click-driven Unity puzzle: each click release raycasts into the scene, and the hit object
 * tagged "Object" is picked up, dropped onto a target, or refused with a bad sound, depending on
 * what is held and which steps are done. The MoveObject coroutine moves held and placed objects by
 * reparenting them and sliding them frame by frame. The steps run in order. Food in the bowl
 * starts ChatMange and opens a timed window (NbGamelle above 0) in which the jacket and cap can be
 * carried to the suitcase. Two packed clothes unlock the suitcase and the cat, the cat goes in the
 * crate, and suitcase plus crate in the car let Update drive the car and set Manager.nextDay each
 * frame. Progress lives in private counters and flags that Update checks after every ObjectSelect
 * call.
 */
using UnityEngine;
using System.Collections;

public class Puzzle15 : MonoBehaviour
{
    /// <summary>
    /// Voiture receives the suitcase and crate as children, so they move with it once Update starts
    /// translating it. SonCar and DaughterCar are activated only when both are loaded.
    /// </summary>
    [Header("Mom")]
    public GameObject Voiture;
    public GameObject SonCar;
    public GameObject DaughterCar;

    /// <summary>
    /// Veste and Casquette can be taken only while the cat eats, and each is destroyed once dropped
    /// into Valise. ChatMange and ChatAttack test them with Unity's destroyed-object check, so a
    /// destroyed one reads as false.
    /// </summary>
    [Header("Son")]
    public GameObject Veste;
    public GameObject Casquette;
    public GameObject Valise;
    public GameObject Chat;
    public GameObject Gamelle;

    /// <summary>
    /// CaisseChat becomes the parent of Chat when the cat is put in, so lifting the crate carries
    /// the cat. CaisseChatFond only has its sorting order set with the crate's, so it draws behind
    /// the cat.
    /// </summary>
    [Header("Daughter")]
    public GameObject CaisseChat;
    public GameObject CaisseChatFond;
    public GameObject Bouffe;

    [Header("Gamelle")]
    public Sprite[] GamelleSprite;

    /// <summary>
    /// Each character and its bubble switch to the matching Happy sprite when that character's step
    /// is done.
    /// </summary>
    [Header("Personnages")]
    public GameObject Mom;
    public GameObject MomBubble;
    public GameObject Son;
    public GameObject SonBubble;
    public GameObject Daughter;
    public GameObject DaughterBubble;
    public GameObject MomHouse;
    public GameObject SonHouse;
    public GameObject DaughterHouse;
    public Sprite MomHappy;
    public Sprite SonHappy;
    public Sprite DaughterHappy;

    [Header("Objectif")]
    private int hasObject; // 0 = none; 1 = Bouffe; 2 = Veste; 3 = Casquette; 4= Valise; 5 = Chat; 6 = Caisse
    /// <summary>
    /// 4 from the moment the food lands in the bowl until ChatMange shows the last sprite, 0
    /// otherwise. While it is above 0 the jacket and cap can be picked up and the bowl refuses
    /// food.
    /// </summary>
    private int NbGamelle;
    /// <summary>
    /// Counts clothes dropped into the suitcase; Update reacts when it equals 2.
    /// </summary>
    private int NbVetement;
    /// <summary>
    /// Set once, by Update, when both clothes are in; it unlocks picking up the suitcase and the
    /// cat and closes the bowl.
    /// </summary>
    private bool VetementRanger;
    private int NbValise;
    /// <summary>
    /// Set when the cat is dropped into the crate; afterwards the cat can't be picked up and the
    /// crate can.
    /// </summary>
    private bool ChatInCaisse;
    /// <summary>
    /// Once true it stays true, and Update moves the car every frame from then on.
    /// </summary>
    private bool MomIsHappy;

    void Start()
    {
        // Thresholds handed to Manager for this level; the lines below reset all progress so the
        // puzzle starts with nothing held.
        Manager.levelGold = 12;
        Manager.levelSilver = 14;
        hasObject = 0;
        NbGamelle = 0;
        NbVetement = 0;
        VetementRanger = false;
        NbValise = 0;
        ChatInCaisse = false;
        MomIsHappy = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Input is handled first so a drop made this frame is seen by the checks below in the same
        // frame; only counters change here, and the objects finish moving in coroutines.
        ObjectSelect();
        if (NbVetement == 2 && !VetementRanger)
        {
            Son.GetComponent<SpriteRenderer>().sprite = SonHappy;
            SonBubble.GetComponent<SpriteRenderer>().sprite = SonHappy;
            // The bowl can no longer be hit by the raycast once the clothes are packed.
            Gamelle.GetComponent<BoxCollider>().enabled = false;
            // The flag makes this block run once even though NbVetement stays at 2.
            VetementRanger = true;
        }
        // NbValise goes up once for the suitcase and once for the carrier, each of which then
        // stays in the car, so 2 means both are in the car.
        if (NbValise == 2 && !MomIsHappy)
        {
            Mom.GetComponent<SpriteRenderer>().sprite = MomHappy;
            MomBubble.GetComponent<SpriteRenderer>().sprite = MomHappy;
            SonCar.SetActive(true);
            DaughterCar.SetActive(true);
            MomIsHappy = true;
        }
        if (MomIsHappy)
        {
            // Moves along the car's own right axis at 0.1 units per second, carrying its child
            // suitcase and crate; nextDay is set again on every frame.
            Voiture.transform.Translate(Vector3.right * 0.1f * Time.deltaTime);
            Manager.nextDay = true;
        }


    }

    /// <summary>
    /// Reparents item to target, then slides it each frame at 2 units per second toward TargetPos
    /// in target's local space, re-reading that point every frame so a moving target is followed.
    /// With ComeBack it then goes back under Manager.globalGhost to the same local offset, and with
    /// Destroyed it is destroyed on arrival. Example: a 0.5-unit trip takes about 0.25 s.
    /// </summary>
    IEnumerator MoveObject(GameObject item, GameObject target, Vector3 TargetPos, bool ComeBack, bool Destroyed)
    {
        // Setting the parent first is what lets the check below spot a newer MoveObject on the
        // same item.
        item.transform.parent = target.transform;
        while (Vector3.Distance(item.transform.position, target.transform.TransformPoint(TargetPos)) > 0.01f)
        {
            // A later move has taken the item, so this one stops.
            if (item.transform.parent != target.transform)
            {
                yield break;
            }
            //CaissePlace
            if (item == CaisseChat && target == Voiture)
            {
                // Brings the crate to unit scale at 5 per second while it travels to the car; the
                // suitcase gets the same below.
                CaisseChat.transform.localScale = Vector3.MoveTowards(CaisseChat.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), Time.deltaTime * 5);
            }

            if (item == Valise && target == Voiture)
            {
                Valise.transform.localScale = Vector3.MoveTowards(Valise.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), Time.deltaTime * 5);
            }
            item.transform.position = Vector3.MoveTowards(item.transform.position, target.transform.TransformPoint(TargetPos), Time.deltaTime * 2);
            yield return null;
        }
        // Snaps exactly onto the point, since the loop stops up to 0.01 away.
        item.transform.position = target.transform.TransformPoint(TargetPos);
        if (ComeBack)
        {
            item.transform.parent = Manager.globalGhost.transform;
            while (Vector3.Distance(item.transform.position, Manager.globalGhost.transform.TransformPoint(TargetPos)) > 0.001f)
           {
                item.transform.position = Vector3.MoveTowards(item.transform.position, Manager.globalGhost.transform.TransformPoint(TargetPos), Time.deltaTime * 2);
                yield return null;
            }
        }
        if (Destroyed)
        {
            // Once destroyed, references to it read false under Unity's null check, which
            // ChatMange and ChatAttack rely on.
            Destroy(item);
        }

        //ChatMangeTheFood
        if (item == Bouffe && target == Gamelle)
        {
            // Tips the food at 200 degrees per second for half a second, about 100 degrees.
            float i = 0;
            while (i < 0.5f)
            {
                item.transform.Rotate(Vector3.forward * 200 * Time.deltaTime);
                i += Time.deltaTime;
                yield return null;
            }
            // Opens the eating window: NbGamelle above 0 lets the clothes be taken and keeps
            // ChatMangeAnimation running.
            NbGamelle = 4;
            Gamelle.GetComponent<SpriteRenderer>().sprite = this.GamelleSprite[4];
            StartCoroutine(ChatMange());
            // Slides the food to 0.1 right and 0.02 down from the bowl point while turning it
            // back; the angle is then zeroed, since the reverse turn lasts as long as the slide,
            // not a fixed half second.
            while (Vector3.Distance(item.transform.position, target.transform.TransformPoint(TargetPos) + new Vector3(0.1f, -0.02f)) > 0.01f)
            {
                item.transform.Rotate(Vector3.forward * -200 * Time.deltaTime);                
                item.transform.position = Vector3.MoveTowards(item.transform.position, target.transform.TransformPoint(TargetPos) + new Vector3(0.1f, -0.02f), Time.deltaTime * 2);
                yield return null;
            }
            item.transform.eulerAngles = Vector3.zero;
        }
    }

    void ObjectSelect()
    {
        // Acts on release of the "Click" button. The ray from the camera through the mouse reaches
        // 20 units, and a miss or a hit without the "Object" tag does nothing, not even the bad
        // sound.
        if (Input.GetButtonUp("Click"))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, 20.0f))
            {
                if (hit.collider.gameObject.CompareTag("Object"))
                {
                    //BOUFFE
                    if (hit.collider.gameObject == Bouffe)
                    {
                        if (hasObject == 0)
                        {
                            hasObject = 1;
                            // Sorting order 16 lifts a held item above the scene; dropping it sets
                            // a lower order again.
                            Bouffe.GetComponent<SpriteRenderer>().sortingOrder = 16;
                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            // Held items become children of Manager.globalGhost, 0.025 below its
                            // origin.
                            StartCoroutine(MoveObject(Bouffe, Manager.globalGhost, Vector3.up * -0.025f, false, false));
                        }
                        else
                        {
                            Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                        }
                    }

                    else if (hit.collider.gameObject == Gamelle)
                    {
                        // The bowl takes food only while it holds none (NbGamelle 0) and before
                        // the clothes are packed.
                        if (hasObject == 1 && NbGamelle == 0 && !VetementRanger)
                        {
                            hasObject = 0;
                            Bouffe.GetComponent<SpriteRenderer>().sortingOrder = 7;
                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            StartCoroutine(MoveObject(Bouffe, Gamelle, Vector3.up * 0.025f, false, false));
                        }
                        else
                        {
                            Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                        }
                    }

                    //VETEMENTS
                    else if (hit.collider.gameObject == Veste)
                    {
                        // The jacket can be taken only while the cat eats and nothing is held;
                        // otherwise the bad sound plays and the cat runs at the jacket.
                        if (hasObject == 0 && NbGamelle > 0)
                        {
                            hasObject = 2;
                            Veste.GetComponent<SpriteRenderer>().sortingOrder = 16;
                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            StartCoroutine(MoveObject(Veste, Manager.globalGhost, Vector3.up * -0.025f, false, false));
                        }
                        else
                        {
                            Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                            StartCoroutine(ChatAttack(Veste));
                        }
                    }
                    else if (hit.collider.gameObject == Casquette)
                    {
                        if (hasObject == 0 && NbGamelle > 0)
                        {
                            hasObject = 3;
                            Casquette.GetComponent<SpriteRenderer>().sortingOrder = 16;
                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            StartCoroutine(MoveObject(Casquette, Manager.globalGhost, Vector3.up * -0.025f, false, false));
                        }
                        else
                        {
                            Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                            StartCoroutine(ChatAttack(Casquette));
                        }
                    }

                    //VALISE
                    else if (hit.collider.gameObject == Valise)
                    {
                        if (hasObject == 3)
                        {
                            hasObject = 0;
                            Casquette.GetComponent<SpriteRenderer>().sortingOrder = 7;
                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            // Destroyed is true, so the cap disappears once it reaches the
                            // suitcase; the count rises at once, before it arrives.
                            StartCoroutine(MoveObject(Casquette, Valise, Vector3.zero, false, true));
                            NbVetement++;
                        }
                        else if (hasObject == 2)
                        {
                            hasObject = 0;
                            Veste.GetComponent<SpriteRenderer>().sortingOrder = 7;
                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            StartCoroutine(MoveObject(Veste, Valise, Vector3.zero, false, true));
                            NbVetement++;
                        }
                        else if (hasObject == 0 && VetementRanger)
                        {
                            // The suitcase itself can be taken only when nothing is held and both
                            // clothes are packed; holding a clothing item is handled by the
                            // branches above instead.
                            hasObject = 4;
                            Valise.GetComponent<SpriteRenderer>().sortingOrder = 16;
                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            StartCoroutine(MoveObject(Valise, Manager.globalGhost, Vector3.up * -0.025f, false, false));
                        }
                        else
                        {
                            Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                        }
                    }

                    //VOITURE
                    else if (hit.collider.gameObject == Voiture)
                    {
                        // The car takes the suitcase (4) or the crate (6). Each lands 0.1 left of
                        // the car origin in the car's local space and loses its collider so it
                        // can't be clicked again.
                        if (hasObject == 4)
                        {
                            hasObject = 0;
                            Valise.GetComponent<SpriteRenderer>().sortingOrder = 5;
                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            StartCoroutine(MoveObject(Valise, Voiture, Vector3.right * -0.1f, false, false));
                            Valise.GetComponent<BoxCollider>().enabled = false;
                            NbValise++;
                        }
                        else if (hasObject == 6)
                        {
                            hasObject = 0;
                            // Back, cat and front layers keep the cat drawn inside the crate; they
                            // are the held orders 15 to 17 minus 10.
                            CaisseChatFond.GetComponent<SpriteRenderer>().sortingOrder = 5;
                            Chat.GetComponent<SpriteRenderer>().sortingOrder = 6;
                            CaisseChat.GetComponent<SpriteRenderer>().sortingOrder = 7;
                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            StartCoroutine(MoveObject(CaisseChat, Voiture, Vector3.right * -0.1f + Vector3.up * 0.01f, false, false));
                            CaisseChat.GetComponent<BoxCollider>().enabled = false;
                            // Either load counts once toward the 2 that Update waits for.
                            NbValise++;
                        }
                        else
                        {
                            Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                        }
                    }

                    //CHAT
                    else if (hit.collider.gameObject == Chat)
                    {
                        // The cat can be lifted only after the clothes are packed and before it is
                        // in the crate.
                        if (hasObject == 0 && VetementRanger && !ChatInCaisse)
                        {
                            hasObject = 5;
                            Chat.GetComponent<SpriteRenderer>().sortingOrder = 16;
                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            StartCoroutine(MoveObject(Chat, Manager.globalGhost, Vector3.up * -0.025f, false, false));
                        }
                        else
                        {
                            Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                        }
                    }

                    //CAISSE
                    else if (hit.collider.gameObject == CaisseChat)
                    {
                        if (hasObject == 5 && !ChatInCaisse)
                        {
                            hasObject = 0;
                            Chat.GetComponent<SpriteRenderer>().sortingOrder = 5;
                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            // The crate becomes the cat's parent, so moving the crate later
                            // carries the cat with it.
                            StartCoroutine(MoveObject(Chat, CaisseChat, Vector3.right * 0.005f + Vector3.up * -0.005f, false, false));
                            Daughter.GetComponent<SpriteRenderer>().sprite = DaughterHappy;
                            DaughterBubble.GetComponent<SpriteRenderer>().sprite = DaughterHappy;
                            ChatInCaisse = true;
                            // Without its collider the cat can no longer be hit by the click
                            // raycast.
                            Chat.GetComponent<BoxCollider>().enabled = false;
                        }
                        else if (hasObject == 0 && ChatInCaisse)
                        {
                            hasObject = 6;
                            // Raises back, cat and front together to 15, 16 and 17 so the loaded
                            // crate draws above the scene while held.
                            CaisseChatFond.GetComponent<SpriteRenderer>().sortingOrder = 15;
                            Chat.GetComponent<SpriteRenderer>().sortingOrder = 16;
                            CaisseChat.GetComponent<SpriteRenderer>().sortingOrder = 17;
                            Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                            StartCoroutine(MoveObject(CaisseChat, Manager.globalGhost, Vector3.up * -0.025f, false, false));
                        }
                        else
                        {
                            Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                        }
                    }

                    else
                    {
                        Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Walks the cat to 0.015 above the bowl and starts the rocking animation. It then steps the
    /// bowl sprite from 3 down to 0 one second apart, about four seconds of eating, before clearing
    /// NbGamelle. The cat then walks to the jacket, or to the cap if the jacket is gone or held,
    /// stopping early if that item is destroyed.
    /// </summary>
    IEnumerator ChatMange()
    {
        while (Vector3.Distance(Chat.transform.position, Gamelle.transform.position + Vector3.up *0.015f) > 0.005f)
        {
            Chat.transform.position = Vector3.MoveTowards(Chat.transform.position, Gamelle.transform.position + Vector3.up * 0.015f, Time.deltaTime * 2);
            yield return null;
        }
        StartCoroutine(ChatMangeAnimation());
        yield return new WaitForSeconds(1.0f);
        Gamelle.GetComponent<SpriteRenderer>().sprite = GamelleSprite[3];
        yield return new WaitForSeconds(1.0f);
        Gamelle.GetComponent<SpriteRenderer>().sprite = GamelleSprite[2];
        yield return new WaitForSeconds(1.0f);
        Gamelle.GetComponent<SpriteRenderer>().sprite = GamelleSprite[1];
        yield return new WaitForSeconds(1.0f);
        Gamelle.GetComponent<SpriteRenderer>().sprite = GamelleSprite[0];
        // Clearing the count ends ChatMangeAnimation and closes the window for picking up clothes.
        NbGamelle = 0;

        //goChaseVet
        if (Veste && hasObject != 2)
        {
            // Which item is held is checked only once, when the chase starts; later loops test
            // only that the target still exists.
            while (Veste && Vector3.Distance(Chat.transform.position, Veste.transform.position) > 0.005f)
            {
                Chat.transform.position = Vector3.MoveTowards(Chat.transform.position, Veste.transform.position, Time.deltaTime * 2);
                yield return null;
            }
        } else if (Casquette && hasObject != 3)
        {
            while (Casquette && Vector3.Distance(Chat.transform.position, Casquette.transform.position) > 0.005f)
            {
                Chat.transform.position = Vector3.MoveTowards(Chat.transform.position, Casquette.transform.position, Time.deltaTime * 2);
                yield return null;
            }
        }
        NbGamelle = 0;
    }

    /// <summary>
    /// Rocks the cat while NbGamelle is above 0. It turns at 50 degrees per second and flips
    /// direction after each 0.2 s, so it swings between its start angle and about 10 degrees. The
    /// angle is zeroed when eating ends.
    /// </summary>
    IEnumerator ChatMangeAnimation()
    {
        float dir = 1;
        float i = 0;
        while (NbGamelle > 0)
        {
            Chat.transform.Rotate(Vector3.forward *dir * 50 * Time.deltaTime);
            if (i < 0.2f)
            {
                i += Time.deltaTime;
            } else
            {
                dir *= -1;
                i = 0;
            }

            yield return null;
        }
        Chat.transform.eulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Moves the cat toward the clicked clothing at 2 units per second until it is within 0.005 or
    /// the clothing has been destroyed.
    /// </summary>
    IEnumerator ChatAttack(GameObject Vet)
    {
        while (Vet && Vector3.Distance(Chat.transform.position, Vet.transform.position) > 0.005f)
        {
            Chat.transform.position = Vector3.MoveTowards(Chat.transform.position, Vet.transform.position, Time.deltaTime * 2);
            yield return null;
        }
    }
}
