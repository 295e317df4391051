/*
 * Lets a player pick up the nearest tool and throw it with the right stick. With no tool held,
 * Update runs CatchObj, which searches the tools found by tag in Start for the closest active one
 * within CatchDistance and, while Shoot is held, hides it and shows its sprite on CarriedTool.
 * With a tool held, holding Aim places Aim and the arrow along the stick, and releasing Aim calls
 * ShootOBJ, which reactivates the tool at Aim with a randomized speed.
 */
using UnityEngine;

public class ThrowScript : MonoBehaviour
{
    private P player;
    public GameObject Aim;
    public GameObject ObjectToShoot;
    public GameObject DirectionalArrow;
    public GameObject[] tools;
    public GameObject NearestTool;

    [Header("DESIGN STUFF")]
    [Range(1f, 15)]
    public float ThrowSpeed;
    [Range(0, 5)]
    [Tooltip("il random sara` +x e -x rispetto al valore indicato")]
    public float RandomDelta;
    public float CatchDistance;

    public SpriteRenderer CarriedTool;

    public bool hasObj;
    Vector2 Dir;

    PlayerAudioController pac;
    
    // Start is called before the first frame update
    void Start()
    {
        DirectionalArrow.SetActive(false);
        hasObj = false;
        tools = GameObject.FindGameObjectsWithTag("Tool");
        player = GetComponent<PlayerSelector>().Player;
        Dir = Vector2.zero;
        CarriedTool = transform.Find("CarriedTool").GetComponent<SpriteRenderer>();
        pac = transform.GetComponent<PlayerAudioController>();

    }

    void CatchObj()
    {
        // Starting at float.MaxValue means the first tool in range always wins; a later tool at an
        // equal distance does not replace it.
        float minDistance = float.MaxValue;
        NearestTool = null;
        foreach (GameObject tool in tools)
        {
            float distance = Vector3.Distance(tool.transform.position, this.transform.position);
            // activeInHierarchy skips tools that are being carried, since they are deactivated on
            // pickup.
            if (distance < CatchDistance && tool.activeInHierarchy && minDistance > distance)
            {
                minDistance = distance;
                NearestTool = tool;
            }
        }
        if (NearestTool != null && Input.GetButton ("Shoot" + ((int)player + 1)))
        {
            hasObj = true;
            ObjectToShoot = NearestTool;
            ToolType t = ObjectToShoot.GetComponent<Tool>().ToolType;
            if(t == ToolType.Hammer)
            {
                pac.PlayAudioFromList(pac.CatchHammerClips, 0.7f);
            }else if(t == ToolType.Spanner)
            {
                pac.PlayAudioFromList(pac.CatchSpannerClips, 0.7f);
            }else
            {
                pac.PlayAudioFromList(pac.CatchScrewdriverClips, 0.7f);
            }
            
            CarriedTool.sprite = ObjectToShoot.GetComponent<SpriteRenderer>().sprite;
            NearestTool.SetActive(false);
        }
    }

    void ShootOBJ(Vector2 dir)
    {
        ObjectToShoot.transform.position = Aim.transform.position;
        ObjectToShoot.SetActive(true);
        // Dir has length 2, so ThrowSpeed 10 with RandomDelta 2 gives a speed between 8 and 12
        // times 2, that is 16 to 24.
        ObjectToShoot.GetComponent<Rigidbody2D>().velocity = dir * (ThrowSpeed + Random.Range(-RandomDelta, RandomDelta));
        CarriedTool.sprite = null;
        hasObj = false;
    }

    // Update is called once per frame
    void Update()
    {        
        if (hasObj)
        {
            if (Input.GetButton("Aim" + ((int)player + 1)))
            {
                float HAxis = Input.GetAxis("HRight" + ((int)player + 1));
                float VAxis = -Input.GetAxis("VRight" + ((int)player + 1));
                // Normalizing and doubling puts Aim two units from the player; a centered stick
                // leaves Dir at zero.
                Dir = new Vector2(HAxis, VAxis).normalized * 2;

                Aim.transform.position = this.transform.position + new Vector3(Dir.x, Dir.y, 0);

                DirectionalArrow.SetActive(true);
                DirectionalArrow.transform.right = Dir.normalized;
            }
            else{
                DirectionalArrow.SetActive(false);
            }

            // Dir holds the value from the last frame Aim was held, so releasing with the stick
            // centered throws nothing.
            if (Input.GetButtonUp("Aim" + ((int)player + 1)) && Dir != Vector2.zero)
            {
                pac.PlayAudioFromList(pac.ThrowClips, 1.2f);
                ShootOBJ(Dir);
            }       
        }else{
            DirectionalArrow.SetActive(false);
            CatchObj();
        }
    }
}
