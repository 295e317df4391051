using UnityEngine;

/// <summary>
/// Base minigame: times out after MiniGameDurationDefault seconds and counts that as a failed
/// repair.
/// </summary>
public class MiniGame : MonoBehaviour
{
    [Range(0, 5)] public float MiniGameDurationDefault;
    protected Module module;
    protected float minigameDurationCount;

    /// <summary>
    /// Inizializza il tempo di durata del minigioco.
    /// </summary>
    public virtual void Play(Module module)
    {
        this.module = module;
        gameObject.SetActive(true);
        minigameDurationCount = MiniGameDurationDefault;
    }

    public virtual void Update()
    {
        //Decrementa il timer del minigame e controlla se sia scaduto o no.
        minigameDurationCount -= Time.deltaTime;
        // Subclasses call this first and stop there after a timeout.
        if (minigameDurationCount <= 0)
        {
            gameObject.SetActive(false);
            module.MinigameResult(false);
            ExitMinigame();
        }
    }

    public void ExitMinigame()
    {
        // Reads the player from the core, so it fails if that player has since left the core's
        // trigger.
        module.Core.Player.GetComponent<PlayerController>().isInMinigame = false;
    }
}
