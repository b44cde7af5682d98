using UnityEngine;

public class Puzzle02 : MonoBehaviour 
{
	public GameObject RedShirt;

	public GameObject ShirtGuy, ShirtGuyBubble;
	public Sprite ShirtGuyHappy;

	bool ShirtFound;

	// Use this for initialization
	void Start () 
	{
		// One click on the red shirt solves it, so gold and silver targets are low.
		Manager.levelGold = 1;
		Manager.levelSilver = 2;

		ShirtFound = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		ObjectSelect ();

		if(ShirtFound)
		{
			ShirtGuy.GetComponent<SpriteRenderer>().sprite = ShirtGuyHappy;
			ShirtGuyBubble.GetComponent<SpriteRenderer>().sprite = ShirtGuyHappy;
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
				if (hit.collider.gameObject == RedShirt) {
					// RedShirt is destroyed below, so this guard only covers clicks within the
					// same frame.
					if (!ShirtFound) 
					{
						ShirtFound = true;

						// Removing the shirt removes its collider, so it cannot be clicked again.
						Destroy(RedShirt);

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
