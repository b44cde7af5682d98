using UnityEngine;
using System.Collections;

public class Puzzle01 : MonoBehaviour 
{
	public GameObject Hint, OldJar;

	public Sprite OldJarOpen;

	public GameObject Bubble;

	public GameObject Old, OldBubble;
	public Sprite OldHappy;

	bool JarOpen, hasOpenBubble;

	// Use this for initialization
	void Start () 
	{
		// Star targets for this level, read by Manager.
		Manager.levelGold = 1;
		Manager.levelSilver = 3;

		JarOpen = false;
		hasOpenBubble = false;

		StartCoroutine (HintDisplay ());
	}
	
	// Update is called once per frame
	void Update () 
	{
		ObjectSelect ();

		if (JarOpen) 
		{
			Old.GetComponent<SpriteRenderer> ().sprite = OldHappy;
			OldBubble.GetComponent<SpriteRenderer> ().sprite = OldHappy;
			// Set every frame once solved, not just once.
			Manager.nextDay = true;
		}
			
	}

	void ObjectSelect()
	{
		if (Input.GetButtonUp ("Click")) { //Mouse button is up
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition); //mouse to ray (2D to 3D)
			RaycastHit hit; //new raycast

			// Only colliders tagged Object count; clicks elsewhere or beyond 20 units do nothing,
			// not even the bad sound.
			if (Physics.Raycast (ray, out hit, 20f) && hit.collider.gameObject.CompareTag ("Object")) { //if something gets hit and it has the tag Object

				//First condition
				if (hit.collider.gameObject == OldJar) {
					// A second click on the open jar plays no sound at all, neither good nor bad.
					if (!JarOpen) {

						JarOpen = true;

						OldJar.GetComponent<SpriteRenderer>().sprite = OldJarOpen;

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

	IEnumerator HintDisplay ()
	{
		// Shows a hint every 3 seconds until the jar opens; the first hint comes at once in Start.
		while (!JarOpen) 
		{
			// Once the bubble has been seen, hints point at the jar and never go back to the old
			// character.
			if (Bubble.activeSelf) 
			{
				GameObject hint = Instantiate (Hint, OldJar.transform.position, Quaternion.identity);
				hint.transform.parent = this.transform; 
				hasOpenBubble = true;
			} else if(!hasOpenBubble)
			{
				GameObject hint = Instantiate (Hint, Old.transform.position, Quaternion.identity);
				hint.transform.parent = this.transform; 
			}

			yield return new WaitForSeconds (3f);
		}
	}
}
