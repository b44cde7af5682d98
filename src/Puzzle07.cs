/*
 * Runs an ordered cooking puzzle tracked by Steps from 0 to 7: three Oeuf clicks, the Batteur, the
 * Chocolat, the Batteur again, then the Sucre. Each click checks Steps for its one valid value,
 * plays the good or bad sound and moves Steps forward. The Chocolat and Sucre steps move it only
 * after a half-second coroutine. At Steps 7, Update shows the finished Cooking sprite and the
 * happy cook and sets Manager.nextDay every frame.
 */
using UnityEngine;
using System.Collections;

public class Puzzle07 : MonoBehaviour 
{

	public GameObject Batteur, Sucre, Chocolat, Oeuf;
	/// <summary>
	/// Needs at least three sprites; indexes 0 to 2 are shown on the first three Oeuf clicks.
	/// </summary>
	public Sprite[] OeufSprites;
	public GameObject Cooking;
	public Sprite Chocolat02, Cooking02, Cooking03, Cooking04, Cooking05;
	public GameObject Cook, CookBubble;
	public Sprite CookHappy;

	int Steps;

	Animator BatteurAnim;
	public GameObject Egg01, Egg02, Egg03;
	Animator ChocolatAnim, SucreAnim;

	// Use this for initialization
	void Start () 
	{
		Manager.levelGold = 7;
		Manager.levelSilver = 9;

		BatteurAnim = Batteur.GetComponent<Animator>();
		ChocolatAnim = Chocolat.GetComponent<Animator> ();
		SucreAnim = Sucre.GetComponent<Animator> ();

		Steps = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		ObjectSelect ();

		//End Game

		if(Steps == 7)
		{
			Cooking.GetComponent<SpriteRenderer>().sprite = Cooking04;
			Cook.GetComponent<SpriteRenderer>().sprite = CookHappy;
			CookBubble.GetComponent<SpriteRenderer>().sprite = CookHappy;
			Manager.nextDay = true;
		}
	}

	void ObjectSelect()
	{
		if (Input.GetButtonUp ("Click")) { //Mouse button is up
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition); //mouse to ray (2D to 3D)
			RaycastHit hit; //new raycast

			if (Physics.Raycast (ray, out hit, 20f) && hit.collider.gameObject.CompareTag ("Object")) { //if something gets hit and it has the tag Object

				//First condition
				if (hit.collider.gameObject == Oeuf) {
					// Each Oeuf click reveals the next egg and raises Steps by one, so clicks at
					// Steps 0, 1 and 2 lead to 3; a fourth click plays the bad sound.
					if (Steps == 0) 
					{
						Oeuf.GetComponent<SpriteRenderer>().sprite = OeufSprites[0];
						Egg01.SetActive(true);
						Instantiate (Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
						Steps = 1;
					}
					else if (Steps == 1) 
					{
						Oeuf.GetComponent<SpriteRenderer>().sprite = OeufSprites[1];
						Egg02.SetActive(true);
						Instantiate (Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
						Steps = 2;
					}

					else if (Steps == 2) 
					{
						Oeuf.GetComponent<SpriteRenderer>().sprite = OeufSprites[2];
						Egg03.SetActive(true);
						Instantiate (Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
						Steps = 3;
					}
					else 
					{
						Instantiate (Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
					}
				}
				 
				//Second condition
				else if (hit.collider.gameObject == Chocolat) {
					// Steps becomes 5 only when MoveChocolat ends half a second later, not here.
					if (Steps == 4) 
					{
						StartCoroutine (MoveChocolat ());
						Instantiate (Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
					}
					else 
					{
						Instantiate (Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
					}
				}

				//3 condition
				else if (hit.collider.gameObject == Sucre) {
					if (Steps == 6) 
					{
						StartCoroutine (MoveSucre ());
						Instantiate (Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
					}
					else 
					{
						Instantiate (Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
					}
				}
				 

				//4 condition
				else if (hit.collider.gameObject == Batteur) {
					// The Batteur is clicked twice in the sequence: at Steps 3 it hides the three
					// eggs and shows Cooking02, and at Steps 5, after the Chocolat, it shows
					// Cooking03.
					if (Steps == 3) 
					{
						BatteurAnim.SetTrigger ("On");
						Egg01.SetActive(false);
						Egg02.SetActive(false);
						Egg03.SetActive(false);

						Cooking.GetComponent<SpriteRenderer>().sprite = Cooking02;

						Instantiate (Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
						Steps = 4;
					}
					else if (Steps == 5) 
					{
						BatteurAnim.SetTrigger ("On");
						Cooking.GetComponent<SpriteRenderer>().sprite = Cooking03;
						Instantiate (Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
						Steps = 6;
					} else 
					{
						Instantiate (Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
					}
				}

				//fail condition
				else {
					Instantiate (Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
				}
			}
		}
	}

	/// <summary>
	/// Fires the Move trigger and waits 0.5 seconds. It then swaps in the Chocolat02 and Cooking05
	/// sprites and sets Steps to 5, which opens the second Batteur click.
	/// </summary>
	IEnumerator MoveChocolat()
	{
		ChocolatAnim.SetTrigger ("Move");
		yield return new WaitForSeconds (0.5f);
		Chocolat.GetComponent<SpriteRenderer> ().sprite = Chocolat02;
		Cooking.GetComponent<SpriteRenderer>().sprite = Cooking05;
		Steps = 5;
	}

	/// <summary>
	/// Same half-second pattern as MoveChocolat; setting Steps to 7 is what lets Update end the
	/// level.
	/// </summary>
	IEnumerator MoveSucre()
	{
		SucreAnim.SetTrigger ("Move");
		yield return new WaitForSeconds (0.5f);
		Cooking.GetComponent<SpriteRenderer>().sprite = Cooking04;
		Steps = 7;
	}
}
