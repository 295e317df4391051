using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public GameMgr gm;
    private int CoresRotti;
    public float ShakeTime;  //Durata shake in secondi 
    private float ShakeTimeElapsed;
    public float ShakeAmount;  //Quantità di maximum shake
    private bool Shaking;

    public bool EnableOutOfContextShake;  //controllo se attivare il shake continuo
    public float NormalShakeTime;  //valore che controlla tra quanto tempo si scuote la Camera
    private float NormalShakeTimeElapsed;
    public float NormalShakeDuration;  //Durata NormalShake in sec
    private float NormalShakeDurationElapsed;
    public float NormalShakeRandomRange;  //Controlla se rendere casuale anche l'NormalShake
    Vector3 camerapos;  //posizione della camera

    void Start()
    {
        // Starts from the current count so cores lost before this script starts do not trigger a
        // shake.
        CoresRotti = gm.DestroyedCores;
        ShakeTimeElapsed = ShakeTime;
        Shaking = false;
        // The resting position is captured once; both shakes snap back to it, so anything that
        // moves the camera later is overridden when a shake ends.
        camerapos = transform.position;
        NormalShakeTimeElapsed = NormalShakeTime;
        NormalShakeDurationElapsed = NormalShakeDuration;
    }

    /// <summary>
    /// Offsets accumulate frame by frame rather than around a fixed point, so the camera drifts
    /// until the reset restores camerapos.
    /// </summary>
    void ShakeMe() 
    {
        if (Shaking)
        {
            // The shake timer counts down from ShakeTime and is refilled here so the next lost
            // core gets a full shake.
            if (ShakeTimeElapsed > 0)
            {//se risulta falso allora vuol dire che il timer è finito quindi bisogna ricentrare la camera
                Vector3 ShakeAdjustments = new Vector3(Random.Range(-ShakeAmount, ShakeAmount),
                                                              Random.Range(-ShakeAmount, ShakeAmount), 0);
                transform.position += ShakeAdjustments;
                ShakeTimeElapsed -= Time.deltaTime;
            }
            else
            {
                ShakeTimeElapsed = ShakeTime;
                Shaking = false;
                transform.position = camerapos; 
            }
        }
    }

    /// <summary>
    /// The idle shake is half the strength of the core-loss shake and waits NormalShakeTime plus a
    /// random extra before each burst.
    /// </summary>
    void OutOfContextShake() 
    {
        if (NormalShakeTimeElapsed < 0)
        {
            if(NormalShakeDurationElapsed > 0)
            {
                Vector3 ShakeAdjustments = new Vector3(Random.Range(-ShakeAmount/2, ShakeAmount/ 2),
                                                        Random.Range(-ShakeAmount/2, ShakeAmount/2), 0);
                transform.position += ShakeAdjustments;
                NormalShakeDurationElapsed -= Time.deltaTime;
            }
            else 
            {
                NormalShakeDurationElapsed = NormalShakeDuration;
                transform.position = camerapos;
                NormalShakeTimeElapsed = NormalShakeTime + Random.Range(0, NormalShakeRandomRange);
            }
        }
        else 
        {
            NormalShakeTimeElapsed -= Time.deltaTime;
        }
    }

    void Update()
    {
        // A rise in DestroyedCores starts one shake; several cores lost in one frame still give a
        // single shake.
        if(gm.DestroyedCores > CoresRotti)
        {
            CoresRotti = gm.DestroyedCores;
            Shaking = true;
        }
        // Both shakes can run in the same frame, and whichever ends first resets the position
        // under the other.
        ShakeMe();
        if (EnableOutOfContextShake)
            OutOfContextShake();
    }
}
