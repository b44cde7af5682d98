using UnityEngine;

public class SFX : MonoBehaviour {

    public AudioClip[] Sounds; //You Specify Your Sounds In This Script
    public bool destroyable = true; //If the object cannot be destroyed uncheck the destroyable box

    void Start()
    {
        // Int Range excludes the maximum, and an empty Sounds array makes this throw.
        int i = UnityEngine.Random.Range(0, Sounds.Length); //chooses a random sound from the array
        gameObject.GetComponent<AudioSource>().clip = Sounds[i]; //sets the source's sounds to the random one
        gameObject.GetComponent<AudioSource>().Play(); //plays it
        // Waits the clip's length so playback finishes first.
        if(destroyable == true) //Destroys it 
            Destroy(gameObject, gameObject.GetComponent<AudioSource>().clip.length);  
    }
}
