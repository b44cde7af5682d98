/*
 * A click-driven puzzle scene in which the player carries one item at a time through a fixed chain
 * of steps. Releasing the "Click" button raycasts into the scene, and ObjectSelect compares the
 * hit object with each serialized reference to pick up or drop an item, tracked by the single code
 * hasObject. The chain is: the four Rouage pieces into their matching RouageFond slots, then Outil
 * onto Boulon, then Gateau into Entonnoir, then Pile into Voiture. MoveObject coroutines animate
 * each pickup and drop, while FaireGateau, ChargerPile and ChargerVoiture play timed sequences and
 * set the flags that unlock the next step. Update spins the RouageFond objects while RouageTourne
 * is set, and raises Manager.nextDay once the Voiture is charged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Puzzle13 : MonoBehaviour
{
    /// <summary>
    /// Pickable pieces. Clicking one with an empty hand sets hasObject to its own number, 1 to 4,
    /// and it can only be dropped on the RouageFond with the same number.
    /// </summary>
    public GameObject Rouage01;
    public GameObject Rouage02;
    public GameObject Rouage03;
    public GameObject Rouage04;

    /// <summary>
    /// Drop slots for the Rouage pieces, and also the objects Update rotates while RouageTourne is
    /// true.
    /// </summary>
    public GameObject RouageFond01;
    public GameObject RouageFond02;
    public GameObject RouageFond03;
    public GameObject RouageFond04;

    /// <summary>
    /// Boulon is the drop target for Outil, and FaireGateau rotates it. Pate is hidden and Gateau
    /// shown partway through FaireGateau.
    /// </summary>
    public GameObject Boulon;
    public GameObject Outil;
    public GameObject Pate;
    public GameObject Gateau;

    /// <summary>
    /// Set true by FaireGateau from the start of the Pate slide to the end of the Gateau slide, so
    /// the slots turn only during that stretch.
    /// </summary>
    public bool RouageTourne;

    [Header ("Garagiste")]
    public GameObject Voiture;
    /// <summary>
    /// Stepped through Charges[1] to Charges[5] by ChargerVoiture.
    /// </summary>
    public GameObject ChargeVoiture;

    [Header("Scientifique")]
    public GameObject Pile;
    /// <summary>
    /// Its sorting order is always kept one above Pile's (17 over 16 while held, 7 over 6 once
    /// dropped), so it stays drawn on top of Pile.
    /// </summary>
    public GameObject ChargePile;
    public GameObject Entonnoir;

    [Header ("Charges")]
    public Sprite[] Charges;

    [Header("Personnages")]
    public GameObject Cuisinier;
    public GameObject CuisinierBubble;
    public GameObject Garagiste;
    public GameObject GaragisteBubble;
    public GameObject Scientifique;
    public GameObject ScientifiqueBubble;

    public GameObject CuisinierHouse;
    public GameObject GaragisteHouse;
    public GameObject ScientifiqueHouse;

    /// <summary>
    /// Each of these is assigned to both the character and its bubble when that character's step
    /// finishes.
    /// </summary>
    public Sprite CuisinierHappy;
    public Sprite GaragisteHappy;
    public Sprite ScientifiqueHappy;

    [Header ("Objectif")]
    private int hasObject;
    /// <summary>
    /// Counts placed Rouage pieces. Outil can be picked up only when it reaches 4.
    /// </summary>
    private int Rouage;

    /// <summary>
    /// GateauFait is set at the end of FaireGateau and PilePleine at the end of ChargerPile, and
    /// each gates the next pickup.
    /// </summary>
    private bool GateauFait;
    private bool PilePleine;

    /// <summary>
    /// Set by ChargerVoiture and never cleared here.
    /// </summary>
    private bool PileDansVoiture;

    [Header("Cusinier")]
    public float rotateSpeed = 5f;
    

    // Start is called before the first frame update
    void Start()
    {
        Manager.levelGold = 14;
        Manager.levelSilver = 17;

        // All progress state starts cleared, so the scene begins with nothing held and no piece
        // placed.
        RouageTourne = false;

        Rouage = 0;
        
        GateauFait = false;
        PilePleine = false;

        PileDansVoiture = false;

        hasObject = 0;
    }

    // Update is called once per frame
    void Update()
    {
        ObjectSelect(); 

        // Because PileDansVoiture stays true, Manager.nextDay is set again on every frame after
        // the Voiture is charged.
        if (PileDansVoiture == true)
        {
            Manager.nextDay = true;
        }

        if (RouageTourne == true)
        {
            // Turns each slot at 100 degrees per second around its local z axis, clockwise as seen
            // from the usual 2D camera. At 60 frames per second that is about 1.67 degrees per
            // frame.
            RouageFond01.transform.Rotate(Vector3.forward * -100 * Time.deltaTime);
            RouageFond02.transform.Rotate(Vector3.forward * -100 * Time.deltaTime);
            RouageFond03.transform.Rotate(Vector3.forward * -100 * Time.deltaTime);
            RouageFond04.transform.Rotate(Vector3.forward * -100 * Time.deltaTime);
        }
    }

    /// <summary>
    /// Moves an item to a point given in the target's local space, at 2 units per second in world
    /// space. The point is recomputed each frame, so a moving target is followed. ComeBack sends
    /// the item back to Manager.globalGhost afterwards, and Destroyed removes it once the move is
    /// finished.
    /// </summary>
    IEnumerator MoveObject(GameObject item, GameObject target, Vector3 TargetPos, bool ComeBack, bool Destroyed)
    {
        // Reparenting happens before the first step. This is what a still-running earlier call for
        // the same item detects, so that earlier loop exits and the newest move wins.
        item.transform.parent = target.transform;
        while (Vector3.Distance(item.transform.position, target.transform.TransformPoint(TargetPos)) > 0.01f)
        {
            // A later move has taken the item, so this one stops.
            if (item.transform.parent != target.transform)
            {
                yield break;
            }
            item.transform.position = Vector3.MoveTowards(item.transform.position, target.transform.TransformPoint(TargetPos), Time.deltaTime * 2.0f);
            yield return null;
        }
        // Snaps the item exactly onto the point once it is within 0.01 units, removing the
        // leftover gap.
        item.transform.position = target.transform.TransformPoint(TargetPos);
        
        if (ComeBack == true)
        {
            // The return trip has no parent check and uses a tighter 0.001 threshold. It aims at
            // the same TargetPos, taken in globalGhost's space.
            item.transform.parent = Manager.globalGhost.transform;
            while (Vector3.Distance(item.transform.position, Manager.globalGhost.transform.TransformPoint(TargetPos)) > 0.001f)
            {
                item.transform.position = Vector3.MoveTowards(item.transform.position, Manager.globalGhost.transform.TransformPoint(TargetPos), Time.deltaTime * 2.0f);
                yield return null;
            }
        }

        // Reached only after a completed move. A call that stopped through the yield break never
        // destroys its item.
        if (Destroyed == true)
        {
            Destroy(item);
        }
    }

    /// <summary>
    /// Runs once per frame from Update and acts only on the frame the button is released. The ray
    /// reaches 20 units, and only colliders tagged Object count, so a miss plays no sound. The
    /// branches are tested in order and the first match wins.
    /// </summary>
    void ObjectSelect()
    {
        if (Input.GetButtonUp("Click"))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out RaycastHit hit, 20) && hit.collider.gameObject.CompareTag("Object"))
            {
                if (hit.collider.gameObject == Rouage01)
                {
                    if (hasObject == 0)
                    {
                        hasObject = 1;
                        // Order 16 draws a held item above the scene. Dropping it lowers the order
                        // again, here to 7.
                        Rouage01.GetComponent<SpriteRenderer>().sortingOrder = 16;
                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);

                        // A held item follows globalGhost and stays 0.025 units below it in
                        // globalGhost's local space.
                        StartCoroutine(MoveObject(Rouage01, Manager.globalGhost, Vector3.up * -0.025f, false, false));
                    }
                    else
                    {
                        Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    }
                }

                    else if (hit.collider.gameObject == Rouage02)
                {
                    if (hasObject == 0)
                    {
                        hasObject = 2;
                        Rouage02.GetComponent<SpriteRenderer>().sortingOrder = 16;
                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);

                        StartCoroutine(MoveObject(Rouage02, Manager.globalGhost, Vector3.up * -0.025f, false, false));
                    }
                    else
                    {
                        Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    }
                }

                    else if (hit.collider.gameObject == Rouage03)
                {
                    if (hasObject == 0)
                    {
                        hasObject = 3;
                        Rouage03.GetComponent<SpriteRenderer>().sortingOrder = 16;
                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);

                        StartCoroutine(MoveObject(Rouage03, Manager.globalGhost, Vector3.up * -0.025f, false, false));
                    }
                    else
                    {
                        Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    }
                }

                    else if (hit.collider.gameObject == Rouage04)
                {
                    if (hasObject == 0)
                    {
                        hasObject = 4;
                        Rouage04.GetComponent<SpriteRenderer>().sortingOrder = 16;
                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);

                        StartCoroutine(MoveObject(Rouage04, Manager.globalGhost, Vector3.up * -0.025f, false, false));
                    }
                    else
                    {
                        Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    }
                }

                    else if (hit.collider.gameObject == RouageFond01)
                {
                    if (hasObject == 1)
                    {
                        hasObject = 0;
                        Rouage01.GetComponent<SpriteRenderer>().sortingOrder = 7;
                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);

                        StartCoroutine(MoveObject(Rouage01, RouageFond01, Vector3.zero, false, false));
                        // With its collider off, the placed piece cannot be picked up again, and
                        // later rays pass through to whatever lies behind it.
                        Rouage01.GetComponent<BoxCollider>().enabled = false;
                        // The count only rises when the gear goes into its own slot, and a placed
                        // gear stays there, so placing all four gears gives exactly 4.
                        Rouage += 1;
                    }
                    else
                    {
                        Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    }
                }

                else if (hit.collider.gameObject == RouageFond02)
                {
                    if (hasObject == 2)
                    {
                        hasObject = 0;
                        Rouage02.GetComponent<SpriteRenderer>().sortingOrder = 7;
                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);

                        StartCoroutine(MoveObject(Rouage02, RouageFond02, Vector3.zero, false, false));
                        Rouage02.GetComponent<BoxCollider>().enabled = false;
                        Rouage += 1;
                    }
                    else
                    {
                        Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    }
                }

                else if (hit.collider.gameObject == RouageFond03)
                {
                    if (hasObject == 3)
                    {
                        hasObject = 0;
                        Rouage03.GetComponent<SpriteRenderer>().sortingOrder = 7;
                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);

                        StartCoroutine(MoveObject(Rouage03, RouageFond03, Vector3.zero, false, false));
                        Rouage03.GetComponent<BoxCollider>().enabled = false;
                        Rouage += 1;
                    }
                    else
                    {
                        Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    }
                }

                else if (hit.collider.gameObject == RouageFond04)
                {
                    if (hasObject == 4)
                    {
                        hasObject = 0;
                        Rouage04.GetComponent<SpriteRenderer>().sortingOrder = 7;

                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);

                        StartCoroutine(MoveObject(Rouage04, RouageFond04, Vector3.zero, false, false));
                        Rouage04.GetComponent<BoxCollider>().enabled = false;
                        Rouage += 1;
                    }
                    else
                    {
                        Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    }
                }

                else if (hit.collider.gameObject == Outil)
                {
                   // Outil stays locked until all four pieces are in place.
                   if ((hasObject == 0) && (Rouage == 4))
                    {
                        hasObject = 5;
                        Outil.GetComponent<SpriteRenderer>().sortingOrder = 16;
                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);

                        StartCoroutine(MoveObject(Outil, Manager.globalGhost, Vector3.up * -0.025f, false, false));
                    }
                    else
                    {
                        Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    }
                }

                else if (hit.collider.gameObject == Boulon)
                {
                    if (hasObject == 5)
                    {
                        hasObject = 0;
                        Outil.GetComponent<SpriteRenderer>().sortingOrder = 5;

                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);

                        // Outil ends up as a child of Boulon, 0.04 units above it in Boulon's
                        // local space, so Boulon's rotations in FaireGateau carry it along.
                        StartCoroutine(MoveObject(Outil, Boulon, new Vector3(0f, 0.04f, 0f), false, false));
                        Outil.GetComponent<BoxCollider>().enabled = false;

                        // Runs in parallel with the slide started just above. Its first loop turns
                        // Outil to Boulon's rotation while Outil is still moving.
                        StartCoroutine(FaireGateau());
                    }
                    else
                    {
                        Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    }
                }

                else if (hit.collider.gameObject == Gateau)
                {
                    // The cake can be taken only once FaireGateau has finished sliding it.
                    if ((hasObject == 0) && (GateauFait == true))
                    {
                        hasObject = 6;
                        Gateau.GetComponent<SpriteRenderer>().sortingOrder = 16;
                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);

                        StartCoroutine(MoveObject(Gateau, Manager.globalGhost, Vector3.up * -0.025f, false, false));
                    }
                    else
                    {
                        Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    }
                }

                else if (hit.collider.gameObject == Entonnoir)
                {
                    if (hasObject == 6)
                    {
                        hasObject = 0;
                        // Gateau is destroyed when it reaches Entonnoir. ChargerPile starts at the
                        // same moment, so its 0.5 second delay overlaps the trip.
                        Gateau.GetComponent<SpriteRenderer>().sortingOrder = 6;
                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);

                        StartCoroutine(MoveObject(Gateau, Entonnoir, Vector3.zero, false, true));
                        StartCoroutine(ChargerPile());
                        
                    }
                    else
                    {
                        Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    }
                }

                else if (hit.collider.gameObject == Pile)
                {
                    // Pile can be taken only after ChargerPile has shown its last sprite.
                    if ((hasObject == 0) && (PilePleine == true))
                    {
                        hasObject = 7;
                        Pile.GetComponent<SpriteRenderer>().sortingOrder = 16;
                        ChargePile.GetComponent<SpriteRenderer>().sortingOrder = 17;
                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);

                        StartCoroutine(MoveObject(Pile, Manager.globalGhost, Vector3.up * -0.025f, false, false));
                    }
                    else
                    {
                        Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    }
                }

                else if (hit.collider.gameObject == Voiture)
                {
                    if (hasObject == 7)
                    {
                        hasObject = 0;
                        Pile.GetComponent<SpriteRenderer>().sortingOrder = 6;
                        ChargePile.GetComponent<SpriteRenderer>().sortingOrder = 7;
                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);

                        // Pile lands 0.05 units along Voiture's local x axis and is then
                        // destroyed, while ChargerVoiture runs alongside.
                        StartCoroutine(MoveObject(Pile, Voiture, Vector3.right * 0.05f, false, true));
                        StartCoroutine(ChargerVoiture());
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

    /// <summary>
    /// A timed sequence of steps. First Outil turns toward Boulon's rotation at 100 degrees per
    /// second until they are within 0.01 degrees, then there is a 0.5 second pause. Boulon turns
    /// clockwise for 1.3 seconds, about 130 degrees. Pate slides, then Gateau replaces it and
    /// slides. Last, Boulon turns back for another 1.3 seconds.
    /// </summary>
    IEnumerator FaireGateau()
    {
        while (Quaternion.Angle(Outil.transform.rotation, Boulon.transform.rotation) > 0.01f)
        {
            Outil.transform.rotation = Quaternion.RotateTowards(Outil.transform.rotation, Boulon.transform.rotation, 100 * Time.deltaTime);
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        float Temps = 0;

        // Time is summed from deltaTime, so the loop can run one frame past 1.3 seconds and the
        // angle can slightly exceed 130 degrees. At 60 frames per second that is roughly 78 to 79
        // frames of about 1.67 degrees each.
        while (Temps < 1.3f)
        {
            Boulon.transform.Rotate(new Vector3 (0f, 0f, -100 * Time.deltaTime));
            Temps += Time.deltaTime;
            yield return null;
        }

        RouageTourne = true;

        Temps = 0;

        while (Temps < 1f)
        {
            // Translate uses Pate's own axes. At 0.1 units per second for 1 second it moves about
            // 0.1 units.
            Pate.transform.Translate(Vector3.right * 0.1f * Time.deltaTime);
            Temps += Time.deltaTime;
            yield return null;
        }

        Pate.SetActive(false);
        Gateau.SetActive(true);

        Temps = 0;

        while (Temps < 1.5f)
        {
            // About 0.15 units in 1.5 seconds. The slots keep turning through this slide and the
            // one before it, about 250 degrees over the 2.5 seconds.
            Gateau.transform.Translate(Vector3.right * 0.1f * Time.deltaTime);
            Temps += Time.deltaTime;
            yield return null;
        }

        RouageTourne = false;
        // The cake can be picked up from here on, once its slide has ended.
        GateauFait = true;

        Cuisinier.GetComponent<SpriteRenderer>().sprite = CuisinierHappy;
        CuisinierBubble.GetComponent<SpriteRenderer>().sprite = CuisinierHappy;

        Temps = 0;

        // Same speed and duration in the opposite direction, so Boulon ends close to its earlier
        // angle, but not exactly, because each loop runs a different set of frame times.
        while (Temps < 1.3f)
        {
            Boulon.transform.Rotate(new Vector3(0f, 0f, 100 * Time.deltaTime));
            Temps += Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Waits 0.5 seconds after the drop, then advances ChargePile one sprite every 0.1 seconds,
    /// about 0.9 seconds in all. PilePleine is set only after the last sprite.
    /// </summary>
    IEnumerator ChargerPile()
    {
        yield return new WaitForSeconds(0.5f);
        ChargePile.GetComponent<SpriteRenderer>().sprite = Charges[1];
        yield return new WaitForSeconds(0.1f);
        ChargePile.GetComponent<SpriteRenderer>().sprite = Charges[2];
        yield return new WaitForSeconds(0.1f);
        ChargePile.GetComponent<SpriteRenderer>().sprite = Charges[3];
        yield return new WaitForSeconds(0.1f);
        ChargePile.GetComponent<SpriteRenderer>().sprite = Charges[4];
        yield return new WaitForSeconds(0.1f);
        ChargePile.GetComponent<SpriteRenderer>().sprite = Charges[5];

        PilePleine = true;

        Scientifique.GetComponent<SpriteRenderer>().sprite = ScientifiqueHappy;
        ScientifiqueBubble.GetComponent<SpriteRenderer>().sprite = ScientifiqueHappy;
    }

    /// <summary>
    /// Same pattern as ChargerPile but with 0.2 second steps, about 1.3 seconds in all. Setting
    /// PileDansVoiture then makes Update raise Manager.nextDay from the next frame on.
    /// </summary>
    IEnumerator ChargerVoiture()
    {
        yield return new WaitForSeconds(0.5f);
        ChargeVoiture.GetComponent<SpriteRenderer>().sprite = Charges[1];
        yield return new WaitForSeconds(0.2f);
        ChargeVoiture.GetComponent<SpriteRenderer>().sprite = Charges[2];
        yield return new WaitForSeconds(0.2f);
        ChargeVoiture.GetComponent<SpriteRenderer>().sprite = Charges[3];
        yield return new WaitForSeconds(0.2f);
        ChargeVoiture.GetComponent<SpriteRenderer>().sprite = Charges[4];
        yield return new WaitForSeconds(0.2f);
        ChargeVoiture.GetComponent<SpriteRenderer>().sprite = Charges[5];

        PileDansVoiture = true;

        Garagiste.GetComponent<SpriteRenderer>().sprite = GaragisteHappy;
        GaragisteBubble.GetComponent<SpriteRenderer>().sprite = GaragisteHappy;
    }

}
