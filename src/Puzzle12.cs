/*
 * Runs a trap-and-deliver puzzle. Pelotte is picked up and taken to HerbeChat, comes back, and is
 * then used on ChatNoir, which is carried to CatLadyBubble. hasObject records the stage (0 empty,
 * 1 Pelotte, 2 Pelotte after HerbeChat, 3 ChatNoir), and ObjectSelect accepts only the click that
 * fits that stage. Wrong clicks on the untrapped cat start CatMove, which sends it to another slot
 * near BusinessHouse. Update raises Manager.nextDay once the Business and CatLady flags are both
 * set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;

public class Puzzle12 : MonoBehaviour
{
    public GameObject HerbeChat;
    public GameObject Pelotte;
    public GameObject ChatNoir;
    public Sprite PelotteHerbe;
    public Sprite ChatPiege;
    public GameObject Business;
    public GameObject BusinessBubble;
    public GameObject CatLady;
    public GameObject CatLadyBubble;
    public GameObject BusinessHouse;
    public GameObject CatLadyHouse;
    public Sprite BusinessHappy;
    public Sprite CatLadyHappy;

    private int hasObject;
    private bool CatIsTrapped;
    private bool BusinessIsHappy;
    private bool CatLadyIsHappy;

    public float CatSpeed = 5;
    public Vector3[] CatPos;
    private int CatPosNb;
    private int CatLastNb;

    void Start()
    {
        Manager.levelGold = 5;
        Manager.levelSilver = 7;

        BusinessIsHappy = false;
        CatLadyIsHappy = false;
        hasObject = 0;
        CatIsTrapped = false;
    }

    void Update()
    {
        ObjectSelect();

        if (BusinessIsHappy && CatLadyIsHappy)
        {
            Manager.nextDay = true;
        }
    }

    /// <summary>
    /// Adds two options that run after the item snaps to its target. ComeBack sets Pelotte's sprite
    /// whatever item was passed, reparents the item to Manager.globalGhost and glides it back to
    /// the same TargetPos offset there. Destroyed removes the item and switches ChatNoir to
    /// ChatPiege. Speed is 2 units per second, about 0.033 units per frame at 60 frames per second.
    /// </summary>
    IEnumerator MoveObject(GameObject item, GameObject target, Vector3 TargetPos, bool ComeBack, bool Destroyed)
    {
        item.transform.parent = target.transform;
        while (Vector3.Distance(item.transform.position, target.transform.TransformPoint(TargetPos)) > 0.01f)
        {
            // A later move has taken the item, so this one stops.
            if (item.transform.parent != target.transform)
            {
                yield break;
            }
            item.transform.position = Vector3.MoveTowards(item.transform.position, target.transform.TransformPoint(TargetPos), Time.deltaTime * 2);
            yield return null;
        }

        item.transform.position = target.transform.TransformPoint(TargetPos);

        // Both options wait for arrival. If a newer MoveObject reparents the item first, the yield
        // break above skips the sprite swap, the return and the destroy.
        if (ComeBack)
        {
            Pelotte.GetComponent<SpriteRenderer>().sprite = PelotteHerbe;
            item.transform.parent = Manager.globalGhost.transform;
            // The return trip stops within 0.001 rather than 0.01 and has no final snap.
            while (Vector3.Distance(item.transform.position, Manager.globalGhost.transform.TransformPoint(TargetPos)) > 0.001f)
            {
                // A later move has taken the item, so this one stops.
                if (item.transform.parent != Manager.globalGhost.transform)
                {
                    yield break;
                }
                item.transform.position = Vector3.MoveTowards(item.transform.position, Manager.globalGhost.transform.TransformPoint(TargetPos), Time.deltaTime * 2);
                yield return null;
            }
        }

        if (Destroyed)
        {
            Destroy(item);
            ChatNoir.GetComponent<SpriteRenderer>().sprite = ChatPiege;
        }
    }

    void ObjectSelect()
    {
        if (Input.GetButtonUp("Click"))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 20) && hit.collider.gameObject.CompareTag("Object"))
            {
                // PELOTTE
                if (hit.collider.gameObject == Pelotte)
                {
                    if (hasObject == 0)
                    {
                        hasObject = 1;
                        Pelotte.GetComponent<SpriteRenderer>().sortingOrder = 16;

                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                        StartCoroutine(MoveObject(Pelotte, Manager.globalGhost, Vector3.up * -0.025f, false, false));
                    }

                    else
                    {
                        Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    }
                }

                // HERBE
                else if (hit.collider.gameObject == HerbeChat)
                {
                    // hasObject becomes 2 at the click, before the round trip and the sprite swap
                    // have finished.
                    if (hasObject == 1)
                    {
                        hasObject = 2;
                        Pelotte.GetComponent<SpriteRenderer>().sortingOrder = 16;

                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                        StartCoroutine(MoveObject(Pelotte, HerbeChat, Vector3.up * -0.025f, true, false));
                    }

                    else
                    {
                        Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    }
                }

                // CHAT
                else if (hit.collider.gameObject == ChatNoir)
                {
                    if (hasObject == 2)
                    {
                        hasObject = 0;
                        // Trapped is set at the click, while Pelotte is still gliding onto the
                        // cat. From then on, hasObject 0 lets the next click on ChatNoir pick the
                        // cat up.
                        CatIsTrapped = true;

                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                        // Vector3.zero puts Pelotte on the cat's own origin. Destroyed then
                        // removes Pelotte, so it can no longer be picked.
                        StartCoroutine(MoveObject(Pelotte, ChatNoir, Vector3.zero, false, true));
                    }

                    else if (hasObject == 0 && CatIsTrapped)
                    {
                        hasObject = 3;
                        ChatNoir.GetComponent<SpriteRenderer>().sortingOrder = 16;

                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                        StartCoroutine(MoveObject(ChatNoir, Manager.globalGhost, Vector3.up * -0.04f, false, false));

                        // Business becomes happy the moment the cat is lifted, without a delivery
                        // click of its own.
                        BusinessIsHappy = true;
                        Business.GetComponent<SpriteRenderer>().sprite = BusinessHappy;
                        BusinessBubble.GetComponent<SpriteRenderer>().sprite = BusinessHappy;
                    }

                    else
                    {
                        // A wrong click on the cat makes it flee to another hiding slot, until it
                        // is trapped, as well as playing the bad sound; each click starts a new
                        // coroutine, so several can run at once.
                        if (!CatIsTrapped)
                        {
                            StartCoroutine(CatMove());
                        }
                        Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    }
                }

                // DAME BULLE
                else if (hit.collider.gameObject == CatLadyBubble)
                {
                    Debug.Log("Bouge");

                    // The CatLady flag and sprites change at the click, while the cat is still
                    // gliding to the bubble.
                    if (hasObject == 3)
                    {
                        hasObject = 0;
                        ChatNoir.GetComponent<SpriteRenderer>().sortingOrder = 9;

                        CatLadyIsHappy = true;

                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                        StartCoroutine(MoveObject(ChatNoir, CatLadyBubble, Vector3.up * -0.05f, false, false));
                        
                        CatLadyIsHappy = true;
                        CatLady.GetComponent<SpriteRenderer>().sprite = CatLadyHappy;
                        CatLadyBubble.GetComponent<SpriteRenderer>().sprite = CatLadyHappy;
                    }

                    else
                    {
                        Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    }
                }

                // Sinon
                else
                {
                    Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    return;
                }
            }
        }
    }

    // Chat se cache
    IEnumerator CatMove()
    {
        // Rolls again each frame until the index differs from the last slot reached. Both fields
        // start at 0, so the first flight never targets CatPos[0]. Random.Range excludes the upper
        // bound, so fewer than two offsets leave no differing index.
        while (CatPosNb == CatLastNb)
        {
            CatPosNb = Random.Range(0, CatPos.Length);
            yield return null;
        }
        // Offsets are added to BusinessHouse's world position. A CatMove started while another is
        // mid-walk finds CatPosNb already different from CatLastNb, skips the roll and heads for
        // the same slot.
        while (Vector3.Distance(ChatNoir.transform.position, BusinessHouse.transform.position + CatPos[CatPosNb]) > 0.01f)
        {
            ChatNoir.transform.position = Vector3.MoveTowards(ChatNoir.transform.position, BusinessHouse.transform.position + CatPos[CatPosNb], Time.deltaTime * CatSpeed);
            yield return null;
        }

        // Each coroutine that finishes records the slot, so the next flight picks another one.
        CatLastNb = CatPosNb;
    }
}
