/*
 * Keeps draw-wide state: a frame-rate setting, the current light info, the last projection field
 * of view in radians and one texture manager. Projection setters store the radians and pass
 * degrees to App.cameraManager for the main scene's active camera, while the distance helpers read
 * that camera's position. PushLightInfo and PopLightInfo form a save-and-restore pair around a
 * temporary light setup.
 */
using UnityEngine;

public class mgCDrawManager : CppClass
{
	private eFRAMERATE frameRate60;
	private mgLightInfo pLightInfo;
	private float fovRad;
	private mgCTextureManager TexMan = new mgCTextureManager();

	public mgCDrawManager () {}
    public mgCDrawPrim BeginDrawPrim() {
        return new mgCDrawPrim();
    }
    public int GetScreenWidth()
    {
        return (int)ConstDef.GetScreenWidth();
    }
    public int GetScreenHeight()
    {
        return (int)ConstDef.GetScreenHeight();
    }
    public void SetFrameRate60(eFRAMERATE fps60, bool wait = false)
    {
        frameRate60 = fps60;
    }
    public eFRAMERATE GetFrameRate60()
    {
        return frameRate60;
    }
    public float GetPrevFrameRate()
    {
        return 1.0f;
    }
    public void SetProjectionMatrix(float fov_rad, float zNear, float zFar)
    {
		fovRad = fov_rad;
		CameraID id = mloop.GetMainScene().GetActiveCameraID();
		// Radians are converted for the camera manager, so 1.0472 becomes about 60 degrees.
		App.cameraManager.SetProjection(id, fov_rad * Mathf.Rad2Deg, zNear, zFar);
    }
    public void SetProjMatrixFov(float fov_rad)
    {
        fovRad = fov_rad;
		CameraID id = mloop.GetMainScene().GetActiveCameraID();
        App.cameraManager.SetProjection(id, fov_rad * Mathf.Rad2Deg);
    }
    public float GetFovRad()
    {
        return fovRad;
    }
    public float GetFovDeg()
    {
        return fovRad * Mathf.Rad2Deg;
    }
    public void SetLightInfo(mgLightInfo l)
    {
        pLightInfo = l;
    }
    public mgLightInfo GetLightInfo()
    {
        return pLightInfo;
    }
    public mgLightInfo PushLightInfo(ref mgLightInfo l, bool copy = true)
    {
        if(l == null) {
            return null;
        }
        mgLightInfo old = GetLightInfo();
        if(copy) {
            // With copy set, the caller's object is first overwritten with the current settings,
            // so it starts as a duplicate to edit.
            l.CopyFrom(old);
        }
        SetLightInfo(l);
        return old;
    }
    public void PopLightInfo(mgLightInfo old)
    {
        if(old == null) {
            return;
        }
        SetLightInfo(old);
    }

    public void InitTextureManager() {
        TexMan.Reset();
    }
    public mgCTextureManager GetTextureManager()
    {
		return TexMan;
	}

	public float GetDistFromCamera(Vector3 pos)
	{
		return Vector3.Distance(GetCameraPos(), pos);
	}

	public float GetSqrDistFromCamera(Vector3 pos)
	{
		// Squared distance skips the square root; compare it against squared thresholds.
		return Vector3.SqrMagnitude(GetCameraPos() - pos);
	}

	public Vector3 GetCameraPos()
	{
		var scene = mloop.GetMainScene();
		var cam = scene.GetActiveCamera();
		return cam.GetPosition();
	}

	public void InitDrawManager()
	{
		// Until this or SetLightInfo runs, GetLightInfo returns null.
		pLightInfo = new mgLightInfo();
	}
}
