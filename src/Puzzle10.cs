/*
 * Runs a two-delivery puzzle: Dogs go to RichBubble and Money goes to PoorBubble. ObjectSelect
 * runs at the start of every Update and maps click releases on tagged objects to pick-ups or
 * deliveries, using four flags. It starts MoveObject coroutines that carry an item to
 * Manager.globalGhost while it is held and to a bubble when it is given. Update raises
 * Manager.nextDay on every frame once both happiness flags are true.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Puzzle10 : MonoBehaviour
{
    public GameObject Pug;
    public GameObject Dogs;
    public Sprite PugHappy;
    public Sprite BabyPugHappy;

    public GameObject Money;
    public GameObject Poor;
    public GameObject PoorBubble;
    public GameObject Rich;
    public GameObject RichBubble;
    public GameObject PoorHouse;
    public GameObject RichHouse;
    public Sprite PoorHappy;
    public Sprite RichHappy;

    private bool poorIsHappy;
    private bool richIsHappy;
    private bool hasDogs;
    private bool hasMoney;

    void Start()
    {
        Manager.levelGold = 4;
        Manager.levelSilver = 6;

        poorIsHappy = false;
        richIsHappy = false;
        hasDogs = false;
        hasMoney = false;
    }

    void Update()
    {
        ObjectSelect();

        if (poorIsHappy && richIsHappy)
        {
            Manager.nextDay = true;
        }
    }

    /// <summary>
    /// Reparents the item, then glides it at 5 units per second toward TargetPos in target's local
    /// space. Reparenting is also the hand-off signal: a newer MoveObject on the same item changes
    /// its parent, and the older loop exits at its check.
    /// </summary>
    IEnumerator MoveObject(GameObject item, GameObject target, Vector3 TargetPos)
    {
        item.transform.parent = target.transform;
        while (Vector3.Distance(item.transform.position, target.transform.TransformPoint(TargetPos)) > 0.01f)
        {
            // A later move has taken the item, so this one stops.
            if (item.transform.parent != target.transform)
            {
                yield break;
            }
            item.transform.position = Vector3.MoveTowards(item.transform.position, target.transform.TransformPoint(TargetPos), Time.deltaTime * 5);
            yield return null;
        }

        item.transform.position = target.transform.TransformPoint(TargetPos);
    }

    void ObjectSelect()
    {
        if (Input.GetButtonUp("Click"))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 20) && hit.collider.gameObject.CompareTag("Object"))
            {
                // CHİENS
                if (hit.collider.gameObject == Dogs)
                {
                    // This test, together with the mirror test on Money, means at most one of the
                    // two items is carried at a time. hasDogs itself is not checked, so clicking
                    // the held Dogs again plays the good sound and starts another glide to the
                    // same spot.
                    if(!hasMoney && !richIsHappy)
                    {
                        hasDogs = true;
                        Dogs.GetComponent<SpriteRenderer>().sortingOrder = 16;

                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                        StartCoroutine(MoveObject(Dogs, Manager.globalGhost, Vector3.up * -0.025f));
                    }

                    else
                    {
                        Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    }
                }

                // ARGENT
                else if (hit.collider.gameObject == Money)
                {
                    // Money is blocked while Dogs are held, and for good once poorIsHappy is set.
                    if(!hasDogs && !poorIsHappy)
                    {
                        hasMoney = true;
                        Money.GetComponent<SpriteRenderer>().sortingOrder = 16;

                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                        StartCoroutine(MoveObject(Money, Manager.globalGhost, Vector3.up * -0.025f));
                    }

                    else
                    {
                        Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    }
                }

                // PAUVRE
                else if (hit.collider.gameObject == PoorBubble)
                {
                    if (hasMoney)
                    {
                        // Clearing hasMoney frees the hands for Dogs, and poorIsHappy now blocks
                        // picking Money up again. The Pug sprite changes here as well, together
                        // with Poor's.
                        hasMoney = false;
                        Money.GetComponent<SpriteRenderer>().sortingOrder = 4;

                        Poor.GetComponent<SpriteRenderer>().sprite = PoorHappy;
                        PoorBubble.GetComponent<SpriteRenderer>().sprite = PoorHappy;
                        Pug.GetComponent<SpriteRenderer>().sprite = PugHappy;

                        poorIsHappy = true;

                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                        StartCoroutine(MoveObject(Money, PoorBubble, Vector3.up * -0.05f));
                    }

                    else
                    {
                        Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    }
                }

                // RICHE
                else if (hit.collider.gameObject == RichBubble)
                {
                    if (hasDogs)
                    {
                        hasDogs = false;
                        // Sorting orders 4 and 5 put delivered items back below the carried layer
                        // 16. Dogs also take the BabyPugHappy sprite before they move.
                        Dogs.GetComponent<SpriteRenderer>().sortingOrder = 5;

                        Dogs.GetComponent<SpriteRenderer>().sprite = BabyPugHappy;

                        Rich.GetComponent<SpriteRenderer>().sprite = RichHappy;
                        RichBubble.GetComponent<SpriteRenderer>().sprite = RichHappy;

                        richIsHappy = true;

                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                        StartCoroutine(MoveObject(Dogs, RichBubble, Vector3.up * -0.05f));
                    }

                    else
                    {
                        Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    }
                }

                // Sinon
                else
                {
                    // A tagged object that is none of the four plays the bad sound and changes no
                    // flag.
                    Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    return;
                }
            }
        }
    }
}
