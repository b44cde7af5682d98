using UnityEngine;

public class Puzzle05 : MonoBehaviour 
{
	public GameObject Tirelire; //Tirelire gameObject
	public Sprite TirelireSprite01, TirelireSprite02, TirelireSprite03; //Tirelire sprite

	public GameObject Geekette, GeeketteBubble; //Geekette gameObject
	public Sprite GeeketteHappy; //Geekette sprite

	int TirelireBroken;

	// Use this for initialization
	void Start () 
	{
		// Star targets for this level.
		Manager.levelGold = 3;
		Manager.levelSilver = 5;

		TirelireBroken = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		ObjectSelect ();

		// Three clicks on the piggy bank solve the level.
		if (TirelireBroken == 3) 
		{
			Geekette.GetComponent<SpriteRenderer> ().sprite = GeeketteHappy;
			GeeketteBubble.GetComponent<SpriteRenderer> ().sprite = GeeketteHappy;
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
				if (hit.collider.gameObject == Tirelire) {


					// Checked from 2 down to 0 so that each click moves only one step; in
					// ascending order one click would run 0, 1 and 2 in a row.
					if (TirelireBroken == 2) 
					{
						// Once the count is 3, further clicks on the piggy bank do nothing and
						// play no sound.
						Tirelire.GetComponent<SpriteRenderer>().sprite = TirelireSprite03;
						TirelireBroken++;

						Instantiate (Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
					}

					if (TirelireBroken == 1) 
					{
						Tirelire.GetComponent<SpriteRenderer>().sprite = TirelireSprite02;
						TirelireBroken++;

						Instantiate (Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
					}

					if (TirelireBroken == 0) 
					{
						Tirelire.GetComponent<SpriteRenderer>().sprite = TirelireSprite01;
						TirelireBroken++;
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
}
