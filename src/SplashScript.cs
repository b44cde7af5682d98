/*
 * Plays a three-clip splash sound sequence on this object's AudioSource, then loads scene index 1;
 * Start only launches the coroutine that does this.
 */
using UnityEngine;
using System.Collections;

public class SplashScript : MonoBehaviour {

    public AudioClip Appear;
    public AudioClip Blink01;
    public AudioClip Blink02;

    // Use this for initialization
    void Start () {

        StartCoroutine(SplashCoroutine());

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    IEnumerator SplashCoroutine()
    {
        GetComponent<AudioSource>().clip = Appear;
        GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(0.5f);

        GetComponent<AudioSource>().clip = Blink01;
        GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(1f);

        GetComponent<AudioSource>().clip = Blink02;
        GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(1.5f);
        // Reached 3 seconds after Start (0.5 + 1 + 1.5), since each wait begins right after its
        // Play call.
        Application.LoadLevel(1);
    }
}
