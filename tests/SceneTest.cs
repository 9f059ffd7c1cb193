using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on the host's scene after its first frame, with the speaker's lines captured.
public abstract class SceneTest
{
    protected readonly StringWriter speaker = new StringWriter();
    protected Bootstrap bootstrap;

    protected SceneTest()
    {
        Console.SetOut(speaker);
        Start(false);
    }

    protected void Start(bool infiniteSpawning)
    {
        bootstrap = HostScene.Build(infiniteSpawning);
        PlayerLoop.RunFrame();
    }

    protected static ref GameState State => ref GameLoop.state;

    protected static void Frames(int count)
    {
        for (int frame = 0; frame < count; frame++) {
            PlayerLoop.RunFrame();
        }
    }

    protected static void Walk(float x, float y, int frames)
    {
        Input.SetAxis("Horizontal", x);
        Input.SetAxis("Vertical", y);
        Frames(frames);
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
    }

    // The key is queued in one frame and acted on in the next.
    protected static void Press(KeyCode key)
    {
        Input.PressKey(key);
        Frames(2);
    }

    protected static void AssertNear(Vector2 expected, Vector2 actual)
    {
        Assert.True((expected - actual).magnitude < 0.001f, $"expected ({expected.x}, {expected.y}), got ({actual.x}, {actual.y})");
    }
}
