/*
 * Defines a throwable tool whose kind, sprite, position and random Life are set by Init from the
 * GameMgr. SetRespawing only raises IsRespawning; Update then counts respawnTime down and, at
 * zero, calls ResetTool to put the tool back at its kind's spawn point with a new Life, then
 * rearms the timer. Init must run before Update or ResetTool, since both read gameManager.
 */
using UnityEngine;

public enum ToolType
{
    Hammer,
    Spanner,
    Screwdriver,
    /// <summary>
    /// Last has no case in Init or ResetTool, so a tool of that type keeps its position and sprite.
    /// </summary>
    Last
}

public class Tool : MonoBehaviour
{
    [HideInInspector]
    public ToolType ToolType;
    
    [HideInInspector]
    public int Life;

    [Range(1, 5)]
    public int MinRangeLife;

    [Range(1, 5)]
    public int MaxRangeLife;


    [Range(1f, 10f)]
    public float RespawnToolTimeDefault;

    private float respawnTime;
    private GameMgr gameManager;
    [HideInInspector]
    public bool IsRespawning;

    public void Init(GameMgr gm, ToolType type)
    {
        IsRespawning = false;
        gameManager = gm;
        respawnTime = RespawnToolTimeDefault;
        ToolType = type;
        switch (ToolType)
        {
            case ToolType.Hammer:
                transform.position = gameManager.HammerPos.position;
                GetComponent<SpriteRenderer>().sprite = gameManager.HammerSprite;
                gameObject.name = "Hammer";
                break;

            case ToolType.Spanner:
                transform.position = gameManager.SpannerPos.position;
                GetComponent<SpriteRenderer>().sprite = gameManager.SpannerSprite;
                gameObject.name = "Spanner";
                break;    
            
            case ToolType.Screwdriver:
                transform.position = gameManager.ScrewdriverPos.position;
                GetComponent<SpriteRenderer>().sprite = gameManager.ScrewdriverSprite;
                gameObject.name = "Screwdriver";
                break;
        }
        // The integer overload of Random.Range excludes the upper bound, e.g. MinRangeLife 1 and
        // MaxRangeLife 3 give 1 or 2; equal bounds give that value.
        Life = Random.Range(MinRangeLife, MaxRangeLife);
    }

    // Update is called once per frame
    void Update()
    {
        if (IsRespawning)
        {
            respawnTime -= Time.deltaTime;
            if (respawnTime <= 0)
            {
                ResetTool();
                // The timer goes back to the full default so the next respawn waits the whole time
                // again.
                respawnTime = RespawnToolTimeDefault;
                IsRespawning = false;
            }
        }
    }

    public void ResetTool()
    {
        switch (ToolType)
        {
            case ToolType.Hammer:
                transform.position = gameManager.HammerPos.position;
                break;

            case ToolType.Spanner:
                transform.position = gameManager.SpannerPos.position;
                break;

            case ToolType.Screwdriver:
                transform.position = gameManager.ScrewdriverPos.position;
                break;
        }
        Life = Random.Range(MinRangeLife, MaxRangeLife);
    }

    public void SetRespawing()
    {
        // Calling this again during the countdown does not restart it, so repeated calls every
        // frame still let the countdown finish.
        IsRespawning = true;
    }
}
