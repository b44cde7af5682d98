using UnityEngine;

public class Puzzle04 : MonoBehaviour 
{
	public GameObject Interrupteur01, Interrupteur02;
	public GameObject TrainTable;
	public Sprite TrainTable01, TrainTable02;

	public GameObject TrainGuy, TrainGuyBubble;
	public Sprite TrainGuyHappy;
	public GameObject Train;
	public Sprite TrainOn;
	Animator TrainAnimator;

	bool InterrupteurOn01, InterrupteurOn02;

	// Use this for initialization
	void Start () 
	{
		// Star targets for this level.
		Manager.levelGold = 2;
		Manager.levelSilver = 3;

		TrainAnimator = Train.GetComponent<Animator> (); 

		// InterrupteurOn02 relies on the bool default of false.
		InterrupteurOn01 = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		ObjectSelect ();

		// Switch two can only turn on after switch one, so this alone marks the level solved.
		if(InterrupteurOn02)
		{
			TrainGuy.GetComponent<SpriteRenderer>().sprite = TrainGuyHappy;
			TrainGuyBubble.GetComponent<SpriteRenderer> ().sprite = TrainGuyHappy;
			Manager.nextDay = true;
		}
	}

	// If Clicked on
	void ObjectSelect()
	{
		if (Input.GetButtonUp ("Click")) { //Mouse button is up
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition); //mouse to ray (2D to 3D)
			RaycastHit hit; //new raycast

			if (Physics.Raycast (ray, out hit, 20f) && hit.collider.gameObject.CompareTag ("Object")) { //if something gets hit and it has the tag Object


				//First condition
				if (hit.collider.gameObject == Interrupteur01) {
					if (!InterrupteurOn01) 
					{
						// Destroying the switch removes its collider, so it cannot be clicked
						// twice.
						Destroy (Interrupteur01);
						InterrupteurOn01 = true;
						TrainTable.GetComponent<SpriteRenderer>().sprite = TrainTable01;

						Instantiate (Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
					}
				}

				//Second condition
				else if (hit.collider.gameObject == Interrupteur02) {
					// Clicking switch two before switch one plays the bad sound and counts as a
					// wrong click.
					if (!InterrupteurOn02 && InterrupteurOn01) 
					{
						Destroy (Interrupteur02);

						TrainTable.GetComponent<SpriteRenderer>().sprite = TrainTable02;
						Train.GetComponent<SpriteRenderer>().sprite = TrainOn;

						InterrupteurOn02 = true;
						// The train's Animator must have an "On" trigger.
						TrainAnimator.SetTrigger("On");

						Instantiate (Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
					}

					//fail condition
					else {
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
}
