/*
 * Fires the moveIt trigger on the animator at the given index.
 */
using UnityEngine;

public class MovingAnimalsHelper : MonoBehaviour {

    [SerializeField] private Animator[] animators = new Animator[4];

    public void AnimateObject(int id)
    {
        animators[id].SetTrigger("moveIt");
    }
}
