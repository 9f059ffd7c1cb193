/*
 * Holds the scene references the game needs and, on Awake, hands itself to GameLoop.Initialize,
 * which builds all game state from these fields.
 */
using UnityEngine;

// This is the game entry point
public class Bootstrap : MonoBehaviour
{
    public GeneralData generalData;
    public DebugData debugData;
    public CameraAspect cameraAspect;
    public CameraShake cameraShake;
    public PlayerAspect playerAspect;
    public Transform spawnTriggerRoot;
    public TriggerZone[] backgroundZoneTriggers;
    public TriggerZone levelEndTrigger;
    public GUI gui;

    void Awake()
    {
        GameLoop.Initialize(this);
    }
}
