using Debug = cpp.Debug;
using UnityEngine;
using pp = UnityEngine.PlayerPrefs;

public static class casino
{
	public const int CASINO_FANFARE_BIG = 10000;
	public const int CASINO_FANFARE_MIDDLE = 500;
	public const int CASINO_FANFARE_SMALL = 1;

	public enum CSL
	{
		NONE,
		SLOT,
		ROULETTE,
		BINGO,

	}

	public static CSL CasinoGame = CSL.NONE;
	
	public static CasinoGameInfo cinfo;
	public static bool Close = false;

	enum STEP 
	{
		None,
		Game,
		FadeOut,

	}
	static STEP step;

	public static bool IsRunCasinoGame()
	{
		return CasinoGame != CSL.NONE;
	}

	/// <summary>
	/// Only one game may run at a time; the assert flags a second start.
	/// </summary>
	public static bool InitCasinoGame(CSL casino, CasinoGameInfo info)
	{
		Debug.AssertMsg(!IsRunCasinoGame(), "Run Casino Exist********\n");
	
		cinfo = info;

		Close = false;
		CasinoGame = casino;
		switch(CasinoGame)
		{
		case CSL.SLOT:
			break;
		case CSL.ROULETTE:
			break;
		case CSL.BINGO:
			break;
		}

		step = STEP.Game;
		return true;
	}


	public static CSL CasinoGameLoop()
	{
		if(!IsRunCasinoGame())
			return CasinoGame;

		dqCScene scene = mloop.GetMainScene();

		switch (step)
		{
		case STEP.Game:
			
			// Close set by the game starts a 10-step fade to black; the session ends only once the
			// fade reports done.
			if (Close)
			{
				scene.FadeOut(10, 0.0f, 0.0f, 0.0f);
				step = STEP.FadeOut;
			}
			break;
		case STEP.FadeOut:
			
			if (scene.FadeCheck())
			{
				ExitCasinoGame();
			}
			break;
		}
		// Runs every loop pass while a game is active so the fade advances in both steps.
		scene.FadeStep();

		return CasinoGame;
	}

	
	/// <summary>
	/// The menu's key handler for the casino modes (14-16): runs the game's session until it has
	/// faded out and ended.
	/// </summary>
	public static int CasinoGameKey(int skey, int pkey)
	{
		CasinoCommon.Update();
		return (int)(CasinoGameLoop() == CSL.NONE ? DQ_CMDLOOP.DQ_CMDLOOP_END : DQ_CMDLOOP.DQ_CMDLOOP_CONTINUE);
	}

	public static bool ExitCasinoGame()
	{
		if(!IsRunCasinoGame() )
			return false;

		// The game's screen goes (its GUI scene's root).
		switch(CasinoGame)
		{
		case CSL.SLOT:
			Object.Destroy(SlotController.Instance.transform.root.gameObject);
			break;
		case CSL.ROULETTE:
			Object.Destroy(RouletteTable.Instance.transform.root.gameObject);
			break;
		case CSL.BINGO:
			Object.Destroy(Object.FindObjectOfType<BingoController>().transform.root.gameObject);
			break;
		}
		// The game's GUI scene took the field's UI root (App.LoadGUIScene): the field's scene brings it back.
		Application.LoadLevelAdditive("Refresh");

		// The casino camera is restored before the game marker is cleared, so IsRunCasinoGame
		// stays true during the restore.
		App.cameraManager.RestoreCasinoCamera();
		CasinoGame = CSL.NONE;
		return false;
	}
}
