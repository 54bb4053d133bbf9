using UnityEngine;
using Xunit;

public class Core2Tests
{
    private static Matrix4x4 Rows(Vector4 r0, Vector4 r1, Vector4 r2, Vector4 r3)
    {
        Matrix4x4 m = new Matrix4x4();
        m.m00 = r0.x; m.m01 = r0.y; m.m02 = r0.z; m.m03 = r0.w;
        m.m10 = r1.x; m.m11 = r1.y; m.m12 = r1.z; m.m13 = r1.w;
        m.m20 = r2.x; m.m21 = r2.y; m.m22 = r2.z; m.m23 = r2.w;
        m.m30 = r3.x; m.m31 = r3.y; m.m32 = r3.z; m.m33 = r3.w;
        return m;
    }

    // Vector-unit transform: inverting a scale-by-2 with translation (1,2,3), then taking a world
    // point back into local space with it.
    [Fact]
    public void InverseTransformTakesAPointBackToLocalSpace()
    {
        Matrix4x4 m = Rows(new Vector4(2, 0, 0, 0), new Vector4(0, 2, 0, 0), new Vector4(0, 0, 2, 0), new Vector4(1, 2, 3, 1));
        Matrix4x4 inv;
        float det = sollarex_vct.InversMatrix(out inv, ref m);

        Assert.Equal(8f, det, 4);
        Assert.Equal(0.5f, inv.m00, 4);
        Assert.Equal(0.5f, inv.m11, 4);
        Assert.Equal(0.5f, inv.m22, 4);
        Assert.Equal(-0.5f, inv.m30, 4);
        Assert.Equal(-1f, inv.m31, 4);
        Assert.Equal(-1.5f, inv.m32, 4);
        Assert.Equal(1f, inv.m33, 4);

        // World (5,6,7) is local ((5-1)/2, (6-2)/2, (7-3)/2) = (2,2,2), as a position (w = 1).
        sceVu0FVECTOR local;
        sollarex_vct.LocalVector1(out local, ref m, ref inv, new sceVu0FVECTOR(5, 6, 7, 1));
        Assert.Equal(2f, local.x, 4);
        Assert.Equal(2f, local.y, 4);
        Assert.Equal(2f, local.z, 4);
        Assert.Equal(1f, local.w, 4);
    }

    [Fact]
    public void SingularMatrixGivesZeroDeterminantAndZeroMatrix()
    {
        Matrix4x4 m = Rows(new Vector4(1, 0, 0, 0), new Vector4(2, 0, 0, 0), new Vector4(0, 0, 1, 0), new Vector4(0, 0, 0, 1));
        Matrix4x4 inv;
        Assert.Equal(0f, sollarex_vct.InversMatrix(out inv, ref m));
        Assert.Equal(0f, inv.m00);
        Assert.Equal(0f, inv.m33);
    }

    // (0,0,0),(1,0,0),(0,1,0) scaled by 2: the normal points +z by the winding and its length is
    // twice the transformed triangle's area (2), so (0,0,4).
    [Fact]
    public void TriangleNormalIsTakenAfterThePresetMatrix()
    {
        Matrix4x4 scale2 = Rows(new Vector4(2, 0, 0, 0), new Vector4(0, 2, 0, 0), new Vector4(0, 0, 2, 0), new Vector4(0, 0, 0, 1));
        collision.pre_trance_normal(ref scale2);
        sceVu0FVECTOR p0 = new sceVu0FVECTOR(0, 0, 0, 1);
        sceVu0FVECTOR p1 = new sceVu0FVECTOR(1, 0, 0, 1);
        sceVu0FVECTOR p2 = new sceVu0FVECTOR(0, 1, 0, 1);
        sceVu0FVECTOR n;
        collision.trance_normal(ref p0, ref p1, ref p2, out n);
        Assert.Equal(2f, p1.x, 4);
        Assert.Equal(0f, n.x, 4);
        Assert.Equal(0f, n.y, 4);
        Assert.Equal(4f, n.z, 4);
    }

    // mgRotMatrixXYZ turns about X first, then Y, then Z: up (0,1,0) goes to forward (0,0,1) by
    // X 90°, then to right (1,0,0) by Y 90° (the other order would leave it forward).
    [Fact]
    public void EulerRotationTurnsAboutXThenYThenZ()
    {
        Matrix4x4 m;
        mg_calc.mgRotMatrixXYZ(out m, new Vector3(Mathf.PI / 2f, Mathf.PI / 2f, 0f));
        Vector4 v;
        mg_calc.mgApplyMatrixW0(out v, m, new Vector4(0f, 1f, 0f, 1f));
        Assert.Equal(1f, v.x, 4);
        Assert.Equal(0f, v.y, 4);
        Assert.Equal(0f, v.z, 4);
        Assert.Equal(0f, v.w);
    }

    // A cylinder of radius 1 on an axis tilted 45° in XY, through the origin, against a triangle across that axis
    // whose near edge passes 0.6 from it: the edge meets the rim at two points 1 from the origin.
    [Fact]
    public void TiltedCylinderMeetsATriangleEdgeOnItsRim()
    {
        Vector3 u = new Vector3(0f, 0f, 1f), w = new Vector3(-1f, 1f, 0f).normalized;
        Vector3[] tri = { -5f * u + 0.6f * w, 5f * u + 0.6f * w, 5f * w };
        Vector3[] hits = new Vector3[11];
        int count = calc.IntersectionPipePoly3(new Vector4(0f, 0f, 0f, 1f), new Vector3(1f, 1f, 0f), tri, Vector3.Cross(u, w), hits);
        Assert.Equal(2, count);
        Assert.Equal(1f, hits[0].magnitude, 3);
        Assert.Equal(1f, hits[1].magnitude, 3);
    }

    // Two Malloc calls on a stack with a buffer bound take consecutive blocks (sizes in 16-byte
    // units), not the same address.
    [Fact]
    public void MallocOnABoundStackTakesConsecutiveBlocks()
    {
        mgCStack st = new mgCStack();
        st.SetHeapMem(new BytePtr(new byte[1024]), 64);
        st.SetBuffer(BytePtr.Null, 64);
        BytePtr a = st.Malloc(4);
        BytePtr b = st.Malloc(4);
        Assert.Same(a.bytes, b.bytes);
        Assert.Equal(a.pos + 4 * 16, b.pos);
    }

    // The follow camera eases its angle a sixth of the way each step: a quarter turn set with
    // SetAngle reads 1/6 of it after one step and nearly all of it after sixty.
    [Fact]
    public void FollowCameraEasesItsAngleTowardTheSetAngle()
    {
        CFollowCamera camera = new CFollowCamera();
        camera.SetAngle(Mathf.PI / 2f);
        camera.Step();
        Assert.Equal(Mathf.PI / 12f, camera.GetAngle(), 4);
        for (int i = 1; i < 60; i++) camera.Step();
        Assert.Equal(Mathf.PI / 2f, camera.GetAngle(), 3);
    }

    // An emitter's instance table gives its registered object a stack of cells, sized by the
    // object's instance size, and the emitter's step takes the objects it emits from that stack;
    // its draw then puts one entry in the list for each of them.
    [Fact]
    public void EmitterStepTakesItsObjectsFromTheInstanceStackAndDrawsEach()
    {
        mgCStack st = new mgCStack();
        st.SetHeapMem(new BytePtr(new byte[1024]), 64);
        st.SetBuffer(BytePtr.Null, 64);
        geff.CEffectObject obj = new geff.CEffectObject();
        obj.SetLifeTime(10f, 0f);
        geff.CEffectEmitter emitter = new geff.CEffectEmitter();
        emitter.SetLifeTime(10f, 0f);
        emitter.SetEmittParam(2f, 1f, "", 0f);
        emitter.RegistObject(obj);
        geff.CEffEmitterInstance einst = emitter.CreateInstanceTable(st, 1)[0];

        emitter.Step(1f, st, einst, new geff.CEffPoseInfo());
        Assert.NotNull(einst.m_pObjInstTbl[0]);
        Assert.NotNull(einst.m_pObjInstTbl[0].GetNext());
        geff.CEffectDrawList dlist = new geff.CEffectDrawList();
        dlist.Create(1, 0);
        Assert.Equal(2, emitter.Draw(dlist, einst, new geff.CEffPoseInfo()));
    }

    // Two points 2 apart with a rest distance of 1, shared evenly: each moves 0.5 toward the other.
    [Fact]
    public void BindPositionPullsTwoPointsBackToTheirRestDistance()
    {
        Vector3 v0 = Vector3.zero, v1 = new Vector3(2f, 0f, 0f);
        dq_taru.BindPosition(ref v0, ref v1, 1f, 0.5f);
        Assert.Equal(0.5f, v0.x, 4);
        Assert.Equal(1.5f, v1.x, 4);
    }

    // A sphere of radius 1 standing 0.5 above a flat triangle under its centre: contact inside the
    // triangle, pushed 0.5 straight up.
    [Fact]
    public void SphereOnATriangleHandsBackItsPush()
    {
        Vector3[] tri = { new Vector3(-5f, 0f, -5f), new Vector3(0f, 0f, 5f), new Vector3(5f, 0f, -5f) };
        Vector4 push = Vector4.zero;
        Assert.Equal(1, calc.IntersectionSpherePoly3(new Vector4(0f, 0.5f, 0f, 1f), tri, Vector3.up, ref push));
        Assert.Equal(new Vector4(0f, 0.5f, 0f, 0.5f), push);
    }

    // (3, 4) normalised in the XY plane is (0.6, 0.8), written to the destination.
    [Fact]
    public void NormalizeXYWritesTheUnitVector()
    {
        sceVu0FVECTOR unit;
        sollarex_vct.NormalizeXY(out unit, new sceVu0FVECTOR(3f, 4f, 0f, 0f));
        Assert.Equal(0.6f, unit.x, 4);
        Assert.Equal(0.8f, unit.y, 4);
    }

    // Each plane normaliser leaves the axis outside its plane, and w, at zero: (3, 4) with 12 beside it is (0.6, 0.8).
    [Fact]
    public void PlaneNormalizersZeroTheThirdAxisAndW()
    {
        sceVu0FVECTOR xy, yz, zx;
        sollarex_vct.NormalizeXY(out xy, new sceVu0FVECTOR(3f, 4f, 12f, 1f));
        sollarex_vct.NormalizeYZ(out yz, new sceVu0FVECTOR(12f, 3f, 4f, 1f));
        sollarex_vct.NormalizeZX(out zx, new sceVu0FVECTOR(4f, 12f, 3f, 1f));
        Assert.True((Vector4)xy == new Vector4(0.6f, 0.8f, 0f, 0f), "XY " + (Vector4)xy);
        Assert.True((Vector4)yz == new Vector4(0f, 0.6f, 0.8f, 0f), "YZ " + (Vector4)yz);
        Assert.True((Vector4)zx == new Vector4(0.8f, 0f, 0.6f, 0f), "ZX " + (Vector4)zx);
    }

    // Two spheres about one centre add up to the larger of them, whichever comes first.
    [Fact]
    public void SpheresAboutOneCentreAddUpToTheLarger()
    {
        dq_taru.Sphere small = new dq_taru.Sphere(Vector3.one, 1f), large = new dq_taru.Sphere(Vector3.one, 2f);
        Assert.Equal(2f, (small + large).radius);
        Assert.Equal(2f, (large + small).radius);
    }

    // A parameter block seeded from another keeps its own texture rectangles: editing the copy's
    // first rectangle leaves the source's as it was.
    [Fact]
    public void CopiedEffectParamKeepsItsOwnTextureRects()
    {
        Effect.EFFECT_PARAM src = new Effect.EFFECT_PARAM();
        Effect.InitEffectParam(src);
        src.tex_rect[0][0] = 5;
        Effect.EFFECT_PARAM copy = new Effect.EFFECT_PARAM();
        copy.Memcpy(src);
        copy.tex_rect[0][0] = 9;
        Assert.Equal(5, src.tex_rect[0][0]);
    }

    // An emitter with a one-vertex table, emitting in sequence, places its object at that vertex.
    [Fact]
    public void EmitterPlacesItsObjectAtItsVertex()
    {
        mgCStack st = new mgCStack();
        st.SetHeapMem(new BytePtr(new byte[1024]), 64);
        st.SetBuffer(BytePtr.Null, 64);
        geff.CEffectObject obj = new geff.CEffectObject();
        obj.SetLifeTime(10f, 0f);
        geff.CEmitterVertex vert = new geff.CEmitterVertex();
        vert.CreateVertexTable(1);
        vert.SetVertex(0, new Vector4(1f, 2f, 3f, 0f));
        geff.CEffectEmitter emitter = new geff.CEffectEmitter();
        emitter.SetLifeTime(10f, 0f);
        emitter.SetEmittParam(1f, 1f, "", 0f);
        emitter.SetEmitterVertexObject(vert);
        emitter.SetEmitVertType("seq");
        emitter.RegistObject(obj);
        geff.CEffEmitterInstance einst = emitter.CreateInstanceTable(st, 1)[0];

        emitter.Step(1f, st, einst, new geff.CEffPoseInfo());
        Vector4 pos;
        einst.m_pObjInstTbl[0].GetPos(out pos);
        Assert.Equal(new Vector4(1f, 2f, 3f, 1f), pos);
    }
}
