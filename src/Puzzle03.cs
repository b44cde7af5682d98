/*
 * Runs a two-bolt click puzzle. The first click on each bolt removes its drop and starts a
 * coroutine that slides a wrench onto that bolt, then swaps it for a resting wrench. Update checks
 * for clicks every frame and, once both bolt flags are set, shows the happy sprites and sets
 * Manager.nextDay. Both flags are set at click time, so the level can end before either wrench
 * finishes moving.
 */
using UnityEngine;
using System.Collections;

public class Puzzle03 : MonoBehaviour 
{
	public GameObject Boulon01, Boulon02, Clef01, Clef02, ClefGirl01, ClefGirl02, Goutte01, Goutte02;

	public GameObject BricoGirl, BricoGirlBubble;
	public Sprite BricoGirlHappy;

	bool BoulonFixed01, BoulonFixed02;

	// Use this for initialization
	void Start () 
	{
		Manager.levelGold = 2;
		Manager.levelSilver = 4;

		BoulonFixed01 = false;
		BoulonFixed02 = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		ObjectSelect ();

		if (BoulonFixed01 && BoulonFixed02) 
		{
			BricoGirl.GetComponent<SpriteRenderer> ().sprite = BricoGirlHappy;
			BricoGirlBubble.GetComponent<SpriteRenderer> ().sprite = BricoGirlHappy;
			Manager.nextDay = true;
		}
	}

	void ObjectSelect()
	{
		if (Input.GetButtonUp ("Click")) { //Mouse button is up
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition); //mouse to ray (2D to 3D)
			RaycastHit hit; //new raycast

			// The ray reaches 20 units and only objects tagged Object count, so a click on an
			// untagged collider makes no sound at all.
			if (Physics.Raycast (ray, out hit, 20f) && hit.collider.gameObject.CompareTag ("Object")) { //if something gets hit and it has the tag Object


				//First condition
				if (hit.collider.gameObject == Boulon01) {
					if (!BoulonFixed01) 
					{
						BoulonFixed01 = true;

						StartCoroutine (MoveClef01 ());
						Destroy (Goutte01);

						Instantiate (Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
					}
				}

				//Second condition
				else if (hit.collider.gameObject == Boulon02) {
					if (!BoulonFixed02) 
					{
						BoulonFixed02 = true;

						StartCoroutine (MoveClef02 ());

						// The second drop disappears at once when its bolt is clicked.
						Destroy (Goutte02);

						Instantiate (Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
					}
				}

				//fail condition
				else {
					Instantiate (Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
				}
			}
		}
	}

	IEnumerator MoveClef01()
	{
		while (Vector3.Distance (Clef01.transform.position, ClefGirl01.transform.position) > 0.01f) {
			// Moves at 1 unit per second, so a wrench starting 2 units away arrives after about 2
			// seconds; rotation turns only 1 degree per second, and the loop ends on distance
			// alone.
			ClefGirl01.transform.position = Vector3.MoveTowards (ClefGirl01.transform.position, Clef01.transform.position, 1f * Time.deltaTime);
			ClefGirl01.transform.rotation = Quaternion.RotateTowards (ClefGirl01.transform.rotation, Clef01.transform.rotation, 1f * Time.deltaTime);
			yield return null;
		}

		// The bolt is destroyed only here, so until the wrench arrives it can still be hit, and a
		// repeat click on it plays no sound.
		Destroy (Boulon01);
		Destroy (ClefGirl01);
		Clef01.SetActive(true);
	}

	IEnumerator MoveClef02()
	{
		while (Vector3.Distance (Clef02.transform.position, ClefGirl02.transform.position) > 0.01f) {
			ClefGirl02.transform.position = Vector3.MoveTowards (ClefGirl02.transform.position, Clef02.transform.position, 1f * Time.deltaTime);
			ClefGirl02.transform.rotation = Quaternion.RotateTowards (ClefGirl02.transform.rotation, Clef02.transform.rotation, 1f * Time.deltaTime);
			yield return null;
		}

		Destroy (Boulon02);
		Destroy (ClefGirl02);
		Clef02.SetActive(true);
	}
}
