using UnityEngine;

public class ExplosionBehaviour : MonoBehaviour
{
    private Animator anim;
    int hash = Animator.StringToHash("Idle2");

    // Start is called before the first frame update
    void Start()
    {
        anim = transform.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Hides the explosion once the animator reaches the Idle2 state, so it stays inactive
        // until another script reactivates it.
        if(anim.GetCurrentAnimatorStateInfo(0).shortNameHash == hash)
        {
            gameObject.SetActive(false);
        }
        else
        {
            // Never runs again once the object is inactive, because Update stops on inactive
            // objects.
            gameObject.SetActive(true);
        }
    }
}
