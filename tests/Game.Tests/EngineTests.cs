using UnityEngine;
using Xunit;

// The engine stand-in is one static world: test classes must not step it at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EngineTests
{
    [Fact]
    public void BlinkClosesTheEyeAfterItsTickAndOpensItAgain()
    {
        GameObject go = new GameObject("eye");
        go.SetActive(false);
        Blink blink = go.AddComponent<Blink>();
        blink.mat = new Material(Shader.Find("Standard"));
        go.SetActive(true);
        Vector2 closed = new Vector2(0.25f, 0f);
        Assert.Equal(Vector2.zero, blink.mat.GetTextureOffset("_MainTex"));

        int frames = 0;
        while (blink.mat.GetTextureOffset("_MainTex") != closed && frames < 120)
        {
            Engine.Step();
            frames++;
        }
        Assert.True(frames >= 30 && frames < 120);

        for (int i = 0; i < 4; i++)
        {
            Engine.Step();
        }
        Assert.Equal(Vector2.zero, blink.mat.GetTextureOffset("_MainTex"));
        Object.DestroyImmediate(go);
    }
}
