/*
 * Runs a two-frame capture test. The first LateUpdate renders the main camera once into a new
 * screen-sized render texture that a UITexture displays. The next LateUpdate detaches and disables
 * that camera, so only the captured image stays on screen. Awake colours the cube green and the
 * sphere blue so the capture has visible content. _step only moves forward, from Prepare to
 * Capture to Idle.
 */
using UnityEngine;

public class CapturedWidgetTest : MonoBehaviour
{
    enum Step
    {
        Prepare,
        Capture,
        Idle,
    }

    Camera _mainCamera;
    UITexture _capturedTexture;
    Step _step;
	
	
	// Use this for initialization
	void Awake()
	{
        _step = Step.Prepare;

        var renderer = TestCommon.FindComponent<MeshRenderer>("GameObject/Main Camera/Cube", "MeshRenderer");
        renderer.material.color = new Color(0.0f, 1.0f, 0.0f, 1.0f);

        renderer = TestCommon.FindComponent<MeshRenderer>("GameObject/Main Camera/Sphere", "MeshRenderer");
        renderer.material.color = new Color(0.0f, 0.0f, 1.0f, 1.0f);

        _mainCamera = TestCommon.FindComponent<Camera>("GameObject/Main Camera", "Camera");
        _capturedTexture = TestCommon.FindComponent<UITexture>("Panel/CapturedTexture", "UITexture");
        _capturedTexture.enabled = false;
	}
	
	void Start()
	{
	}
	
	// Update is called once per frame
	void LateUpdate()
	{
        switch (_step)
        {
            case Step.Prepare:
                StepPrepare();
                break;
            case Step.Capture:
                StepCapture();
                break;
            case Step.Idle:
                break;
        }
	}

    void StepPrepare()
    {
        // The 24 requests a depth buffer so the 3D cube and sphere render with correct depth.
        var renderTexture = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);

        _capturedTexture.material.mainTexture = renderTexture;
        _mainCamera.enabled = true;
        _mainCamera.targetTexture = renderTexture;
        // Render draws immediately, and the texture keeps that image after the camera is detached
        // next frame.
        _mainCamera.Render();
        _capturedTexture.MakePixelPerfect();
        _capturedTexture.enabled = true;

        _step = Step.Capture;
    }

    void StepCapture()
    {
        _mainCamera.targetTexture = null;
        _mainCamera.enabled = false;
        GameObject.Find("Main Camera").SetActive(false);

        _step = Step.Idle;
    }
}
