/*
 * Times one breakable part of a Core. Break starts a countdown that runs only while no repair
 * minigame is active. StartRepair pauses the countdown and launches the minigame through the room.
 * MinigameResult sends the outcome to RepairModule or DestroyModule, and each of these resets the
 * timer and reports to the Core, so the next Break starts from the full default.
 */
using UnityEngine;

public class Module : MonoBehaviour
{
    public Animator ModuleAnimator;

    public Core Core;

    public GameObject ModulePosition;
    public SpriteRenderer SpriteRenderer;

    public ModuleType type;

    [HideInInspector] public bool IsBreaking;

    private float BreakingTimeDefault;
    private float breakingTime;
    bool isUnderRepair;

    public void Init()
    {
        // Reads Core.GameManager, so the Core must assign it before calling Init.
        BreakingTimeDefault = Core.GameManager.BreakingTimeDefault;
        breakingTime = BreakingTimeDefault;
        isUnderRepair = false;
        ModulePosition = transform.Find("ModuleDestroyed").gameObject;
    }

    private void Update()
    {
        //Se il modulo si sta rompendo e non si sta riparando diminuisci il timer
        if (IsBreaking && !isUnderRepair)
        {
            breakingTime -= Time.deltaTime;

            // With BreakingTimeDefault 10, a module left breaking and unrepaired for 10 seconds is
            // destroyed; time spent in a minigame is not counted.
            if (breakingTime <= 0)
                DestroyModule();
        }
    }

    public void Break()
    {
        //Animazione rottura modulo
        IsBreaking = true;
        ModuleAnimator.SetBool("IsBreaking", IsBreaking);
    }

    /// <summary>
    /// Inizializza di nuovo il timer e distrugge il modulo.
    /// </summary>
    public void DestroyModule()
    {
        IsBreaking = false;
        breakingTime = BreakingTimeDefault;
        Core.DestroyModule(this);
    }

    /// <summary>
    /// Cambia l'animazione e inizializza di nuovo il timer.
    /// </summary>
    public void RepairModule()
    {
        IsBreaking = false;
        breakingTime = BreakingTimeDefault;
        ModuleAnimator.SetBool("IsBreaking", IsBreaking);
        Core.RepairModule(this);
    }

    public void StartRepair()
    {
        isUnderRepair = true;
        Core.RoomController.StartMinigame(type, this);
    }

    public void MinigameResult(bool result)
    {
        if(result)
        {
            isUnderRepair = false;
            Core.PlayAudioFromList(Core.MinigameWins, 0.7f);
            RepairModule();
        }
        else
        {
            isUnderRepair = false;
            Core.PlayAudioFromList(Core.MinigameFails, 0.7f);
            DestroyModule();
        }
    }
}
