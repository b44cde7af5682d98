using UnityEngine;

public class Puzzle08 : MonoBehaviour
{
	public GameObject BoyWindow;
	public Sprite BoyWinOpen;

	public GameObject GirlWindow;
	public Sprite GirlWinOpen;

	public GameObject Boy, BoyBubble, Girl, GirlBubble;
	public Sprite BoyHappy, GirlHappy;


	bool BoyOpen, GirlOpen;

	// Use this for initialization
	void Start () 
	{
		// Star targets for this level.
		Manager.levelGold = 2;
		Manager.levelSilver = 4;

		BoyOpen = false;
		GirlOpen = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		ObjectSelect ();

		// The windows can be opened in either order; the level ends only when both are open.
		if (BoyOpen && GirlOpen) 
		{
			Boy.GetComponent<SpriteRenderer> ().sprite = BoyHappy;
			BoyBubble.GetComponent<SpriteRenderer> ().sprite = BoyHappy;
			GirlBubble.GetComponent<SpriteRenderer> ().sprite = GirlHappy;
			Girl.GetComponent<SpriteRenderer> ().sprite = GirlHappy;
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
				if (hit.collider.gameObject == BoyWindow) {
					// Clicking an open window again plays no sound, so it is not counted as a
					// wrong click.
					if (!BoyOpen) 
					{
						BoyOpen = true;

						BoyWindow.GetComponent<SpriteRenderer>().sprite = BoyWinOpen;

						Instantiate (Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
					}
				}

				//Second condition
				else if (hit.collider.gameObject == GirlWindow) {
					if (!GirlOpen) 
					{
						GirlOpen = true;

						GirlWindow.GetComponent<SpriteRenderer>().sprite = GirlWinOpen;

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
