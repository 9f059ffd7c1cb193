/*
 * Builds a targeting reticle sprite under the camera rigidbody. Each fixed step it moves the
 * camera body to the player, places the reticle at the mouse's world point and publishes the three
 * world color values as global shader floats.
 */
using UnityEngine;

public static class FollowCamera
{
    public static void Initialize(ref CameraState state,
                                  GeneralData generalData,
                                  CameraAspect aspect)
    {
        state.aspect = aspect;

        GameObject reticleObject = new GameObject("Reticle");

        Transform reticle = reticleObject.GetComponent<Transform>();
        SpriteRenderer reticleSprite = reticleObject.AddComponent<SpriteRenderer>();

        reticle.parent = state.aspect.rigidbody.transform;

        reticleSprite.sprite = generalData.targetingReticle;

        state.reticle = reticle;

        // Shake stays off until something enables it with a duration.
        state.aspect.shake.enabled = false;
    }

    public static void FixedUpdate(ref CameraState state, ref PlayerState player, ref WorldState world)
    {
        state.aspect.rigidbody.MovePosition(player.aspect.rigidbody.position);

        Vector2 mousePos = Input.mousePosition;
        // Converting to a Vector2 drops the depth, so the reticle sits at world z 0.
        Vector2 reticlePos = state.aspect.camera.ScreenToWorldPoint(mousePos);

        state.reticle.position = reticlePos;

        Shader.SetGlobalFloat("_WorldRed", world.r.value);
        Shader.SetGlobalFloat("_WorldGreen", world.g.value);
        Shader.SetGlobalFloat("_WorldBlue", world.b.value);
    }
}
