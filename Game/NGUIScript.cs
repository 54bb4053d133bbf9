/*
 * Steps through a list of debug commands, moving one state per frame, and clicks UI objects by
 * sending them OnClick. NGUIScript owns an NGUIDebugScriptRunner: it creates and initialises the
 * runner in Awake and advances it from Update. A caller must Load a command array and then call
 * Run. Each Update then moves FETCH to RUN, and from there back to FETCH or on to CONTINUE, until
 * the index leaves the array or an END command stops the run. Branch commands set a relative
 * offset that the next fetch adds to the list index.
 */
using UnityEngine;


public class NGUIScript : MonoBehaviour {
    public NGUIDebugScriptRunner scriptRunner;

    void Awake() {
        Debug.Log("Start:NGUIScript");
        scriptRunner = new NGUIDebugScriptRunner();
        scriptRunner.Init();
    }
    void OnDestroy()
    {
        Debug.Log("Destroy:NGUIScript");
        scriptRunner.Term();
        scriptRunner = null;
    }

    void Update()
    {
        scriptRunner.Update();
    }
}

public class NGUIDebugScriptRunner {
    private const int addOneList = 1;
    public enum Status
    {
        STOP,
        FETCH,
        RUN,
        CONTINUE,
        END,
    }
    Status srStatus;
    int listPtr;

    NGUIDebugScript[] scriptList;
    NGUIDebugScript current;

    bool isRunning;
    /// <summary>
    /// This holds the relative jump waiting for the next Fetch; 0 means no jump, so a branch by 0
    /// advances by one like a normal step.
    /// </summary>
    int addBra;

    public NGUIDebugScriptRunner() {
    }

    public void Init() {
        srStatus = Status.STOP;
        isRunning = false;
    }

    public void Term() {
    }

    public void Load(NGUIDebugScript[] srpt) {
        scriptList = srpt;
    }

    public void Run(int optValue=0) {
        isRunning = true;
        srStatus = Status.FETCH;
        // The index starts at -1 so that the first Fetch lands on index 0.
        listPtr = -1;
        Debug.Log("NGUIScript:Run()");
    }

    public void Stop() {
        isRunning = false;
        srStatus = Status.STOP;
        Debug.Log("NGUIScript:Stop()");
    }

    public void Update() {
        if (!isRunning) return;
        // Until Load has supplied a list, Update returns here without changing state, even after
        // Run.
        if (scriptList == null) return;

        switch (srStatus) {
            case Status.STOP:
                break;

            case Status.FETCH:
                // Fetch and the Runner call that follows happen on separate Updates, so even a NOP
                // takes two frames.
                if (Fetch()) srStatus = Status.RUN;
                else srStatus = Status.END;
                break;

            case Status.RUN:
                if (Runner()) srStatus = Status.FETCH;
                else srStatus = Status.CONTINUE;
                break;

            case Status.CONTINUE:
                if (Continue()) srStatus = Status.FETCH;
                break;

            case Status.END:
                // This state is reached when Fetch moves outside the array; clearing isRunning
                // makes later Updates return at once until Run is called again.
                isRunning = false;
                break;
        }
    }

    bool Fetch() {
        bool ret = false;
        if (addBra != 0) {
            // For example, at index 4 a BRA with value0 = -2 makes this fetch go to index 2, while
            // a BRA with value0 = 0 leaves addBra at 0 so the index simply moves to 5.
            listPtr = listPtr + addBra;
            addBra = 0;
        }
        else {
            listPtr = listPtr + 1;
        }

        // A negative or past-the-end index ends the script instead of throwing.
        if ((scriptList.Length > listPtr) && (listPtr >= 0)) {
            current = scriptList[listPtr];
            ret = true;
        }
        else {
            current = null;
        }

        return ret;
    }

    //true : 処理終了、	false:処理継続
    bool Runner() {
        bool ret = false;

        // current is non-null here because the RUN state is only entered after a successful Fetch.
        switch (current.type) {
            case ISDS.NOP:
                ret = true;
                break;

            case ISDS.END:
                // END clears isRunning directly, so Update stops on the next frame no matter which
                // state is set after this returns.
                isRunning = false;
                ret = true;
                break;

            case ISDS.WAIT:
                // ope0 is called with 0, and any non-zero result counts as done; otherwise the
                // runner moves to CONTINUE and tests it again each frame.
                if (current.ope0(0) != 0) ret = true;
                break;

            case ISDS.BRA:
                addBra = current.value0;
                ret = true;
                break;

            case ISDS.CBRA:
                // CBRA takes value0 when the test is non-zero and value1 otherwise; for example,
                // with value0 = 3 and value1 = 1 it jumps three entries ahead or just to the next
                // one.
                if (current.ope0(0) != 0) {
                    addBra = current.value0;
                }
                else {
                    addBra = current.value1;
                }
                ret = true;
                break;

            case ISDS.SMC:
                GameObject go = current.getGameObj();
                // If the object is not there yet, ret stays false and the CONTINUE state retries
                // the click on later frames.
                if (go != null) {
                    go.SendMessage("OnClick");
                    ret = true;
                }
                break;
        }
        return ret;
    }

    //true:すぐ実行/false:内容ごとに次の画面更新待ち
    bool Continue() {
        bool ret = false;
        switch (current.type) {
            case ISDS.END:
                isRunning = false;
                ret = true;
                break;

            case ISDS.WAIT:
                if (current.ope0(0) != 0) {
                    ret = true;
                }
                break;

            case ISDS.SMC:
                GameObject go = current.getGameObj();
                if (go != null) {
                    go.SendMessage("OnClick");
                    ret = true;
                }
                break;

            default:
                // Any other command type leaves CONTINUE at once; NOP, BRA and CBRA never reach
                // here, because Runner always returns true for them.
                ret = true;
                break;
        }
        return ret;
    }

}

public class NGUIDebugScript {
    public ISDS type;
    public Operation ope0;
    public string str0;
    public int value0;
    public int value1;
    public OpeGameObject getGameObj;

    /// <summary>
    /// This constructor sets no branch offsets, so value1 keeps its default of 0.
    /// </summary>
    public NGUIDebugScript(ISDS isds, Operation ope) {
        type = isds;
        ope0 = ope;
        str0 = null;
        value0 = 0;
        getGameObj = null;
    }

    public NGUIDebugScript(ISDS isds, Operation ope, int valT, int valF) {
        // Reset clears every field first, including str0 and getGameObj, before the test and
        // branch values are filled in.
        Reset();
        type = isds;
        ope0 = ope;
        value0 = valT;
        value1 = valF;
    }

    /// <summary>
    /// This form is for commands whose target object comes from a delegate called each time the
    /// runner tries the click.
    /// </summary>
    public NGUIDebugScript(ISDS isds, OpeGameObject opeGO) {
        type = isds;
        ope0 = null;
        str0 = null;
        value0 = 0;
        getGameObj = opeGO;
    }
    /// <summary>
    /// For BRA, val becomes the relative offset that the next fetch applies.
    /// </summary>
    public NGUIDebugScript(ISDS isds, int val) {
        type = isds;
        ope0 = null;
        str0 = null;
        value0 = val;
        getGameObj = null;
    }
    public NGUIDebugScript(ISDS isds) {
        type = isds;
        ope0 = null;
        str0 = null;
        value0 = 0;
        getGameObj = null;
    }


    public void Reset() {
        // Reset turns the entry into a NOP, which the runner passes over in one step.
        type = ISDS.NOP;
        ope0 = null;
        str0 = null;
        value0 = 0;
        value1 = 0;
        getGameObj = null;
    }

}
