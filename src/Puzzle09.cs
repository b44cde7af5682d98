/*
 * Runs a one-delivery puzzle: the player clicks the letter to carry it, then clicks the Amoureuse
 * bubble to hand it over. ObjectSelect runs at the start of every Update and turns click releases
 * into changes to the two flags hasLetter and AmoureuseIsHappy. MoveObject coroutines glide the
 * letter to Manager.globalGhost while it is held, or to the bubble once it is given. After the
 * hand-over, Update switches both characters and their bubbles to happy sprites and keeps
 * Manager.nextDay raised.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Puzzle09 : MonoBehaviour
{
    public GameObject Letter;
    public GameObject Amoureux;
    public GameObject AmoureuxBubble;
    public GameObject Amoureuse;
    public GameObject AmoureuseBubble;
    public GameObject AmoureuxHouse;
    public GameObject AmoureuseHouse;
    public Sprite AmoureuxHappy;
    public Sprite AmoureuseHappy;

    private bool AmoureuseIsHappy;
    private bool hasLetter;

    void Start()
    {
        Manager.levelGold = 2;
        Manager.levelSilver = 4;

        AmoureuseIsHappy = false;
        hasLetter = false;
    }

    void Update()
    {
        ObjectSelect();

        // AMOUREUSE
        if (AmoureuseIsHappy)
        {
            // The sprite comparison makes the four swaps run only on the first happy frame; after
            // that only nextDay is written, once per frame.
            if (AmoureuseBubble.GetComponent<SpriteRenderer>().sprite != AmoureuseHappy)
            {
                AmoureuseBubble.GetComponent<SpriteRenderer>().sprite = AmoureuseHappy;
                Amoureuse.GetComponent<SpriteRenderer>().sprite = AmoureuseHappy;

                AmoureuxBubble.GetComponent<SpriteRenderer>().sprite = AmoureuxHappy;
                Amoureux.GetComponent<SpriteRenderer>().sprite = AmoureuxHappy;
            }

            Manager.nextDay = true;
        }
    }

    /// <summary>
    /// Reparents item under target, then steps it toward TargetPos each frame. TargetPos is in
    /// target's local space and goes through TransformPoint on every frame, so the goal follows
    /// target if it moves. At 5 units per second and 60 frames per second, each step is about 0.083
    /// units. Within 0.01 the loop ends and the item snaps exactly onto the point.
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
            // Only click releases whose ray hits a 3D collider tagged Object within 20 units are
            // handled; misses and untagged hits play no sound.
            if (Physics.Raycast(ray, out hit, 20) && hit.collider.gameObject.CompareTag("Object"))
            {
                // LETTRE
                if (hit.collider.gameObject == Letter)
                {
                    // After delivery AmoureuseIsHappy stays true, so later clicks on the letter
                    // play the bad sound. Sorting order 16 draws the letter above the scene while
                    // it is carried.
                    if (!hasLetter && !AmoureuseIsHappy)
                    {
                        hasLetter = true;
                        Letter.GetComponent<SpriteRenderer>().sortingOrder = 16;

                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                        StartCoroutine(MoveObject(Letter, Manager.globalGhost, Vector3.up * -0.025f));
                    }

                    else
                    {
                        Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    }
                }

                // AMOUREUSE
                else if (hit.collider.gameObject == AmoureuseBubble)
                {
                    if (hasLetter)
                    {
                        hasLetter = false;
                        Letter.GetComponent<SpriteRenderer>().sortingOrder = 8;
                        AmoureuseIsHappy = true;

                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                        StartCoroutine(MoveObject(Letter, AmoureuseBubble, Vector3.right * -0.02f + Vector3.up * -0.025f));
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
}
