/*
 * Drives the asset-bundle lifecycle around the memo screen. Begin locks UI input under this page
 * name and requests the bundle. The caller then calls Update once per frame: it waits for the
 * load, instantiates the prefab and starts the MorryMemo flow, and polls that flow's IsStatusExit.
 * When the flow exits, it destroys the instance and unloads the bundle, then Exit returns 1.
 * Status changes go through SetNextStatus and are applied at the end of Update, so each stage runs
 * on a separate call.
 */
using System;
using UnityEngine;

public class MorryMemoLoop
{
    private const string PageName = "MorryMemoLoop";

    protected MorryMemoLoopStatus currentStatus;

    protected MorryMemoLoopStatus oldStatus;
    protected MorryMemoLoopStatus nextStatus;
    /// <summary>
    /// This field is never assigned, so it holds the enum's default value and serves as the "no
    /// pending change" marker for nextStatus.
    /// </summary>
    protected readonly MorryMemoLoopStatus noneStatus;

    private UnityEngine.GameObject createObject;
    /// <summary>
    /// Set only when this object issued the load, so Unload leaves alone a bundle that was already
    /// loaded before Begin.
    /// </summary>
    private bool isCallLoad;

    public MorryMemoLoop()
    {
        createObject = null;
        isCallLoad = false;
    }
    ~MorryMemoLoop()
    {
    }

    public void Begin()
    {
        UICamera.LockInput(PageName);

        Load();
        // Load was already called just above, so the machine starts in the wait stage.
        oldStatus = MorryMemoLoopStatus.LoadAssetBundle;
        currentStatus = MorryMemoLoopStatus.WaitLoadAssetBundle;
    }

    protected void SetNextStatus(MorryMemoLoopStatus next)
    {
        // Calling this twice before ChangeNextStatus logs a warning, and the later status wins.
        if (!nextStatus.Equals(noneStatus))
        {
            Debug.LogWarning(string.Format("override Next Status: {0} {1}", nextStatus.ToString(), next.ToString()));
        }

        nextStatus = next;
    }

    protected void ChangeNextStatus()
    {
        if (!nextStatus.Equals(noneStatus))
        {
            oldStatus = currentStatus;
            currentStatus = nextStatus;
            nextStatus = noneStatus;
        }
    }

    public void Load()
    {
        // Outside play mode, loading is skipped entirely, and so is unloading.
        if (!Application.isPlaying)
        {
            return;
        }
        if (isCallLoad)
        {
            return;
        }

        string filePath = GetFilePath();
        if (string.IsNullOrEmpty(filePath))
        {
            return;
        }

        if (NGUIResource.Instance.IsLoaded(filePath))
        {
            return;
        }

        NGUIResource.Instance.Load(NGUIResource.LoadType.AssetBundle, filePath);
        isCallLoad = true;
    }

    public void Unload()
    {
        if (!Application.isPlaying)
        {
            return;
        }
        if (!isCallLoad)
        {
            return;
        }

        string filePath = GetFilePath();
        if (string.IsNullOrEmpty(filePath))
        {
            return;
        }

        NGUIResource.Instance.Unload(filePath);
        isCallLoad = false;
    }

    public virtual bool IsLoaded
    {
        get
        {
            // An empty path counts as loaded, so the wait stage cannot stall; a missing
            // NGUIResource instance counts as not loaded.
            if (string.IsNullOrEmpty(GetFilePath()))
            {
                return true;
            }
            if (NGUIResource.Instance == null)
            {
                return false;
            }
            return NGUIResource.Instance.IsLoaded(GetFilePath());
        }
    }

    protected string GetFilePath()
    {
        return SubMenuPrefabs.Instance.morryMemoPrefabPath;
    }

    private void Create()
    {
        createObject = GUIUtility.CreatePrefabUI(SubMenuPrefabs.Instance.morryMemoRoot, GetFilePath());

        // The MorryMemo flow is started only when the prefab was actually instantiated.
        if (createObject != null)
        {
            StateFlowBaseTemplate<MorryMemo, MorryMemoStatus>.Get().StartMenu();
        }
    }

    private void Destroy()
    {
        if (createObject == null)
        {
            return;
        }

        NGUITools.Destroy(createObject);
        createObject = null;
    }

    public int Update()
    {
        int ret = 0;

        switch (currentStatus)
        {
            //-------------------
            case MorryMemoLoopStatus.LoadAssetBundle:
                Load();
                SetNextStatus(MorryMemoLoopStatus.WaitLoadAssetBundle);
                break;

            //-------------------
            case MorryMemoLoopStatus.WaitLoadAssetBundle:
                if (!IsLoaded)
                {
                    break;
                }
                Create();
                // The input lock taken in Begin is released once the screen exists.
                UICamera.UnlockInput(PageName);
                SetNextStatus(MorryMemoLoopStatus.Running);
                break;

            //-------------------
            case MorryMemoLoopStatus.Running:
                if (StateFlowBaseTemplate<MorryMemo, MorryMemoStatus>.Get().IsStatusExit())
                {
                    // Input is locked again and stays locked through the destroy and unload stages
                    // until UnloadAssetBundle releases it.
                    UICamera.LockInput(PageName);
                    SetNextStatus(MorryMemoLoopStatus.EndAssetBundle);
                }
                break;

            //-------------------
            case MorryMemoLoopStatus.EndAssetBundle:
                Destroy();
                SetNextStatus(MorryMemoLoopStatus.UnloadAssetBundle);
                break;

            //-------------------
            case MorryMemoLoopStatus.UnloadAssetBundle:
                Unload();
                UICamera.UnlockInput(PageName);
                SetNextStatus(MorryMemoLoopStatus.Exit);
                break;

            //-------------------
            case MorryMemoLoopStatus.Exit:
                // Exit keeps returning 1 on every later call.
                ret = 1;
                break;
        }

        ChangeNextStatus();

        return ret;
    }
}
