/*
 * Runs a three-step click sequence: the Button first switches on the channel display, then the
 * SwitchButton moves it through two more channel sprites. Steps holds progress from 0 to 3, and
 * once it reaches 3 Update sets the happy sprites and Manager.nextDay every frame.
 */
using UnityEngine;

public class Puzzle06 : MonoBehaviour 
{
	public GameObject Button, SwitchButton;

	public Sprite ButtonOn;

	public GameObject Channel;

	public Sprite Channel02, Channel03;

	public GameObject Player, PlayerBubble;

	public Sprite PlayerHappy;

	int Steps;

	// Use this for initialization
	void Start () 
	{
		Manager.levelGold = 3;
		Manager.levelSilver = 4;

		Steps = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		ObjectSelect ();

		if(Steps == 3)
		{
			Player.GetComponent<SpriteRenderer>().sprite = PlayerHappy;
			PlayerBubble.GetComponent<SpriteRenderer> ().sprite = PlayerHappy;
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
				if (hit.collider.gameObject == Button) {
					// Valid only as the first move; pressing Button again after that plays the bad
					// sound.
					if (Steps == 0) 
					{

						Channel.SetActive (true);
						Button.GetComponent<SpriteRenderer> ().sprite = ButtonOn;

						Instantiate (Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);

						Steps = 1;
					} else {
						Instantiate (Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
					}
				}

				//Second condition
				else if (hit.collider.gameObject == SwitchButton) {
					if (Steps == 1) 
					{
						Channel.GetComponent<SpriteRenderer>().sprite = Channel02;
						Steps = 2;
						Instantiate (Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
					}


					else if (Steps == 2) 
					{
						Channel.GetComponent<SpriteRenderer>().sprite = Channel03;
						Steps = 3;
						Instantiate (Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
					}

					else 
					{
						// Reached when Steps is 0 (channel not yet on) or 3 (sequence already
						// done).
						Instantiate (Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
					}
				}

				//fail condition
				else {
					// Any other collider tagged Object counts as a wrong pick.
					Instantiate (Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
				}
			}
		}
	}
}
