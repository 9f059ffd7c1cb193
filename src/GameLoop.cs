/*
 * Owns the single static GameState and runs the game's systems on it. Initialize builds the input
 * bindings and a projectile pool, then the world, player, camera and audio states in that order.
 * Update turns key and axis input into queued actions once per rendered frame. FixedUpdate
 * advances world, player, camera and audio in that order each physics step, so the camera follows
 * the position the player reached in the same step.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameLoop
{
    public static GameState state;

    public static void Initialize(Bootstrap bootstrap)
    {
        state = new GameState();

        state.generalData = bootstrap.generalData;
        state.debugData = bootstrap.debugData;
        state.dynamicObjectsParent = new GameObject("Dynamic Objects").GetComponent<Transform>();
        state.gui = bootstrap.gui;

        state.inputQueue = new List<InputAction>(4);
        // Entries that set only axis keep key at KeyCode.None, which is how Update tells axis
        // bindings from key bindings.
        state.inputBindings = new InputBinding[] {
            new InputBinding { key = KeyCode.Mouse0, action = InputAction.Shoot },
            new InputBinding { key = KeyCode.Alpha1, action = InputAction.MagicColorRed },
            new InputBinding { key = KeyCode.Alpha2, action = InputAction.MagicColorGreen },
            new InputBinding { key = KeyCode.Alpha3, action = InputAction.MagicColorBlue },
            new InputBinding { key = KeyCode.Mouse1, action = InputAction.MagicColorNext },
            new InputBinding { key = KeyCode.Mouse3, action = InputAction.MagicColorPrevious },
            new InputBinding { key = KeyCode.Mouse4, action = InputAction.MagicColorNext },
            new InputBinding { axis = "Mouse Wheel Up", action = InputAction.MagicColorNext },
            new InputBinding { axis = "Mouse Wheel Down", action = InputAction.MagicColorPrevious },
        };

        state.projectilePool = new Pool<ProjectileAspect>();
        // Twenty projectiles are made up front; the pool adds more when they run out.
        state.projectilePool.Initialize(20, state.generalData.projectilePrefab, state.dynamicObjectsParent);

        World.Initialize(ref state.world,
                         bootstrap.spawnTriggerRoot,
                         state.generalData,
                         state.dynamicObjectsParent,
                         bootstrap.levelEndTrigger);

        state.player = new PlayerState();
        Player.Initialize(ref state.player, bootstrap.playerAspect, state.generalData);

        state.camera = new CameraState();
        FollowCamera.Initialize(ref state.camera, state.generalData, bootstrap.cameraAspect);

        Audio.Initialize(ref state.audio, state.generalData, bootstrap.backgroundZoneTriggers, state.dynamicObjectsParent);
    }

    public static void Update()
    {
        for (int index = 0; index < state.inputBindings.Length; index++) {
            InputBinding binding = state.inputBindings[index];

            if (binding.key != KeyCode.None) {
                // GetKeyDown is true only in the frame of the press, so polling per frame catches
                // each press once.
                if (Input.GetKeyDown(binding.key)) {
                    state.inputQueue.Add(binding.action);
                }
            } else {
                // An axis binding queues its action in every frame its raw value is above 0.
                if (Input.GetAxisRaw(binding.axis) > 0.0f) {
                    state.inputQueue.Add(binding.action);
                }
            }
        }
    }

    public static void FixedUpdate()
    {
        World.FixedUpdate(ref state.world, ref state);
        Player.FixedUpdate(ref state.player, ref state);
        FollowCamera.FixedUpdate(ref state.camera, ref state.player, ref state.world);

        Audio.FixedUpdate(ref state.audio);
    }
}
