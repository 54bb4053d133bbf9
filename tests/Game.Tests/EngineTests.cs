using System.Collections;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene and one clock for the whole process: tests that drive it must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EngineTests
{
    public EngineTests()
    {
        // xUnit builds this class anew for every fact, so each test starts from what
        // EngineLoop.Reset leaves, not from the previous test's objects or clock.
        EngineLoop.Reset();
    }

    /// <summary>
    /// Compares by the length of the difference vector, so eps bounds the straight-line distance
    /// rather than each component separately.
    /// </summary>
    private static void Near(Vector3 expected, Vector3 actual, float eps = 1e-3f)
    {
        Assert.True((expected - actual).magnitude < eps, $"expected {expected} got {actual}");
    }

    [Fact]
    public void SplineStepsThroughEveryKey()
    {
        C3DSpline spline = new C3DSpline();
        Vector3[] keys = { new Vector3(0, 0, 0), new Vector3(10, 0, 0), new Vector3(10, 10, 5) };
        spline.SetUpSpline(keys, new[] { 4, 4, 0 }, 3, 1f);
        // The first key lasts 4 frames, so its first three steps return 0.
        for (int i = 0; i < 3; i++) Assert.Equal(0, spline.Step());
        Assert.Equal(0, spline.Step()); // frame 4: the second key begins
        Near(keys[1], spline.GetNowXYZ());
        int result = 0;
        // Steps until Step reports a non-zero result, at most 10 times; the second key's 4 frames
        // run out well within that, and Step returns 1 on reaching the last key.
        for (int i = 0; i < 10 && result == 0; i++) result = spline.Step();
        Assert.Equal(1, result);
        Near(keys[2], spline.GetNowXYZ());
    }

    [Fact]
    public void MatrixFromScaleRotationMoveInvertsBack()
    {
        // Scale (2,1,3), three rotation angles and a move (5,-2,7); the inverse must undo all
        // three together, so the point must come back unchanged.
        mg_calc.mgvu0CreateMatrixSRT(out Matrix4x4 m, new Vector3(2, 1, 3), new Vector3(0.3f, 1.1f, -0.4f), new Vector3(5, -2, 7));
        mg_calc.mgInverseMatrix(out Matrix4x4 inv, m);
        Vector3 p = new Vector3(1.5f, -4f, 0.25f);
        mg_calc.mgApplyMatrixW1(out Vector3 moved, m, p);
        mg_calc.mgApplyMatrixW1(out Vector3 back, inv, moved);
        Near(p, back);
        mg_calc.mgMulMatrix(out Matrix4x4 id, m, inv);
        // The product of m and its inverse is checked element by element against identity to 4
        // decimal places, through Matrix4x4's 0 to 15 indexer.
        for (int i = 0; i < 16; i++) Assert.Equal(Matrix4x4.identity[i], id[i], 4);
    }

    [Fact]
    public void YawTurnsForwardToTheRight()
    {
        // the engine's frame is left-handed: a quarter turn about y takes +z (forward) to +x (right)
        mg_calc.mgRotMatrixY(out Matrix4x4 m, Mathf.PI / 2f);
        mg_calc.mgApplyMatrixW0(out Vector3 v, m, Vector3.forward);
        Near(Vector3.right, v);
    }

    [Fact]
    public void BillboardTakesTheMainCameraYaw()
    {
        GameObject cam = new GameObject("cam");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        // The camera is pitched 20 degrees and yawed 70.
        cam.transform.rotation = Quaternion.Euler(20f, 70f, 0f);
        GameObject board = new GameObject("board", typeof(Billboard_RotationY));
        EngineLoop.Step();
        Vector3 e = board.transform.rotation.eulerAngles;
        Assert.Equal(0f, e.x, 3);
        // The board keeps only the camera's yaw, turned half round: 70 + 180 = 250, with pitch and
        // roll dropped to 0.
        Assert.Equal(250f, e.y, 3);
        Assert.Equal(0f, e.z, 3);
        Object.DestroyImmediate(cam);
        Object.DestroyImmediate(board);
    }

    [Fact]
    public void FollowerCopiesTheTargetAfterItsUpdate()
    {
        GameObject cam = new GameObject("cam");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.transform.rotation = Quaternion.Euler(0f, 30f, 0f);
        // the target turns in Update (lookAtCamera), the follower copies it in LateUpdate of the same frame
        GameObject parent = new GameObject("parent");
        parent.transform.position = new Vector3(1, 2, 3);
        parent.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        GameObject target = new GameObject("target");
        target.transform.parent = parent.transform;
        target.transform.localPosition = new Vector3(0, 0, 2);
        EffectController fx = target.AddComponent<EffectController>();
        fx.lookAtCamera = true;
        // The parent's 90 degree yaw takes local (0,0,2) to world +x, so the target sits at
        // (1,2,3) + (2,0,0) = (3,2,3).
        Near(new Vector3(3, 2, 3), target.transform.position);
        Compliance follower = new GameObject("follower").AddComponent<Compliance>();
        follower.target = target.transform;
        follower.offset_rotation = Quaternion.identity;
        follower.offset_position = new Vector3(0, 1, 0);
        EngineLoop.Step();
        // With lookAtCamera on, the target faces away from the camera: its forward is the camera's
        // forward negated.
        Near(-cam.transform.forward, target.transform.forward);
        Near(target.transform.forward, follower.transform.forward);
        // The target at (3,2,3) plus the (0,1,0) offset gives (3,3,3); the target is turned only
        // about y, so its up is world up.
        Near(new Vector3(3, 3, 3), follower.transform.position);
        Object.DestroyImmediate(cam);
        Object.DestroyImmediate(parent);
        Object.DestroyImmediate(follower.gameObject);
    }

    /// <summary>
    /// Counts OnDestroyInner calls, so the test can show the effect's self-destroy runs it exactly
    /// once.
    /// </summary>
    private class DestroyProbe : GameInputEvent
    {
        public int destroyed;
        protected override void OnDestroyInner() { destroyed++; }
    }

    [Fact]
    public void EffectWaitsItsDelayPlaysThenDestroysItself()
    {
        GameObject go = new GameObject("effect");
        EffectController fx = go.AddComponent<EffectController>();
        Animation anim = go.GetComponent<Animation>(); // added first, as the controller requires it
        Assert.NotNull(anim);
        AnimationClip clip = new AnimationClip { name = "fx", length = 0.5f };
        anim.AddClip(clip, "fx");
        fx.delayTime = 0.25f;
        fx.autoDestroy = true;
        DestroyProbe probe = go.AddComponent<DestroyProbe>();
        EngineLoop.Step(0.125f); // Start arms the delay
        Assert.False(anim.isPlaying);
        EngineLoop.Step(0.125f); // the delay runs out: Play
        Assert.True(anim.isPlaying);
        // Three more 0.125 s steps put 0.375 s into the 0.5 s clip, so the object must still
        // exist.
        for (int i = 0; i < 3; i++) EngineLoop.Step(0.125f);
        Assert.True(go);
        EngineLoop.Step(0.125f); // the clip is over: destroyed at the end of the frame
        Assert.False(go);
        Assert.Equal(1, probe.destroyed);
    }

    [Fact]
    public void PrefabInstancesAreCopiesLaidOutInColumns()
    {
        GameObject prefab = new GameObject("ball");
        new GameObject("child").transform.parent = prefab.transform;
        prefab.AddComponent<Compliance>().target = prefab.transform.GetChild(0);
        // The prefab is left inactive, and the assert below shows instancing leaves it so while
        // the copy is active.
        prefab.SetActive(false);
        RequestObjectInstance spawner = new GameObject("spawner").AddComponent<RequestObjectInstance>();
        spawner.prefab = prefab.transform;
        EngineLoop.Step();
        Transform[] made = spawner.GetComponentsInChildren<Transform>();
        Assert.Single(made); // the copies are roots, not under the spawner
        GameObject first = GameObject.Find("ball(Clone)");
        Assert.NotNull(first);
        Assert.True(first.activeInHierarchy);
        Assert.Equal(1, first.transform.childCount);
        Assert.NotSame(prefab.transform.GetChild(0), first.transform.GetChild(0));
        Assert.Same(first.transform.GetChild(0), first.GetComponent<Compliance>().target); // references inside the copy point into the copy
        Near(new Vector3(-160, -260, 500), first.transform.position);
        Assert.False(prefab.activeSelf);
        // The copies are roots, so destroying the spawner alone would not remove them; each is
        // matched by name and destroyed here.
        foreach (GameObject root in EngineLoop.Roots())
            if (root.name == "ball(Clone)" || root == prefab || root == spawner.gameObject) Object.DestroyImmediate(root);
    }

    [Fact]
    public void GroundRayHitsOnlyGroundLayersInTheTree()
    {
        GameObject ground = new GameObject("ground");
        // The test's name counts this layer as ground, while the roof stays on layer 0.
        ground.layer = 22;
        BoxCollider box = ground.AddComponent<BoxCollider>();
        box.size = new Vector3(10, 1, 10);
        ground.transform.position = new Vector3(0, -0.5f, 0); // top face at y = 0
        GameObject roof = new GameObject("roof"); // layer 0: not ground
        roof.AddComponent<BoxCollider>().size = new Vector3(10, 0.2f, 10);
        roof.transform.position = new Vector3(0, 1f, 0);
        Assert.Equal(0f, FieldUtility.GetGroundHeight(new Vector3(1, 0.5f, 1)), 4);
        // x = 20 lies outside the 10-wide box, which spans -5 to 5, so no hit is reported as
        // negative infinity.
        Assert.Equal(float.NegativeInfinity, FieldUtility.GetGroundHeight(new Vector3(20, 0.5f, 1)));
        Object.DestroyImmediate(ground);
        // With the ground gone, the layer 0 roof still over (1,1) yields no height.
        Assert.Equal(float.NegativeInfinity, FieldUtility.GetGroundHeight(new Vector3(1, 0.5f, 1)));
        Object.DestroyImmediate(roof);
    }

    [Fact]
    public void ChangeSceneBuildsTheRegisteredLevelAndKeepsWhatMustStay()
    {
        // Registers a builder under the level name, so loading that name creates the field-ground
        // object.
        SceneRegistry.Register("EngineTestField", () => new GameObject("field-ground"));
        GameObject kept = new GameObject("kept");
        // Marked to survive the load, unlike old, which the load destroys.
        Object.DontDestroyOnLoad(kept);
        GameObject old = new GameObject("old");
        TestChangeScene changer = old.AddComponent<TestChangeScene>();
        changer.changeSceneName = "EngineTestField";
        changer.ChangeScene();
        Assert.True(old); // the level loads at the start of the next frame
        EngineLoop.Step();
        Assert.False(old);
        Assert.True(kept);
        Assert.NotNull(GameObject.Find("field-ground"));
        Assert.Equal("EngineTestField", Application.loadedLevelName);
        Object.DestroyImmediate(kept);
        Object.DestroyImmediate(GameObject.Find("field-ground"));
    }

    [Fact]
    public void MessagesReachPrivateMethodsByName()
    {
        // Console output is captured to read what HelloAgain prints, and restored in finally so a
        // failing assert still gives later tests the real console.
        System.IO.StringWriter log = new System.IO.StringWriter();
        System.IO.TextWriter was = System.Console.Out;
        System.Console.SetOut(log);
        try
        {
            HelloAgain hello = new GameObject("hello").AddComponent<HelloAgain>();
            hello.SendMessage("PrintAgain");
            // DontRequireReceiver makes a message with no matching method pass silently instead of
            // failing.
            hello.SendMessage("NoSuchMethod", SendMessageOptions.DontRequireReceiver);
            Assert.Equal("Hello,Again", log.ToString().Trim());
            hello.Invoke("Print", 0.5f);
            EngineLoop.Step(0.25f);
            // The first 0.25 s step is short of the 0.5 s delay; matching "Hello" plus a newline
            // keeps the earlier "Hello,Again" from counting.
            Assert.DoesNotContain("Hello" + System.Environment.NewLine, log.ToString());
            EngineLoop.Step(0.25f);
            Assert.Contains("Hello" + System.Environment.NewLine, log.ToString());
            Object.DestroyImmediate(hello.gameObject);
        }
        finally
        {
            System.Console.SetOut(was);
        }
    }

    [Fact]
    public void ViewportFramesTwoWorldPointsOfTheMainCamera()
    {
        Screen.SetResolution(960, 640, false);
        GameObject eye = new GameObject("eye");
        eye.tag = "MainCamera";
        Camera main = eye.AddComponent<Camera>();
        main.fieldOfView = 60f;
        // For a 60 degree view, 10·tan(30°) is the half height at z = 10, and half of it is taken.
        float half = 10f * Mathf.Tan(30f * Mathf.Deg2Rad) * 0.5f; // half the view's half height at z = 10
        GameObject corner1 = new GameObject("tl"), corner2 = new GameObject("br");
        // At aspect 960/640 = 1.5 the half width is 1.5 times the half height, so the corners fall
        // halfway to each screen edge, framing the middle half: x and y from 0.25, size 0.5.
        corner1.transform.position = new Vector3(-half * 1.5f, half, 10f);
        corner2.transform.position = new Vector3(half * 1.5f, -half, 10f);
        UIViewport view = new GameObject("sub").AddComponent<UIViewport>();
        view.topLeft = corner1.transform;
        view.bottomRight = corner2.transform;
        view.fullSize = 4f;
        EngineLoop.Step();
        Rect r = view.camera.rect;
        Assert.Equal(0.25f, r.x, 3);
        Assert.Equal(0.25f, r.y, 3);
        Assert.Equal(0.5f, r.width, 3);
        Assert.Equal(0.5f, r.height, 3);
        // The expected 2 is fullSize 4 times the rect's 0.5 height.
        Assert.Equal(2f, view.camera.orthographicSize, 3);
    }

    [Fact]
    public void HeldMouseDrivesThePlayerOverTheTerrainMesh()
    {
        Screen.SetResolution(960, 640, false);
        Mesh slope = new Mesh();
        slope.vertices = new[] { new Vector3(-50, -5, -50), new Vector3(50, -5, -50), new Vector3(-50, 5, 50), new Vector3(50, 5, 50) };
        slope.triangles = new[] { 0, 2, 1, 1, 2, 3 }; // ground height is z / 10
        new GameObject("terrain").AddComponent<MeshCollider>().sharedMesh = slope;
        ControlPlayer player = new GameObject("player").AddComponent<ControlPlayer>();
        player.transform.position = new Vector3(0, 3, 0);
        EngineLoop.Step();
        // Started at y 3 above z 0, where the slope is at height 0, the player is put one unit
        // above the ground.
        Near(new Vector3(0, 1, 0), player.transform.position); // no input: stays, set on the ground
        // x 480 is the middle of the 960-wide screen, so the hold should add no sideways move,
        // which the x assert checks.
        Input.FeedMouse(new Vector3(480, 600, 0), 0, true); // held in the upper half: forward
        for (int i = 0; i < 10; i++) EngineLoop.Step();
        Vector3 p = player.transform.position;
        Assert.True(p.z > 0.4f, $"moved to {p}");
        Assert.Equal(0f, p.x, 3);
        // After moving, y still tracks the slope: z/10 plus the one unit it stands above the
        // ground.
        Assert.Equal(p.z / 10f + 1f, p.y, 3);
    }

    // An emitter repeating every 3 frames (rep_rand 0) bursts on its first frame, then on every
    // third: one particle each on frames 1, 4 and 7.
    [Fact]
    public void RepeatingEmitterBurstsEveryRepFrame()
    {
        CEffect[] eff = new CEffect[10];
        // Ten slots leave room for the three particles the test expects.
        for (int i = 0; i < eff.Length; i++) eff[i] = new CEffect();
        CEffectCtrl ctrl = new CEffectCtrl();
        // The controller is marked used and set repeating, one particle a burst, before Run starts
        // it.
        ctrl.SetUsed(true);
        ctrl.repeat = true;
        ctrl.rep_frame = 3;
        ctrl.num = 1;
        ctrl.Run();
        // Seven Ctrl calls are frames 1 to 7, each one handing the controller the whole pool.
        for (int f = 0; f < 7; f++) ctrl.Ctrl(eff, eff.Length);
        int live = 0;
        // A set flag marks a slot holding a live particle.
        foreach (CEffect e in eff) if (e.GetFlag()) live++;
        Assert.Equal(3, live);
    }
}
