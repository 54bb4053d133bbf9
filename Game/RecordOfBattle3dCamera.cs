/*
 * A map camera window. Init lines up the camera's viewport vertically with the menu camera. The
 * setters and getter read and write depth and clear flags on the Camera component of the window
 * prefab tag, fetching that component again on each call.
 */
using UnityEngine;

/// <summary>
///  俯瞰カメラのウィンドウ
/// </summary>
public class RecordOfBattle3dCamera : RecordOfBattleWindowBase
{
    protected override void PreCreate()
    {
        base.PreCreate();
        this.IgnoreRootTrs = false;
    }

    public override void Init()
    {
        base.Init();

        // シェーダの描画範囲をメニューカメラと合わせる
        Camera mapCamera = this.windowPrefabTag.GetComponent<Camera>();
        Camera menuCamera = App.cameraManager.menuCamera;
        Rect mapRect = mapCamera.rect;
        // Only y and height are copied. The map camera keeps its own x and width, so it fills the
        // menu camera's vertical band at its own horizontal position.
        mapRect.y = menuCamera.rect.y;
        mapRect.height = menuCamera.rect.height;
        mapCamera.rect = mapRect;
    }


    public void SetActive( bool active )
    {
        this.gameObject.SetActive(active);
    }

    /// <summary>
    ///  メニューカメラに対するDepthの設定
    /// </summary>
    /// <param name="depth"></param>
    public void SetCameraDepth( float depth )
    {
        Camera mapCamera = this.windowPrefabTag.GetComponent<Camera>();

        // 設定をSetting
        mapCamera.depth = depth;
    }

    public float GetCameraDepth()
    {
        Camera mapCamera = this.windowPrefabTag.GetComponent<Camera>();

        float ret = mapCamera.depth;
        return ret;
    }

    public void SetCameraClearFlags(CameraClearFlags clear_frags)
    {
        Camera mapCamera = this.windowPrefabTag.GetComponent<Camera>();

        // 設定をSetting
        mapCamera.clearFlags = clear_frags;
    }
}
//    end of file.
