/*
 * Drives the slot cabinet's lamps by switching the renderers of scene objects found by name. Start
 * caches those objects and turns everything off. Callers then set fruit and number lamps on, off
 * or flashing, and pick a mode for the paired small and big seven lamps. Update applies that mode
 * each frame and blinks every flagged lamp from one shared frame counter, so all blinking lamps
 * stay in step.
 */
using UnityEngine;

public class LightController: MonoBehaviour
{
    private const int SEVEN_NUM = 3;
    private const int LINE_NUM = 5;
    private const int FRUIT_NUM = 7;

    /// <summary>
    /// Update takes both the sevens' cycling position and the blink phase from this count.
    /// </summary>
    private int frame;
    /// <summary>
    /// Set only once every lamp is found and switched off, so the setters, which index the arrays
    /// Start fills, can wait on IsStartEnd.
    /// </summary>
    private bool _isStartEnd = false;

	private GameObject[] seven_small_lights = new GameObject[SEVEN_NUM];
    private GameObject[] seven_big_lights = new GameObject[SEVEN_NUM];
    private GameObject[] fruit_lights = new GameObject[FRUIT_NUM];
	private GameObject[] line_lights = new GameObject[LINE_NUM];

    /// <summary>
    /// Update blinks the flagged lamps, while unflagged ones keep whatever SetFruitLight or
    /// SetNumberLight last set.
    /// </summary>
    private bool[] flash_fruit_lights = new bool[FRUIT_NUM];
    private bool[] flash_line_lights = new bool[LINE_NUM];

    enum SEVENLIGHTSTATE
    {
        OFF,
        CYCLING,
        FLASHING
    }
    /// <summary>
    /// Kept as an int and compared with enum casts; TurnOffLights puts it back to CYCLING.
    /// </summary>
    private int seven_light_state = (int)SEVENLIGHTSTATE.CYCLING;

	void Start ()
	{
        seven_small_lights[0] = GameObject.Find("slot01:_7_L_2");
        seven_small_lights[1] = GameObject.Find("slot01:_7_c_1");
        seven_small_lights[2] = GameObject.Find("slot01:_7_R_2");

        seven_big_lights[0] = GameObject.Find("slot01:grid56");
        seven_big_lights[1] = GameObject.Find("slot01:grid54");
        seven_big_lights[2] = GameObject.Find("slot01:grid55");
        fruit_lights[0] = GameObject.Find("slot01:cube13");
        fruit_lights[1] = GameObject.Find("slot01:cube12");
        fruit_lights[2] = GameObject.Find("slot01:cube11");
        fruit_lights[3] = GameObject.Find("slot01:cube10");
        fruit_lights[4] = GameObject.Find("slot01:cube9");
        fruit_lights[5] = GameObject.Find("slot01:cube8");
        fruit_lights[6] = GameObject.Find("slot01:cube7");

		line_lights[0] = GameObject.Find("slot01:lamp01__v0_1");
		line_lights[1] = GameObject.Find("slot01:lamp02__v0_1");
		line_lights[2] = GameObject.Find("slot01:lamp03__v0_1");
		line_lights[3] = GameObject.Find("slot01:lamp04__v0_1");
		line_lights[4] = GameObject.Find("slot01:lamp05__v0_1");

        TurnOffLights();
        _isStartEnd = true;
	}

    public bool IsStartEnd()
    {
        return _isStartEnd;
    }

    public void SetFruitLight(int _Index, bool _Value)
    {
        if (_Index >= 0 && _Index < FRUIT_NUM)
        {
            fruit_lights[_Index].renderer.enabled = _Value;
        }
    }
    public void SetFruitLightFlash(int _Index, bool _Value)
    {
        if (_Index >= 0 && _Index < FRUIT_NUM)
        {
            flash_fruit_lights[_Index] = _Value;
            // A fruit flash darkens the cycling sevens, but only from CYCLING, so FLASHING is
            // kept; clearing flashes never restores cycling, only TurnOffLights does.
            if (_Value && seven_light_state == (int)SEVENLIGHTSTATE.CYCLING)
                seven_light_state = (int)SEVENLIGHTSTATE.OFF;
        }
        else if (_Index == FRUIT_NUM && _Value)
        {
            seven_light_state = (int)SEVENLIGHTSTATE.FLASHING;
        }
    }
	public void SetNumberLight(int _Index, bool _Value)
	{
		if (_Index >= 0 && _Index < LINE_NUM) 
		{
			line_lights[_Index].renderer.enabled = _Value;	
		}
	}
    public void SetNumberLightFlash(int _Index, bool _Value)
    {
        if (_Index >= 0 && _Index < LINE_NUM)
        {
            flash_line_lights[_Index] = _Value;
        }
    }

    public void TurnOffLights()
    {
        // Reset comes first; the false flash calls below never change the seven state.
        seven_light_state = (int)SEVENLIGHTSTATE.CYCLING;
        // Index 7 is reached too, where SetFruitLight does nothing and a false flash leaves the
        // sevens alone.
        for (int i = 0; i < FRUIT_NUM+1; i++)
        {
            SetFruitLight(i, false);
            SetFruitLightFlash(i, false );
        }
        for (int i = 0; i < LINE_NUM; i++)
        {
            SetNumberLight(i, false);
            SetNumberLightFlash(i, false);
        }

    }

    void Update()
    {
        // 15 frames lit, then 15 dark: frames 0–14 lit, 15–29 dark, 30 lit again.
        bool flashed = (frame / 15) % 2 == 0;

        switch (seven_light_state)
        {
            case (int)SEVENLIGHTSTATE.OFF:
                for (int i = 0; i < SEVEN_NUM; i++)
                {
                    seven_small_lights[i].renderer.enabled = false;
                    seven_big_lights[i].renderer.enabled = false;
                }
                break;
            case (int)SEVENLIGHTSTATE.CYCLING:
                // Each seven holds for 8 frames: frames 0–7 light index 0, 8–15 index 1, 16–23
                // index 2, and frame 24 wraps to 0.
                int index = (frame/8) % 3;
                for (int i = 0; i < 3; i++)
                {
                    bool value = (i == index);
                    seven_small_lights[i].renderer.enabled = value;
                    seven_big_lights[i].renderer.enabled = value;
                }
                break;
            case (int)SEVENLIGHTSTATE.FLASHING:
                for (int i = 0; i < SEVEN_NUM; i++)
                {
                    seven_small_lights[i].renderer.enabled = flashed;
                    seven_big_lights[i].renderer.enabled = flashed;
                }
                break;
        }

        for (int i = 0; i < FRUIT_NUM; i++)
        {
            if (flash_fruit_lights[i])
                fruit_lights[i].renderer.enabled = flashed;
        }

        for (int i = 0; i < LINE_NUM; i++)
        {
            if (flash_line_lights[i])
                line_lights[i].renderer.enabled = flashed;
        }
        frame++;
    }
}
