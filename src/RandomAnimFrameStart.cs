/*
 * Staggers an object's Animation: it stops the clip and replays it after a random wait. Objects
 * without an Animation component are left untouched.
 */
using UnityEngine;
using System.Collections;

public class RandomAnimFrameStart : MonoBehaviour
{
    private Animation anim;
    
	// Use this for initialization
	void Start ()
    {
        anim = GetComponent<Animation>();
        if (anim == null)
        {
            return;
        }
        StartCoroutine(Delay());
	}
	
    IEnumerator Delay()
    {
        float totalTime = anim.clip.length;

        // Float Random.Range includes both ends, so the wait lies between zero and one full clip
        // length.
        float startTime = Random.Range(0f, totalTime);

        anim.Stop();

        yield return new WaitForSeconds(startTime);

        anim.Play();
    }
}
