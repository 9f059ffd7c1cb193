// Stands in for Unity's scene and prefabs: builds in code what they would hold.
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;

public static class HostScene
{
    /// <summary>
    /// Clears the scene, then creates each object the game reads and hands them to a Bootstrap
    /// through its public fields. No game code runs here, only later inside PlayerLoop.RunFrame,
    /// and Program ignores the returned Bootstrap.
    /// </summary>
    public static Bootstrap Build(bool infiniteSpawning)
    {
        // Without this, objects, contacts, time and input left over from an earlier Build would
        // stay in the loop.
        PlayerLoop.NewScene();

        // A solid 1x1 box still gets contacts, because the loop needs only one box of a pair to be
        // a trigger.
        GameObject player = Body("Player", 0, 0, 1, 1, false);
        PlayerAspect playerAspect = player.AddComponent<PlayerAspect>();
        playerAspect.rigidbody = player.AddComponent<Rigidbody2D>();

        // The camera sits on a child object, so moving the body's rigidbody carries the camera
        // with it.
        GameObject cameraBody = new GameObject("Camera Body");
        CameraAspect cameraAspect = cameraBody.AddComponent<CameraAspect>();
        cameraAspect.rigidbody = cameraBody.AddComponent<Rigidbody2D>();
        GameObject cameraObject = new GameObject("Main Camera");
        cameraObject.transform.parent = cameraBody.transform;
        cameraAspect.camera = cameraObject.AddComponent<Camera>();
        cameraAspect.camera.orthographicSize = 5;
        // With size 5 and 800 by 600 pixels, the stub camera sees 2*5*800/600, about 13.33 units
        // across, and 10 units up.
        cameraAspect.camera.pixelWidth = 800;
        cameraAspect.camera.pixelHeight = 600;
        cameraAspect.shake = cameraObject.AddComponent<CameraShake>();

        GameObject spawnTriggerRoot = new GameObject("Spawn Triggers");
        // The trigger is 2 wide at x 6 and the player is 1 wide. Boxes overlap while their centres
        // are under (1+2)/2 = 1.5 apart, so the player reaches the trigger once past x 4.5.
        GameObject triggerObject = Body("Spawn Trigger", 6, 0, 2, 20, true);
        triggerObject.transform.parent = spawnTriggerRoot.transform;
        SpawnTrigger spawnTrigger = triggerObject.AddComponent<SpawnTrigger>();
        spawnTrigger.triggerBox = triggerObject.GetComponent<BoxCollider2D>();
        spawnTrigger.spawnEntries = new SpawnEntry[] {
            Entry(MagicColor.Red, 4, new Vector3(16, 4, 0)),
            Entry(MagicColor.Blue, 3, new Vector3(16, -4, 0)),
        };

        GeneralData generalData = new GeneralData();
        generalData.playerMoveSpeed = 5;
        generalData.playerHealth = 3;
        generalData.projectileSpeed = 20;
        generalData.projectilesPerColor = 4;
        generalData.colorRechargeDelayNonEmpty = 1;
        generalData.colorRechargeDelayEmpty = 2;
        generalData.colorRechargeDuration = 2;

        // WaveData is a struct, so each colour field below gets its own copy of these values.
        WaveData waveSettings = new WaveData { waveAmplitude = 1, waveFrequency = 1, translationSpeed = 3, enemyDensity = 4, enemyHealth = 2 };
        generalData.redWaveSettings = waveSettings;
        generalData.greenWaveSettings = waveSettings;
        generalData.blueWaveSettings = waveSettings;

        GameObject projectile = Body("Projectile", 0, 0, 0.5f, 0.5f, true);
        // Being inactive, it gets no messages from the loop and its box takes no part in contacts.
        // The stub's Instantiate copies activeSelf, so its copies also start inactive.
        projectile.SetActive(false);
        generalData.projectilePrefab = projectile.AddComponent<ProjectileAspect>();
        generalData.projectilePrefab.rigidbody = projectile.AddComponent<Rigidbody2D>();

        generalData.redEnemyPrefab = Enemy("Red Enemy");
        generalData.greenEnemyPrefab = Enemy("Green Enemy");
        generalData.blueEnemyPrefab = Enemy("Blue Enemy");

        // Blank placeholders for the art and sounds.
        generalData.targetingReticle = new Sprite { name = "targetingReticle" };
        generalData.audioMixer = new AudioMixer("SFX", "NPC", "Music");
        generalData.backgroundClips = new AudioClip[] { new AudioClip { name = "background0" }, new AudioClip { name = "background1" } };
        // GetFields returns the public fields, and each single AudioClip field gets a clip named
        // after itself, which is the name the stub speaker prints. backgroundClips is an array
        // rather than an AudioClip, so it is filled above instead.
        foreach (FieldInfo field in typeof(GeneralData).GetFields()) {
            if (field.FieldType == typeof(AudioClip)) {
                field.SetValue(generalData, new AudioClip { name = field.Name });
            }
        }

        GameObject bootstrapObject = new GameObject("Bootstrap");
        Bootstrap bootstrap = bootstrapObject.AddComponent<Bootstrap>();
        bootstrap.generalData = generalData;
        bootstrap.debugData = new DebugData { infiniteSpawning = infiniteSpawning };
        bootstrap.cameraAspect = cameraAspect;
        bootstrap.cameraShake = cameraAspect.shake;
        bootstrap.playerAspect = playerAspect;
        bootstrap.spawnTriggerRoot = spawnTriggerRoot.transform;
        // The zones are 10 wide and centred at x 0 and x 25, which leaves a gap from 5 to 20; the
        // level end sits at x 40.
        bootstrap.backgroundZoneTriggers = new TriggerZone[] {
            Body("Background Zone 0", 0, 0, 10, 20, true).AddComponent<TriggerZone>(),
            Body("Background Zone 1", 25, 0, 10, 20, true).AddComponent<TriggerZone>(),
        };
        bootstrap.levelEndTrigger = Body("Level End", 40, 0, 2, 20, true).AddComponent<TriggerZone>();
        // It is added after Bootstrap on the same object, and the loop visits components in the
        // order they were added. So in every pass, Bootstrap gets its message before
        // LateBootstrap.
        bootstrapObject.AddComponent<LateBootstrap>();

        return bootstrap;
    }

    /// <summary>
    /// Creates a root object at (x, y) with a box collider of the given size; callers add
    /// components or a parent afterwards.
    /// </summary>
    static GameObject Body(string name, float x, float y, float width, float height, bool isTrigger)
    {
        GameObject body = new GameObject(name);
        body.transform.position = new Vector3(x, y, 0);

        BoxCollider2D box = body.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = isTrigger;

        return body;
    }

    /// <summary>
    /// The location object is named from the enum, as in "Red Spawn Location", and the SpawnEntry
    /// keeps its SpawnLocation.
    /// </summary>
    static SpawnEntry Entry(MagicColor magicColor, int enemyCount, Vector3 position)
    {
        GameObject location = new GameObject(magicColor + " Spawn Location");
        location.transform.position = position;

        return new SpawnEntry { magicColor = magicColor, enemyCount = enemyCount, location = location.AddComponent<SpawnLocation>() };
    }

    /// <summary>
    /// Each enemy prefab is a 1x1 trigger box, inactive so the loop ignores it, with the rigidbody
    /// and sprite renderer set on its EnemyAspect.
    /// </summary>
    static EnemyAspect Enemy(string name)
    {
        GameObject enemy = Body(name, 0, 0, 1, 1, true);
        enemy.SetActive(false);

        EnemyAspect aspect = enemy.AddComponent<EnemyAspect>();
        aspect.rigidbody = enemy.AddComponent<Rigidbody2D>();
        aspect.renderer = enemy.AddComponent<SpriteRenderer>();

        return aspect;
    }
}
