// Stand-in for the device's quit-confirmation dialog plugin: the dialog's labels and the object
// its answer goes to are kept, and each open dialog is registered by window id with the callback
// the answer (1 yes, 2 no, 3 cancel) is handed to. This machine shows the dialog on the console and
// takes its buttons from the keyboard while it is open: Y yes, N no, Escape (the back key) cancel;
// the answer goes to the target's OnPositive, OnNegative or OnCancel with the window id, as the
// device's plugin sends it.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class QuitDialogAPI
{
    /// <summary>The open dialogs: window id to the callback that takes the answer.</summary>
    public static Dictionary<int, Action<int>> windowIDHash = new Dictionary<int, Action<int>>();

    private static bool initialized;
    private static GameObject target;
    private static string title = string.Empty;
    private static string description = string.Empty;
    private static string positive = string.Empty;
    private static string negative = string.Empty;
    private static int lastWindowID;

    public static void InitQuitDialogAPI()
    {
        initialized = true;
    }

    public static void TermQuitDialogAPI()
    {
        initialized = false;
        windowIDHash.Clear();
        target = null;
    }

    /// <summary>The object whose OnPositive, OnNegative and OnCancel take the answer.</summary>
    public static void SetTarget(GameObject obj)
    {
        target = obj;
    }

    public static void SetLabel(string titleText, string descText, string positiveText, string negativeText)
    {
        title = titleText;
        description = descText;
        positive = positiveText;
        negative = negativeText;
    }

    /// <summary>Opens the dialog; its window id, or -1 before InitQuitDialogAPI.</summary>
    public static int OpenQuitDialog(Action<int> callback)
    {
        if (!initialized)
        {
            return -1;
        }
        int id = ++lastWindowID;
        windowIDHash[id] = callback;
        Debug.Log("[QuitDialog " + id + "] " + title + ": " + description + " (" + positive + " / " + negative + ")"
            + (target != null ? " -> " + target.name : string.Empty));
        if (target != null) target.AddComponent<QuitDialogDevice>().windowID = id;
        return id;
    }

    /// <summary>The dialog on the device: its buttons, read from the keyboard until one answers.</summary>
    public class QuitDialogDevice : MonoBehaviour
    {
        public int windowID;

        private void Update()
        {
            string answer = Input.GetKeyDown(KeyCode.Y) ? "OnPositive" : Input.GetKeyDown(KeyCode.N) ? "OnNegative"
                : Input.GetKeyDown(KeyCode.Escape) ? "OnCancel" : null;
            if (answer == null) return;
            Debug.Log("[QuitDialog " + windowID + "] " + answer);
            Destroy(this);
            SendMessage(answer, windowID.ToString());
        }
    }
}
