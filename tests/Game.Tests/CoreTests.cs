using UnityEngine;
using Xunit;

public class CoreTests
{
    [Fact]
    public void SkyDomeFollowsItsTargetOnTheGroundAfterTheFrame()
    {
        GameObject target = new GameObject("camera");
        target.transform.position = new Vector3(120f, 35f, -40f);
        GameObject sky = new GameObject("sky");
        SkyDome dome = sky.AddComponent<SkyDome>();
        dome.followTarget = target.transform;

        EngineLoop.Step();                  // Start registers the dome's late update
        LatestUpdateEngine.LateUpdate();

        Assert.Equal(new Vector3(120f, 0f, -40f), sky.transform.position);
        Object.Destroy(sky);
        EngineLoop.Step();
    }

    [Fact]
    public void BridgeSquareHoldsOnlyPointsOnTheBridge()
    {
        Vector3[] square = new Vector3[4];
        dq_wind_forUnity.tkCreateSquareFromSegment(square, new[] { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 100f) }, 20f);
        Vector3[] half = { square[0], square[1], square[2] };

        Assert.True(dq_wind_forUnity.tkInTriangleY(new Vector3(5f, 30f, 40f), half) || dq_wind_forUnity.tkInTriangleY(new Vector3(5f, 30f, 40f), new[] { square[2], square[3], square[0] }));
        Assert.False(dq_wind_forUnity.tkInTriangleY(new Vector3(15f, 0f, 40f), half) || dq_wind_forUnity.tkInTriangleY(new Vector3(15f, 0f, 40f), new[] { square[2], square[3], square[0] }));
        Assert.Equal(7f, dq_wind_forUnity.tkPerpendicularLength(Vector3.zero, new Vector3(0f, 0f, 100f), new Vector3(7f, 0f, 30f)), 3);
    }
}
