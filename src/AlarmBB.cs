using UnityEngine;

public class AlarmBB : MonoBehaviour
{
    public GameMgr gm;
    private Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        anim = this.GetComponent<Animator>();
        anim.SetBool("2cores", false);
    }

    // Update is called once per frame
    void Update()
    {
        // Only ever sets the flag to true, so the alarm keeps its two-core state for the rest of
        // the game.
        if(gm.DestroyedCores >= 2)
        {
            anim.SetBool("2cores", true);
        }
    }
}
