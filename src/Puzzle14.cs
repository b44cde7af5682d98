/*
 * A Unity click puzzle in which the player carries one object at a time, tracked by hasObject, and
 * each click is checked against what is carried and where it lands. The battery must first be
 * filled at the charger, then set on the magnet. While its charge drains, the magnet pulls robot
 * parts away from the dogs that hold them and makes those parts clickable. When the charge hits
 * zero, the dogs take back any part still left near the magnet. Three parts dropped into the box
 * make Dad happy and unlock the box. Wrapping the box and handing it to the son sets
 * Manager.nextDay. MoveObject does every carry and drop, and the parent it sets marks which move
 * owns the item.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Puzzle14 : MonoBehaviour {
	[Header("Dad")]
	public GameObject Aimant;
	public GameObject RobotHead;
	public GameObject RobotArm;
	public GameObject RobotLeg;
	public GameObject RobotBox;
	public GameObject Dog01;
	public GameObject Dog02;
	public GameObject Dog03;
	/// <summary>
	/// Filled in Start with the dogs' starting positions in the order Dog01, Dog02, Dog03, so the
	/// inspector array needs at least three slots. RepousseLeg reads index 1 for Dog02 and
	/// RepousseArm reads index 2 for Dog03.
	/// </summary>
	public Vector3[] DogPos;
	public GameObject Onde;
	[Header("Son")]
	public GameObject Pile;
	public GameObject ChargePile;
	public GameObject Chargeur;
	public GameObject PapierCadeau;
	public Sprite CadeauSprite;
	[Header("Charges")]
	public Sprite[] Charges;
	[Header("Personnages")]
	public GameObject Dad;
	public GameObject DadBubble;
	public GameObject Son;
	public GameObject SonBubble;
	public GameObject DadHouse;
	public GameObject SonHouse;
	public Sprite DadHappy;
	public Sprite SonHappy;
	[Header("Objectif")]
	private int hasObject;
	/// <summary>
	/// Only ever set to 0 or 6; the sprites in between are just animation. The charger accepts the
	/// battery at 0 and the magnet at 6, and that keeps the two steps in order.
	/// </summary>
	private int NbCharges;
	/// <summary>
	/// Raised by one for each part dropped into the box, and Update compares it with 3. The drop
	/// turns the part's collider off, so the same part can't be picked up and counted again.
	/// </summary>
	private int NbRobotBox;
	/// <summary>
	/// Set once in Update; it stops the happy sprite swap from repeating and is the condition for
	/// lifting the box.
	/// </summary>
	private bool RobotComplet = false;
	private bool SonIsHappy = false;
	private bool PileInAimant = false;
	/// <summary>
	/// Set when the box reaches the gift paper, and required to hand the box to the son.
	/// </summary>
	private bool haveCadeau = false;

	void Start () {
		Manager.levelGold = 15;
		Manager.levelSilver = 17;
		hasObject = 0;
		NbCharges = 0;
		NbRobotBox = 0;
		RobotComplet = false;
		SonIsHappy = false;
		PileInAimant = false;
		haveCadeau = false;
		// Taken before any dog moves, so the Repousse coroutines can walk each dog back to where
		// it began.
		DogPos[0] = Dog01.transform.position;
		DogPos[1] = Dog02.transform.position;
		DogPos[2] = Dog03.transform.position;
		// Parts start unclickable while the dogs hold them. AttireX turns a collider on when its
		// part reaches the magnet, and RepousseX turns it off again as soon as the dog comes to take
		// the part back.
		RobotHead.GetComponent<BoxCollider>().enabled = false;
		RobotArm.GetComponent<BoxCollider>().enabled = false;
		RobotLeg.GetComponent<BoxCollider>().enabled = false;
	}
	
	void Update () {
		ObjectSelect();
		// Counted as soon as the third drop is clicked, not when the part lands, so Dad turns
		// happy while the part is still travelling.
		if(NbRobotBox == 3 && !RobotComplet) {
			Dad.GetComponent<SpriteRenderer>().sprite = DadHappy;
			DadBubble.GetComponent<SpriteRenderer>().sprite = DadHappy;
			RobotComplet = true;
		}
		// Stays true once set, so nextDay is written again on every frame after delivery.
		if(SonIsHappy) {
			Manager.nextDay = true;
		}
	}

	/// <summary>
	/// The item is reparented first and then glides at 2 units per second toward TargetPos, which
	/// is given in the target's local space. Because the target point is recomputed each frame, the
	/// item follows a moving target; for example, 0.5 units away takes about 0.25 s. Robot parts
	/// entering the box also scale back to 1 at 5 per second. With ComeBack, the item then returns
	/// to the same offset under Manager.globalGhost. With Destroyed, it is removed at the end.
	/// </summary>
	IEnumerator MoveObject(GameObject item, GameObject target, Vector3 TargetPos, bool ComeBack, bool Destroyed) {
		item.transform.parent = target.transform;
		while(Vector3.Distance(item.transform.position, target.transform.TransformPoint(TargetPos)) > 0.01f) {
			// A later move has taken the item, so this one stops.
			if(item.transform.parent != target.transform) {
				yield break;
			}
			if(item == RobotHead && target == RobotBox) {
				RobotHead.transform.localScale = Vector3.MoveTowards(RobotHead.transform.localScale, new Vector3(1f, 1f, 1f), Time.deltaTime * 5f);
			}
			if(item == RobotArm && target == RobotBox) {
				RobotArm.transform.localScale = Vector3.MoveTowards(RobotArm.transform.localScale, new Vector3(1f, 1f, 1f), Time.deltaTime * 5f);
			}
			if(item == RobotLeg && target == RobotBox) {
				RobotLeg.transform.localScale = Vector3.MoveTowards(RobotLeg.transform.localScale, new Vector3(1f, 1f, 1f), Time.deltaTime * 5f);
			}
			item.transform.position = Vector3.MoveTowards(item.transform.position, target.transform.TransformPoint(TargetPos), Time.deltaTime * 2f);
			yield return null;
		}
		// Snaps away the last gap of up to 0.01 left by the loop test.
		item.transform.position = target.transform.TransformPoint(TargetPos);
		if(ComeBack) {
			// The box only becomes wrapped once it reaches the paper. Its parts are hidden because
			// the wrapped sprite stands in for the whole robot.
			if(target == PapierCadeau) {
				RobotBox.GetComponent<SpriteRenderer>().sprite = CadeauSprite;
				haveCadeau = true;
                RobotHead.SetActive(false);
                RobotArm.SetActive(false);
                RobotLeg.SetActive(false);
				// Unity destroys the object at the end of the frame. The next line moves the box
				// out from under the paper first, so the box isn't destroyed along with it.
				Destroy(PapierCadeau);
			}
			item.transform.parent = Manager.globalGhost.transform;
			// Uses a tighter 0.001 threshold than the outward trip, and has no final snap.
			while(Vector3.Distance(item.transform.position, Manager.globalGhost.transform.TransformPoint(TargetPos)) > 0.001f) {
				if(item.transform.parent != Manager.globalGhost.transform) {
					yield break;
				}
				item.transform.position = Vector3.MoveTowards(item.transform.position, Manager.globalGhost.transform.TransformPoint(TargetPos), Time.deltaTime * 2f);
				yield return null;
			}
		}
		if(Destroyed) {
			Destroy(item);
		}
	}

	/// <summary>
	/// Runs on mouse-button release and casts a ray up to 20 units through the cursor. Only
	/// colliders tagged Object get a response; an untagged hit or a miss plays no sound. Each
	/// branch either plays the good sound and starts a move, or plays the bad sound and changes
	/// nothing.
	/// </summary>
	void ObjectSelect() {
		if(Input.GetButtonUp("Click")) {
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;

			if(Physics.Raycast (ray, out hit, 20)) {
				if(hit.collider.gameObject.CompareTag("Object")) {
					if(hit.collider.gameObject == Pile) {
						// The battery can be lifted in three cases only: when it is loose, when it
						// is on the magnet and drained, or when it is on the charger and full. A
						// click while charging or draining falls through to the bad sound.
						if(hasObject == 0){
							if(Pile.transform.parent != Aimant.transform && Pile.transform.parent != Chargeur.transform) {
								hasObject = 1;
								// Sorting orders 16 and 17 draw the carried battery and its charge
								// overlay above the scene; dropping restores 6 and 7.
								Pile.GetComponent<SpriteRenderer>().sortingOrder = 16;
								ChargePile.GetComponent<SpriteRenderer>().sortingOrder = 17;
								Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
								StartCoroutine(MoveObject(Pile, Manager.globalGhost, Vector3.up * -0.025f, false, false));
							}
							else if(Pile.transform.parent == Aimant.transform && NbCharges == 0) {
								hasObject = 1;
								Pile.GetComponent<SpriteRenderer>().sortingOrder = 16;
								ChargePile.GetComponent<SpriteRenderer>().sortingOrder = 17;
								Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
								StartCoroutine(MoveObject(Pile, Manager.globalGhost, Vector3.up * -0.025f, false, false));
								PileInAimant = false;
							}
							else if(Pile.transform.parent == Chargeur.transform && NbCharges == 6) {
								hasObject = 1;
								Pile.GetComponent<SpriteRenderer>().sortingOrder = 16;
								ChargePile.GetComponent<SpriteRenderer>().sortingOrder = 17;
								Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
								StartCoroutine(MoveObject(Pile, Manager.globalGhost, Vector3.up * -0.025f, false, false));
							}
							else {
								Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
							}
						}
						else {
							Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
						}
					}
					else if (hit.collider.gameObject == Aimant) {
						// Only a full battery is accepted. Placing it starts the drain cycle that
						// attracts the parts.
						if(hasObject == 1 && NbCharges == 6) {
							hasObject = 0;
							Pile.GetComponent<SpriteRenderer>().sortingOrder = 6;
							ChargePile.GetComponent<SpriteRenderer>().sortingOrder = 7;
							Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
							StartCoroutine(MoveObject(Pile, Aimant, Vector3.up * -0.065f, false, false));
							StartCoroutine(AimantManager());
						}
						else {
							Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
						}
					}
					else if (hit.collider.gameObject == Chargeur) {
						// Only an empty battery is accepted. NbCharges stays 0 until
						// ChargeurManager finishes, so the battery can't be lifted halfway.
						if(hasObject == 1 && NbCharges == 0) {
							hasObject = 0;
							Pile.GetComponent<SpriteRenderer>().sortingOrder = 6;
							ChargePile.GetComponent<SpriteRenderer>().sortingOrder = 7;
							Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
							// Works out to the local offset (0.04, -0.02, 0), since a left vector
							// times -0.04 points right.
							StartCoroutine(MoveObject(Pile, Chargeur, Vector3.left * -0.04f + Vector3.up * -0.02f, false, false));
							StartCoroutine(ChargeurManager());
						}
						else {
							Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
						}
					}
					else if(hit.collider.gameObject == RobotHead){
						// The part's collider is only on after AttireHead has brought it to the
						// magnet, so this branch can only be reached then.
						if(hasObject == 0) {
							hasObject = 2;
							RobotHead.GetComponent<SpriteRenderer>().sortingOrder = 16;
							Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
							StartCoroutine(MoveObject(RobotHead, Manager.globalGhost, Vector3.up * -0.025f, false, false));
						}
						else {
							Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
						}
					}
					else if(hit.collider.gameObject == RobotArm){
						if(hasObject == 0) {
							hasObject = 3;
							RobotArm.GetComponent<SpriteRenderer>().sortingOrder = 16;
							Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
							StartCoroutine(MoveObject(RobotArm, Manager.globalGhost, Vector3.up * -0.025f, false, false));
						}
						else {
							Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
						}
					}
					else if(hit.collider.gameObject == RobotLeg){
						if(hasObject == 0) {
							hasObject = 4;
							RobotLeg.GetComponent<SpriteRenderer>().sortingOrder = 16;
							Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
							StartCoroutine(MoveObject(RobotLeg, Manager.globalGhost, Vector3.up * -0.025f, false, false));
						}
						else {
							Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
						}
					}
					else if(hit.collider.gameObject == RobotBox) {
						// The carried code picks which part drops and which offset it gets inside
						// the box. The count is raised straight away, before the glide ends.
						if(hasObject == 2) {
							hasObject = 0;
							RobotHead.GetComponent<SpriteRenderer>().sortingOrder = 8;
							Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
							// The collider is switched off so the placed part can't be lifted
							// again. Its parent becomes RobotBox, which AimantManager doesn't
							// treat as reclaimable.
							StartCoroutine(MoveObject(RobotHead, RobotBox, Vector3.up * 0.025f, false, false));
							NbRobotBox++;
							RobotHead.GetComponent<BoxCollider>().enabled = false;
						}
						else if(hasObject == 3) {
							hasObject = 0;
							RobotArm.GetComponent<SpriteRenderer>().sortingOrder = 8;
							Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
							StartCoroutine(MoveObject(RobotArm, RobotBox, new Vector3(0.0275f, -0.01f, 0), false, false));
							NbRobotBox++;
							RobotArm.GetComponent<BoxCollider>().enabled = false; 
						}
						else if(hasObject == 4) {
							hasObject = 0;
							RobotLeg.GetComponent<SpriteRenderer>().sortingOrder = 8;
							Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
							StartCoroutine(MoveObject(RobotLeg, RobotBox, new Vector3(-0.01f, -0.045f, 0), false, false));
							NbRobotBox++;
							RobotLeg.GetComponent<BoxCollider>().enabled = false;
						}
						else if(hasObject == 0 && RobotComplet) {
							hasObject = 5;
							RobotBox.GetComponent<SpriteRenderer>().sortingOrder = 16;
							RobotHead.GetComponent<SpriteRenderer>().sortingOrder = 17;
							RobotArm.GetComponent<SpriteRenderer>().sortingOrder = 17;
							RobotLeg.GetComponent<SpriteRenderer>().sortingOrder = 17;
							Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
							StartCoroutine(MoveObject(RobotBox, Manager.globalGhost, Vector3.up * -0.025f, false, false));
						}
						else {
							Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
						}
					}
					else if(hit.collider.gameObject == PapierCadeau) {
						// The true ComeBack flag sends the box to the paper and then back to the
						// carrier, so hasObject stays 5 throughout.
						if(hasObject == 5) {
							hasObject = 5;
							RobotBox.GetComponent<SpriteRenderer>().sortingOrder = 16;
							Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
							StartCoroutine(MoveObject(RobotBox, PapierCadeau, Vector3.up * -0.025f, true, false));
						}
						else {
							Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
						}
					}
					else if(hit.collider.gameObject == SonBubble) {
						// Needs a wrapped box. Setting SonIsHappy is what lets Update end the day.
						if(hasObject == 5 && haveCadeau) {
							hasObject = 0;
							RobotBox.GetComponent<SpriteRenderer>().sortingOrder = 6;
							Instantiate(Manager.GoodSoundGlobal, Vector3.zero, Quaternion.identity);
							StartCoroutine(MoveObject(RobotBox, SonBubble, Vector3.left * 0.05f + Vector3.up * -0.025f, false, false));
							Son.GetComponent<SpriteRenderer>().sprite = SonHappy;
							SonBubble.GetComponent<SpriteRenderer>().sprite = SonHappy;
							SonIsHappy = true;
						}
						else {
							Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
						}
					}
					else {
						Instantiate(Manager.BadSoundGlobal, Vector3.zero, Quaternion.identity);
					}
				}
			}
		}
	}

	/// <summary>
	/// Fills the charge sprite from 1 to 6 in steps of 0.1 s, about 0.6 s in total. The level
	/// becomes usable only on the last line.
	/// </summary>
	IEnumerator ChargeurManager() {
        yield return new WaitForSeconds(0.1f);
        ChargePile.GetComponent<SpriteRenderer>().sprite = Charges[1];
        yield return new WaitForSeconds(0.1f);
        ChargePile.GetComponent<SpriteRenderer>().sprite = Charges[2];
        yield return new WaitForSeconds(0.1f);
        ChargePile.GetComponent<SpriteRenderer>().sprite = Charges[3];
        yield return new WaitForSeconds(0.1f);
        ChargePile.GetComponent<SpriteRenderer>().sprite = Charges[4];
        yield return new WaitForSeconds(0.1f);
        ChargePile.GetComponent<SpriteRenderer>().sprite = Charges[5];
        yield return new WaitForSeconds(0.1f);
        ChargePile.GetComponent<SpriteRenderer>().sprite = Charges[6];
        NbCharges = 6;
	}

	/// <summary>
	/// Parts still held by their dogs are pulled in: head from Dog01, arm from Dog03, leg from
	/// Dog02. The charge then drains from 6 to 0 in 1 s steps, about 6 s in total. NbCharges stays
	/// 6 during that time, so the battery stays locked on the magnet.
	/// </summary>
	IEnumerator AimantManager() {
        StartCoroutine(EmetteurOnde());
        if(RobotHead.transform.parent == Dog01.transform) {
            StartCoroutine(AttireHead());
        }
        if(RobotArm.transform.parent == Dog03.transform) {
            StartCoroutine(AttireArm());
        }
        if(RobotLeg.transform.parent == Dog02.transform) {
            StartCoroutine(AttireLeg());
        }
        yield return new WaitForSeconds(1f);
        ChargePile.GetComponent<SpriteRenderer>().sprite = Charges[5];
        yield return new WaitForSeconds(1f);
        ChargePile.GetComponent<SpriteRenderer>().sprite = Charges[4];
        yield return new WaitForSeconds(1f);
        ChargePile.GetComponent<SpriteRenderer>().sprite = Charges[3];
        yield return new WaitForSeconds(1f);
        ChargePile.GetComponent<SpriteRenderer>().sprite = Charges[2];
        yield return new WaitForSeconds(1f);
        ChargePile.GetComponent<SpriteRenderer>().sprite = Charges[1];
        yield return new WaitForSeconds(1f);
        ChargePile.GetComponent<SpriteRenderer>().sprite = Charges[0];
        NbCharges = 0;
        // A part that is still parented to DadHouse at this point was left by the magnet, so its
        // dog comes for it. Parts that are carried or already in the box have another parent and
        // are spared.
        if(RobotHead.transform.parent == DadHouse.transform) {
            StartCoroutine(RepousseHead());
        }
        if(RobotArm.transform.parent == DadHouse.transform) {
            StartCoroutine(RepousseArm());
        }
        if(RobotLeg.transform.parent == DadHouse.transform) {
            StartCoroutine(RepousseLeg());
        }
	}

    /// <summary>
    /// Spawns a wave at the magnet every 0.8 s. The charge is tested before each wait, so the spawn
    /// count runs to about eight per 6 s drain. Waves are parented to DadHouse and drawn at order
    /// 4.
    /// </summary>
    IEnumerator EmetteurOnde() {
        while(NbCharges > 0) {
            yield return new WaitForSeconds(0.8f);
            GameObject onde = Instantiate(Onde, Aimant.transform.position, Quaternion.identity);
            onde.transform.parent = DadHouse.transform;
            onde.GetComponent<SpriteRenderer>().sortingOrder = 4;
        }
    }

    /// <summary>
    /// The part is reparented right after it is activated. That makes it visible even when its dog
    /// was deactivated by RepousseHead, and marks it as left near the magnet. It fades in at 2.3
    /// per second, about 0.43 s, while moving at 0.5 units per second to 0.12 above the magnet, and
    /// becomes clickable on arrival.
    /// </summary>
    IEnumerator AttireHead() {
        RobotHead.SetActive(true);
        RobotHead.transform.parent = DadHouse.transform;
        float alpha = 0f;
        while(Vector3.Distance(RobotHead.transform.position, Aimant.transform.position + Vector3.up * 0.12f) > 0.001f) {
            alpha = Mathf.MoveTowards(alpha, 1f, Time.deltaTime * 2.3f);
            RobotHead.GetComponent<SpriteRenderer>().color = new Color(RobotHead.GetComponent<Renderer>().material.color.r, RobotHead.GetComponent<Renderer>().material.color.g, RobotHead.GetComponent<Renderer>().material.color.b, alpha);
            RobotHead.transform.position = Vector3.MoveTowards(RobotHead.transform.position, Aimant.transform.position + Vector3.up * 0.12f, Time.deltaTime * 0.5f);
            yield return null;
        }
        RobotHead.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// Same as AttireHead, except that the arm settles 0.1 right of and 0.1 above the magnet.
    /// </summary>
    IEnumerator AttireArm() {
        RobotArm.SetActive(true);
        RobotArm.transform.parent = DadHouse.transform;
        float alpha = 0f;
        while(Vector3.Distance(RobotArm.transform.position, Aimant.transform.position + (Vector3.right * 0.1f + Vector3.up * 0.1f)) > 0.001f) {
            alpha = Mathf.MoveTowards(alpha, 1f, Time.deltaTime * 2.3f);
            RobotArm.GetComponent<SpriteRenderer>().color = new Color(RobotArm.GetComponent<Renderer>().material.color.r, RobotArm.GetComponent<Renderer>().material.color.g, RobotArm.GetComponent<Renderer>().material.color.b, alpha);
            RobotArm.transform.position = Vector3.MoveTowards(RobotArm.transform.position, Aimant.transform.position + (Vector3.right * 0.1f + Vector3.up * 0.1f), Time.deltaTime * 0.5f);
            yield return null;
        }
        RobotArm.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// Same as AttireHead, except that the leg settles 0.1 left of and 0.1 above the magnet.
    /// </summary>
    IEnumerator AttireLeg() {
        RobotLeg.SetActive(true);
        RobotLeg.transform.parent = DadHouse.transform;
        float alpha = 0f;
        while(Vector3.Distance(RobotLeg.transform.position, Aimant.transform.position + (Vector3.left * 0.1f + Vector3.up * 0.1f)) > 0.001f) {
            alpha = Mathf.MoveTowards(alpha, 1f, Time.deltaTime * 2.3f);
            RobotLeg.GetComponent<SpriteRenderer>().color = new Color(RobotLeg.GetComponent<Renderer>().material.color.r, RobotLeg.GetComponent<Renderer>().material.color.g, RobotLeg.GetComponent<Renderer>().material.color.b, alpha);
            RobotLeg.transform.position = Vector3.MoveTowards(RobotLeg.transform.position, Aimant.transform.position + (Vector3.left * 0.1f + Vector3.up * 0.1f), Time.deltaTime * 0.5f);
            yield return null;
        }
        RobotLeg.GetComponent<BoxCollider>().enabled = true;
    }

    IEnumerator RepousseHead() {
        // The dog fades in at 2/s and walks onto the part. It reclaims the part before fading both
        // out on the way back to its saved spot. The part can't be taken once the dog comes for it.
        RobotHead.GetComponent<BoxCollider>().enabled = false;
        Dog01.SetActive(true);
        float alpha = 0f;
        while(Vector3.Distance(RobotHead.transform.position, Dog01.transform.position) > 0.001f) {
            alpha = Mathf.MoveTowards(alpha, 1f, Time.deltaTime * 2f);
            Dog01.GetComponent<SpriteRenderer>().color = new Color(Dog01.GetComponent<Renderer>().material.color.r, Dog01.GetComponent<Renderer>().material.color.g, Dog01.GetComponent<Renderer>().material.color.b, alpha);
            Dog01.transform.position = Vector3.MoveTowards(Dog01.transform.position, RobotHead.transform.position, Time.deltaTime * 0.5f);
            yield return null;
        }
        // From here the part is a child of the dog and travels with it.
        RobotHead.transform.parent = Dog01.transform;
        alpha = 1f;
        // Both fade from 1 to 0 at 2 per second, so they are invisible after about 0.5 s even if
        // the walk home takes longer.
        while(Vector3.Distance(Dog01.transform.position, DogPos[0]) > 0.001f) {
            alpha = Mathf.MoveTowards(alpha, 0f, Time.deltaTime * 2f);
            Dog01.GetComponent<SpriteRenderer>().color = new Color(Dog01.GetComponent<Renderer>().material.color.r, Dog01.GetComponent<Renderer>().material.color.g, Dog01.GetComponent<Renderer>().material.color.b, alpha);
            RobotHead.GetComponent<SpriteRenderer>().color = new Color(RobotHead.GetComponent<Renderer>().material.color.r, RobotHead.GetComponent<Renderer>().material.color.g, RobotHead.GetComponent<Renderer>().material.color.b, alpha);
            Dog01.transform.position = Vector3.MoveTowards(Dog01.transform.position, DogPos[0], Time.deltaTime * 0.5f);
            yield return null;
        }
        // Deactivating the dog also hides the part it now holds.
        Dog01.SetActive(false);
    }

    /// <summary>
    /// Same as RepousseHead, using Dog03 and DogPos[2] for the arm.
    /// </summary>
    IEnumerator RepousseArm() {
        RobotArm.GetComponent<BoxCollider>().enabled = false;
        Dog03.SetActive(true);
        float alpha = 0f;
        while(Vector3.Distance(RobotArm.transform.position, Dog03.transform.position) > 0.001f) {
            alpha = Mathf.MoveTowards(alpha, 1f, Time.deltaTime * 2f);
            Dog03.GetComponent<SpriteRenderer>().color = new Color(Dog03.GetComponent<Renderer>().material.color.r, Dog03.GetComponent<Renderer>().material.color.g, Dog03.GetComponent<Renderer>().material.color.b, alpha);
            Dog03.transform.position = Vector3.MoveTowards(Dog03.transform.position, RobotArm.transform.position, Time.deltaTime * 0.5f);
            yield return null;
        }
        RobotArm.transform.parent = Dog03.transform;
        alpha = 1f;
        while(Vector3.Distance(Dog03.transform.position, DogPos[2]) > 0.001f) {
            alpha = Mathf.MoveTowards(alpha, 0f, Time.deltaTime * 2f);
            Dog03.GetComponent<SpriteRenderer>().color = new Color(Dog03.GetComponent<Renderer>().material.color.r, Dog03.GetComponent<Renderer>().material.color.g, Dog03.GetComponent<Renderer>().material.color.b, alpha);
            RobotArm.GetComponent<SpriteRenderer>().color = new Color(RobotArm.GetComponent<Renderer>().material.color.r, RobotArm.GetComponent<Renderer>().material.color.g, RobotArm.GetComponent<Renderer>().material.color.b, alpha);
            Dog03.transform.position = Vector3.MoveTowards(Dog03.transform.position, DogPos[2], Time.deltaTime * 0.5f);
            yield return null;
        }
        Dog03.SetActive(false);
    }

    /// <summary>
    /// Same as RepousseHead, using Dog02 and DogPos[1] for the leg.
    /// </summary>
    IEnumerator RepousseLeg() {
        RobotLeg.GetComponent<BoxCollider>().enabled = false;
        Dog02.SetActive(true);
        float alpha = 0f;
        while(Vector3.Distance(RobotLeg.transform.position, Dog02.transform.position) > 0.001f) {
            alpha = Mathf.MoveTowards(alpha, 1f, Time.deltaTime * 2f);
            Dog02.GetComponent<SpriteRenderer>().color = new Color(Dog02.GetComponent<Renderer>().material.color.r, Dog02.GetComponent<Renderer>().material.color.g, Dog02.GetComponent<Renderer>().material.color.b, alpha);
            Dog02.transform.position = Vector3.MoveTowards(Dog02.transform.position, RobotLeg.transform.position, Time.deltaTime * 0.5f);
            yield return null;
        }
        RobotLeg.transform.parent = Dog02.transform;
        alpha = 1f;
        while(Vector3.Distance(Dog02.transform.position, DogPos[1]) > 0.001f) {
            alpha = Mathf.MoveTowards(alpha, 0f, Time.deltaTime * 2f);
            Dog02.GetComponent<SpriteRenderer>().color = new Color(Dog02.GetComponent<Renderer>().material.color.r, Dog02.GetComponent<Renderer>().material.color.g, Dog02.GetComponent<Renderer>().material.color.b, alpha);
            RobotLeg.GetComponent<SpriteRenderer>().color = new Color(RobotLeg.GetComponent<Renderer>().material.color.r, RobotLeg.GetComponent<Renderer>().material.color.g, RobotLeg.GetComponent<Renderer>().material.color.b, alpha);
            Dog02.transform.position = Vector3.MoveTowards(Dog02.transform.position, DogPos[1], Time.deltaTime * 0.5f);
            yield return null;
        }
        Dog02.SetActive(false);
    }
}
