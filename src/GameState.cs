/*
 * Gathers the whole game's state into one struct, along with the input types. Player's methods
 * take it by ref, so their changes to nested structs such as world and player reach the caller
 * rather than a copy. An InputBinding pairs a key or axis with the InputAction it queues.
 */
using System.Collections.Generic;
using UnityEngine;

public struct GameState
{
    public GeneralData generalData;
    public DebugData debugData;
    public Transform dynamicObjectsParent;
    public GUI gui;

    public List<InputAction> inputQueue;
    public InputBinding[] inputBindings;

    public Pool<ProjectileAspect> projectilePool;

    public WorldState world;
    public PlayerState player;
    public CameraState camera;
    public AudioState audio;
}

public enum InputAction
{
    Shoot,
    MagicColorRed,
    MagicColorGreen,
    MagicColorBlue,
    MagicColorNext,
    MagicColorPrevious,
}

public struct InputBinding
{
    public KeyCode key;
    public string axis;
    public InputAction action;
}

public struct CameraState
{
    public CameraAspect aspect;
    public Transform reticle;
}
