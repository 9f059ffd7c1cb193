/*
 * Runs the player's fixed step. While health is above zero, it moves by the raw axes and applies
 * queued actions (shooting and colour choice); in every step it then moves projectiles and
 * resolves their hits, takes damage from entering enemies and checks the level end. A shot spends
 * part of the selected colour's meter in WorldState and takes a projectile from the pool, which is
 * released on a hit or once out of view. Each trigger list read here is cleared after use, so each
 * event counts once.
 */
using System.Collections.Generic;
using UnityEngine;

public struct PlayerState
{
    public PlayerAspect aspect;
    public float health;
    public MagicColor selectedColor;
    public List<ProjectileState> projectiles;
}

public struct ProjectileState
{
    public ProjectileAspect aspect;
    public MagicColor magicColor;
    public Vector2 direction;
}

public static class Player
{
    /// <summary>
    /// Duration given to the camera shake on each hit.
    /// </summary>
    private const float HitShakeDuration = 0.25f;
    // Lets projectilesPerColor shots drain a full colour despite float rounding.
    private const float EnergyTolerance = 0.0001f;

    /// <summary>
    /// Must run before FixedUpdate, which needs aspect and the projectile list; health starts at
    /// playerHealth, which is 3 in the host scene.
    /// </summary>
    public static void Initialize(ref PlayerState state, PlayerAspect aspect, GeneralData generalData)
    {
        state.aspect = aspect;
        state.health = generalData.playerHealth;
        state.selectedColor = MagicColor.Red;
        state.projectiles = new List<ProjectileState>(20);
    }

    public static void FixedUpdate(ref PlayerState state, ref GameState gameState)
    {
        GeneralData generalData = gameState.generalData;
        Rigidbody2D body = state.aspect.rigidbody;

        if (state.health > 0) {
            // Normalizing keeps diagonals from being faster: input (1, 1) becomes about (0.71,
            // 0.71), and at speed 5 a step covers 5 times fixedDeltaTime.
            Vector2 move = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical")).normalized;
            body.MovePosition(body.position + move * generalData.playerMoveSpeed * Time.fixedDeltaTime);

            // Actions apply in queue order, so a colour change followed by Shoot fires the new
            // colour.
            for (int index = 0; index < gameState.inputQueue.Count; index++) {
                switch (gameState.inputQueue[index]) {
                    case InputAction.Shoot:
                        Shoot(ref state, ref gameState);
                        break;
                    case InputAction.MagicColorRed:
                        state.selectedColor = MagicColor.Red;
                        break;
                    case InputAction.MagicColorGreen:
                        state.selectedColor = MagicColor.Green;
                        break;
                    case InputAction.MagicColorBlue:
                        state.selectedColor = MagicColor.Blue;
                        break;
                    case InputAction.MagicColorNext:
                        state.selectedColor = (MagicColor)(((int)state.selectedColor + 1) % 3);
                        break;
                    case InputAction.MagicColorPrevious:
                        // Adding 2 modulo 3 steps back by one without a negative remainder: Red
                        // (0) gives 2, which is Blue.
                        state.selectedColor = (MagicColor)(((int)state.selectedColor + 2) % 3);
                        break;
                }
            }
        }

        // A dead player's actions are dropped too.
        gameState.inputQueue.Clear();

        // Projectiles keep flying, and are still released, after the player dies.
        UpdateProjectiles(ref state, ref gameState);

        AudioSource sfx = gameState.audio.sfxSource;

        for (int index = 0; index < state.aspect.triggerEvents.Count; index++) {
            // Each enemy collider that entered costs one health, so two in one step cost two; once
            // health reaches zero, further events do nothing.
            if (state.health > 0 && state.aspect.triggerEvents[index].GetComponentInParent<EnemyAspect>() != null) {
                state.health -= 1;
                sfx.PlayOneShot(generalData.playerHit);

                CameraShake shake = gameState.camera.aspect.shake;
                shake.shakeDuration = HitShakeDuration;
                shake.enabled = true;

                // The lose sound plays on the hit that takes health to zero or below.
                if (state.health <= 0) {
                    sfx.PlayOneShot(generalData.gameLose);
                }
            }
        }
        state.aspect.triggerEvents.Clear();

        TriggerZone levelEnd = gameState.world.levelEndTrigger;
        for (int index = 0; index < levelEnd.triggerEvents.Count; index++) {
            // IsChildOf counts the transform itself, so a box on the player object or on any child
            // of it wins.
            if (levelEnd.triggerEvents[index].transform.IsChildOf(state.aspect.transform)) {
                sfx.PlayOneShot(generalData.gameWin);
                // The win sound plays at most once per step.
                break;
            }
        }
        levelEnd.triggerEvents.Clear();
    }

    static void Shoot(ref PlayerState state, ref GameState gameState)
    {
        GeneralData generalData = gameState.generalData;
        ref ColorState color = ref GetColor(ref gameState.world, state.selectedColor);
        // With 4 shots per colour the cost is 0.25; from a value of 1, four shots reach 0 and a
        // fifth plays the whiff.
        float cost = 1.0f / generalData.projectilesPerColor;

        // The tolerance lets a value a hair under the cost, such as 0.2499999 against 0.25, still
        // pay for a shot.
        if (color.value + EnergyTolerance < cost) {
            gameState.audio.sfxSource.PlayOneShot(generalData.projectileWhiff);
            return;
        }

        // A drained colour reads exactly 0, which World.UpdateColor's empty delay compares.
        color.value -= cost;
        if (color.value < EnergyTolerance) {
            color.value = 0;
        }
        color.lastUsedTime = Time.fixedTime;

        ProjectileState projectile = new ProjectileState();
        projectile.aspect = gameState.projectilePool.GetFree();
        projectile.magicColor = state.selectedColor;

        Vector2 origin = state.aspect.rigidbody.position;
        Vector2 target = gameState.camera.reticle.position;
        projectile.direction = (target - origin).normalized;

        // The projectile is moved to the player before it is shown.
        projectile.aspect.rigidbody.MovePosition(origin);
        projectile.aspect.gameObject.SetActive(true);
        state.projectiles.Add(projectile);

        gameState.audio.sfxSource.PlayOneShot(GetShootClip(state.selectedColor, generalData));
    }

    static void UpdateProjectiles(ref PlayerState state, ref GameState gameState)
    {
        GeneralData generalData = gameState.generalData;
        Camera mainCamera = gameState.camera.aspect.camera;

        // Walking backwards lets RemoveAt drop the current projectile without skipping the next
        // one.
        for (int index = state.projectiles.Count - 1; index >= 0; index--) {
            ProjectileState projectile = state.projectiles[index];
            Rigidbody2D body = projectile.aspect.rigidbody;
            bool hit = false;

            for (int eventIndex = 0; eventIndex < projectile.aspect.triggerEvents.Count && !hit; eventIndex++) {
                EnemyAspect enemy = projectile.aspect.triggerEvents[eventIndex].GetComponentInParent<EnemyAspect>();

                // Only a positive result from DamageEnemy counts as a hit; otherwise the
                // projectile flies on and the next event is tried.
                if (enemy != null && World.DamageEnemy(ref gameState.world, enemy, 1, projectile.magicColor) > 0) {
                    gameState.audio.sfxSource.PlayOneShot(generalData.projectileHit);
                    hit = true;
                }
            }
            // Cleared every step so that each event is handled once.
            projectile.aspect.triggerEvents.Clear();

            body.MovePosition(body.position + projectile.direction * generalData.projectileSpeed * Time.fixedDeltaTime);

            // Out of view past the same bound World uses: 0.75 from the viewport centre.
            Vector2 viewportOffset = (Vector2)mainCamera.WorldToViewportPoint(body.position) - new Vector2(0.5f, 0.5f);

            // 0.5625 is 0.75 squared, so comparing squared lengths needs no root; an offset of
            // (0.75, 0) already counts as out.
            if (hit || viewportOffset.sqrMagnitude >= 0.5625f) {
                gameState.projectilePool.Release(projectile.aspect);
                state.projectiles.RemoveAt(index);
            }
        }
    }

    /// <summary>
    /// Returns a ref into the world, so Shoot's changes land in WorldState itself; any colour other
    /// than Green or Blue gives red.
    /// </summary>
    static ref ColorState GetColor(ref WorldState world, MagicColor magicColor)
    {
        switch (magicColor) {
            case MagicColor.Green:
                return ref world.g;
            case MagicColor.Blue:
                return ref world.b;
        }

        return ref world.r;
    }

    /// <summary>
    /// Uses the same fallback as GetColor: red for anything but Green or Blue.
    /// </summary>
    static AudioClip GetShootClip(MagicColor magicColor, GeneralData generalData)
    {
        switch (magicColor) {
            case MagicColor.Green:
                return generalData.projectileShootGreen;
            case MagicColor.Blue:
                return generalData.projectileShootBlue;
        }

        return generalData.projectileShootRed;
    }
}
