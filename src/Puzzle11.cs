/*
 * Runs a three-delivery puzzle: FoodDog to Dog, FoodCat to Cat and Cameleon to Vivarium, while Dog
 * and Cat wander between preset spots. ObjectSelect tracks the one carried item in hasObject and
 * sets a happiness flag for each delivery. MoveObject glides items to Manager.globalGhost or to
 * their recipient. DogMove and CatMove start once in Start, read those flags to stop wandering,
 * and then settle on slot 0. Update swaps the Animaliere sprites once and raises Manager.nextDay
 * when all three flags are set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Puzzle11 : MonoBehaviour
{
    public GameObject FoodDog;
    public GameObject FoodCat;
    public GameObject Cameleon;
    public GameObject Dog;
    public GameObject Cat;
    public GameObject Vivarium;
    public GameObject Animaliere;
    public GameObject AnimaliereBubble;
    public GameObject AnimaliereHouse;
    public Sprite AnimaliereHappy;

    /// <summary>
    /// Code of the carried item: 0 is empty hands, 1 FoodDog, 2 FoodCat, 3 Cameleon. Every pick-up
    /// needs 0, and every delivery needs the matching code and resets it to 0.
    /// </summary>
    private int hasObject;
    private bool DogIsHappy;
    private bool CatIsHappy;
    private bool CameleonIsHappy;

    public float CatSpeed = 5;
    /// <summary>
    /// CatPos and DogPos entries are added to AnimaliereHouse's world position, not transformed by
    /// it, so the house's rotation or scale does not affect them. Index 0 is where each animal
    /// settles once fed.
    /// </summary>
    public Vector3[] CatPos;
    private int CatPosNb;
    private int CatLastNb;

    public float DogSpeed = 5;
    public Vector3[] DogPos;
    private int DogPosNb;
    private int DogLastNb;

    public float WaitDogTime = 5;
    public float WaitCatTime = 3;

    void Start()
    {
        Manager.levelGold = 6;
        Manager.levelSilver = 8;

        DogIsHappy = false;
        CatIsHappy = false;
        CameleonIsHappy = false;
        hasObject = 0;

        // Each loop runs until its animal is fed and has reached slot 0.
        StartCoroutine(DogMove());
        StartCoroutine(CatMove());
    }

    void Update()
    {
        ObjectSelect();

        if (CatIsHappy && DogIsHappy && CameleonIsHappy)
        {
            // The comparison limits the sprite swap to the first frame on which all three flags
            // are true.
            if(AnimaliereBubble.GetComponent<SpriteRenderer>().sprite != AnimaliereHappy)
            {
                AnimaliereBubble.GetComponent<SpriteRenderer>().sprite = AnimaliereHappy;
                Animaliere.GetComponent<SpriteRenderer>().sprite = AnimaliereHappy;
            }

            Manager.nextDay = true;
        }
    }

    /// <summary>
    /// When the target is the wandering Dog or Cat, TransformPoint is read again each frame, so the
    /// food chases the moving animal. Being its child, the food keeps riding along with it after
    /// arriving.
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
                // BOUFFE CHIEN
                if (hit.collider.gameObject == FoodDog)
                {
                    // Each pick-up also checks the recipient's flag, so an item can be carried
                    // only until it is delivered; after that, clicking it plays the bad sound.
                    if (hasObject == 0 && !DogIsHappy)
                    {
                        hasObject = 1;
                        FoodDog.GetComponent<SpriteRenderer>().sortingOrder = 16;

                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                        StartCoroutine(MoveObject(FoodDog, Manager.globalGhost, Vector3.up * -0.025f));
                    }

                    else
                    {
                        Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    }
                }

                // BOUFFE CHAT
                else if (hit.collider.gameObject == FoodCat)
                {
                    if (hasObject == 0 && !CatIsHappy)
                    {
                        hasObject = 2;
                        FoodCat.GetComponent<SpriteRenderer>().sortingOrder = 16;

                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                        StartCoroutine(MoveObject(FoodCat, Manager.globalGhost, Vector3.up * -0.025f));
                    }

                    else
                    {
                        Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    }
                }

                // CAMELEON
                else if (hit.collider.gameObject == Cameleon)
                {
                    if (hasObject == 0 && !CameleonIsHappy)
                    {
                        hasObject = 3;
                        Cameleon.GetComponent<SpriteRenderer>().sortingOrder = 16;

                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                        StartCoroutine(MoveObject(Cameleon, Manager.globalGhost, Vector3.up * -0.025f));
                    }

                    else
                    {
                        Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    }
                }

                // CHIEN
                else if (hit.collider.gameObject == Dog)
                {
                    if (hasObject == 1)
                    {
                        hasObject = 0;
                        // Delivered items drop from layer 16 to a set order per item: 8 for
                        // FoodDog, 9 for FoodCat, 4 for Cameleon.
                        FoodDog.GetComponent<SpriteRenderer>().sortingOrder = 8;

                        DogIsHappy = true;

                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                        StartCoroutine(MoveObject(FoodDog, Dog, Vector3.up * -0.01f));
                    }

                    else
                    {
                        Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    }
                }

                // CHAT
                else if (hit.collider.gameObject == Cat)
                {
                    if (hasObject == 2)
                    {
                        hasObject = 0;
                        FoodCat.GetComponent<SpriteRenderer>().sortingOrder = 9;

                        CatIsHappy = true;

                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                        StartCoroutine(MoveObject(FoodCat, Cat, Vector3.up * -0.01f));
                    }

                    else
                    {
                        Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
                    }
                }

                // VIVARIUM
                else if (hit.collider.gameObject == Vivarium)
                {
                    if (hasObject == 3)
                    {
                        hasObject = 0;
                        Cameleon.GetComponent<SpriteRenderer>().sortingOrder = 4;

                        CameleonIsHappy = true;

                        Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
                        StartCoroutine(MoveObject(Cameleon, Vivarium, Vector3.up * -0.01f));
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

    // Chat, de la pierre vers le coussin
    IEnumerator CatMove()
    {
        // The flag is checked only between cycles. After being fed, the cat finishes its current
        // walk and its WaitCatTime pause before heading to slot 0.
        while(CatIsHappy == false)
        {
            // En pierre
            while (CatPosNb == CatLastNb)
            {
                // Rolls again each frame until the index differs from the last spot reached. For
                // example, with three offsets and CatLastNb 1, rolls of 1 are dropped and the
                // first 0 or 2 is kept. Both fields start at 0, so the first trip never goes to
                // slot 0. Random.Range with int bounds excludes the upper bound, so with fewer
                // than two offsets no differing index exists and this loop keeps yielding.
                CatPosNb = Random.Range(0, CatPos.Length);
                yield return null;
            }
            // At CatSpeed 5 and 60 frames per second, each step is about 0.083 units. The walk
            // stops within 0.01 of the spot, with no final snap.
            while (Vector3.Distance(Cat.transform.position, AnimaliereHouse.transform.position + CatPos[CatPosNb]) > 0.01f)
            {
                Cat.transform.position = Vector3.MoveTowards(Cat.transform.position, (AnimaliereHouse.transform.position + CatPos[CatPosNb]), Time.deltaTime * CatSpeed);
                yield return null;
            }
            // Recording the spot reached makes the next cycle's roll pick a different one.
            CatLastNb = CatPosNb;

            yield return new WaitForSeconds(WaitCatTime);
        }

        // Sur le coussin
        while (Vector3.Distance(Cat.transform.position, (AnimaliereHouse.transform.position + CatPos[0])) > 0.01f)
        {
            // The cat settles at double speed. The dog is the other way round: it wanders at
            // double speed and settles at DogSpeed.
            Cat.transform.position = Vector3.MoveTowards(Cat.transform.position, (AnimaliereHouse.transform.position + CatPos[0]), Time.deltaTime * CatSpeed * 2);
            yield return null;
        }
    }

    // Chien, du coussin vers la pierre
    IEnumerator DogMove()
    {
        while (DogIsHappy == false)
        {
            // Sur le coussin
            while (DogPosNb == DogLastNb)
            {
                // Same roll as the cat's; DogLastNb also starts at 0, so slot 0 is excluded from
                // the dog's first pick.
                DogPosNb = Random.Range(0, DogPos.Length);
                yield return null;
            }
            while (Vector3.Distance(Dog.transform.position, AnimaliereHouse.transform.position + DogPos[DogPosNb]) > 0.01f)
            {
                Dog.transform.position = Vector3.MoveTowards(Dog.transform.position, (AnimaliereHouse.transform.position + DogPos[DogPosNb]), Time.deltaTime * DogSpeed * 2);
                yield return null;
            }
            DogLastNb = DogPosNb;

            // Feeding during this pause takes effect only after it ends.
            yield return new WaitForSeconds(WaitDogTime);
        }

        //En pierre
        while (Vector3.Distance(Dog.transform.position, (AnimaliereHouse.transform.position + DogPos[0])) > 0.01f)
        {
            Dog.transform.position = Vector3.MoveTowards(Dog.transform.position, (AnimaliereHouse.transform.position + DogPos[0]), Time.deltaTime * DogSpeed);
            yield return null;
        }
    }
}
