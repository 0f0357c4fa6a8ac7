/*
 * Plays a random gong clip on every other entry of a MASK-tagged collider into its trigger.
 */
using UnityEngine;

public class scriptSoundHiHi : MonoBehaviour
{
    public AudioSource AS;
    int Count;
    bool rcounted;
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    void OnTriggerEnter(Collider col)
    {
        int rGonGON = Random.Range(0, GameSoundManager.Instance.gongonSounds.ClipGonGon.Count);
        if (!rcounted)
        {
            // Random.Range with ints excludes the maximum, so Count starts at 0 or 1, which
            // decides whether the first MASK entry plays.
            Count = Random.Range(0, 2);
            rcounted = true;
        }
        if (col.gameObject.tag == "MASK")
        {
            if (Count != 1)
            {
                Count = 1;
                AS.PlayOneShot(GameSoundManager.Instance.gongonSounds.ClipGonGon[rGonGON]);
            }
            else
            {
                Count = 0;
            }
        }
    }
}
