/*
 * Sets the "collision" trigger on the assigned FishAnimator whenever a collider on a GameObject
 * tagged "Fish" enters this 2D trigger.
 */
using UnityEngine;

public class AnimCondition : MonoBehaviour
{
    public Animator FishAnimator;

    private void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        
        if (col.gameObject.tag == "Fish")
        {
            FishAnimator.SetTrigger("collision");
        }
    }
}
