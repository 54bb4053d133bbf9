/// <summary>
/// Drives the per-command steps of the battle command menu: a base class keeps optional callbacks,
/// and attack, tool, magic, ability and strategy subclasses each start their own step for one party
/// member. A caller registers callbacks through the Set methods, then calls a subclass's Begin with
/// a party order, which stores it. The tool, magic, ability and strategy steps then fill the
/// character list window, start the matching menu singleton and call the move-window callback with
/// true. End runs the end callback and, only when a decide callback is registered, clears the
/// move-window callback before running decide. The action-end and action-move-window callbacks sit
/// in separate protected fields that End never touches.
/// </summary>
public abstract class BattleMenuBaseProcess {
	private WhenProcessEndDelegate _processEndMethod = null;

	private WhenProcessDecideDelegate _processDecideMethod = null;

	private WhenProcessMoveWindowDelegate _processMoveWindowMethod = null;

	//--------------------------

	protected WhenProcessEndDelegate _processEndDelegate = null;
	/// <summary>
	/// This field and _processEndDelegate above are set only through SetActionMoveWindowDelegate
	/// and SetWhenActionEndDelegate, and run only by their own Call methods, independent of the
	/// private process callbacks.
	/// </summary>
	protected WhenProcessMoveWindowDelegate _actionMoveWindow = null;

	//--------------------------

	public BattleMenuBaseProcess(BattleMenuProcess outer)
	{
		this.Outer = outer;
	}

	/// <summary>
	/// The owning menu process, fixed at construction; subclasses ask it whether monster selection
	/// starts or what command a member is currently entering.
	/// </summary>
	protected BattleMenuProcess Outer { get; private set; }

	/// <summary>
	/// The party member this step works for; each subclass's Begin sets it before any use.
	/// </summary>
	protected int PartyOrder { get; set; }

	//--------------------------

	public void SetProcessEndDelegate(WhenProcessEndDelegate method)
	{
		this._processEndMethod = method;
	}

	private void CallProcessEndDelegate() 
	{
		if (this._processEndMethod != null) {
			this._processEndMethod();
		}
	}

	public void SetProcessDecideDelegate(WhenProcessDecideDelegate method)
	{
		this._processDecideMethod = method;
	}

	private void CallProcessDecideDelegate() 
	{
		if (this._processDecideMethod != null) {
			this._processDecideMethod();
		}
	}

	public void SetProcessMoveWindowDelegate(WhenProcessMoveWindowDelegate method)
	{
		this._processMoveWindowMethod = method;
	}

	public void CallProcessMoveWindowDelegate(bool sw) 
	{
		if (this._processMoveWindowMethod != null) {
			this._processMoveWindowMethod(sw);
		}
	}

	//--------------------------

	public void SetActionMoveWindowDelegate(WhenProcessMoveWindowDelegate method)
	{
		this._actionMoveWindow = method;
	}

	public void CallActionMoveWindowDelegate(bool sw)
	{
		if (_actionMoveWindow != null) {
			_actionMoveWindow(sw);
		}
	}

	//--------------------------

	public void SetWhenActionEndDelegate(WhenProcessEndDelegate method)
	{
		_processEndDelegate = method;
	}

	public void CallWhenActionEndDelegate()
	{
		if (_processEndDelegate != null) {
			_processEndDelegate();
		}
	}

	//--------------------------

	public virtual void End()
	{
		// The end callback runs first, whether or not a decide callback is registered.
		this.CallProcessEndDelegate();
		
		//---------------------------------

		if (this._processDecideMethod != null) {
			// After this, CallProcessMoveWindowDelegate does nothing until a new callback is
			// registered.
			this.SetProcessMoveWindowDelegate(null);
			this.CallProcessDecideDelegate();
		}
	}

	//--------------------------

	protected BattleCommandMenu_V2 GetCommandMenu()
	{
		return BattleCommandMenu_V2.Get();
	}

	//--------------------------

	public delegate void WhenProcessEndDelegate();
	public delegate void WhenProcessDecideDelegate();
	public delegate void WhenProcessMoveWindowDelegate(bool sw);
}

class BattleMenuAttackProcess : BattleMenuBaseProcess {
    //--------------------------

    public void Begin(int order)
	{
		this.PartyOrder = order;

		// The window is moved only when the outer process reports that monster selection starts;
		// otherwise the move-window callback is dropped so later calls to it do nothing.
		if (this.Outer.CheckStartSelectMonster() == true) {
			this.CallProcessMoveWindowDelegate(true);
		} else {
			this.SetProcessMoveWindowDelegate(null);
		}
	}

	public override void End()
	{
		base.End();
	}

	//--------------------------

	public BattleMenuAttackProcess(BattleMenuProcess outer) : base(outer)
	{
	}
}

class BattleMenuToolProcess : BattleMenuBaseProcess {
    //--------------------------

    public void Begin(int order)
	{
		this.PartyOrder = order;

		// The list window is filled for this member before the tool menu starts; magic and ability
		// follow the same order.
		this.GetCommandMenu().listAndCharWindow.InitCharacterToolSelect(this.PartyOrder);
		BattleCommandMenuTool.Get().StartMenu();

		this.CallProcessMoveWindowDelegate(true);
	}

	public override void End()
	{
		base.End();
	}

	//--------------------------

	public BattleMenuToolProcess(BattleMenuProcess outer) : base(outer)
	{
	}
}

class BattleMenuMagicProcess : BattleMenuBaseProcess {
	//--------------------------

    public void Begin(int order)
	{
		this.PartyOrder = order;

		this.GetCommandMenu().listAndCharWindow.InitCharacterMagicSelect(this.PartyOrder);
		BattleCommandMenuMagic.Get().StartMenu();

		this.CallProcessMoveWindowDelegate(true);
	}

	public override void End()
	{
		base.End();
	}

	//--------------------------

	public BattleMenuMagicProcess(BattleMenuProcess outer) : base(outer)
	{
	}
}

class BattleMenuAbilityProcess : BattleMenuBaseProcess {
    //--------------------------

    public void Begin(int order)
	{
		this.PartyOrder = order;

		this.GetCommandMenu().listAndCharWindow.InitCharacterSkillSelect(this.PartyOrder);
		BattleCommandMenuSkill.Get().StartMenu();

		this.CallProcessMoveWindowDelegate(true);
	}

	public override void End()
	{
		base.End();
	}

	//--------------------------

	public BattleMenuAbilityProcess(BattleMenuProcess outer) : base(outer)
	{
	}
}

class BattleMenuStrategyProcess : BattleMenuBaseProcess {
    //--------------------------

    public void Begin(int order)
	{
		this.PartyOrder = order;

		//-------------------

		BattleTactics istics = this.Outer.GetValidPlayerMovesInputing(PartyOrder).operation;
		if (istics == BattleTactics.NONE) {
			PLAYER_AI_TYPE type = GUIUtility.GetTacticsByOrder(PartyOrder);
			istics = BattleUtility.ConvertTacticsType(type);
		}
			
		//-------------------

		this.GetCommandMenu().listAndCharWindow.InitStrategySelect(PartyOrder, istics);
		BattleCommandMenuStrategy.Get().StartMenu();

		//-------------------

		this.CallProcessMoveWindowDelegate(true);
	}

	public override void End()
	{
		base.End();
	}

	//--------------------------

	public BattleMenuStrategyProcess(BattleMenuProcess outer) : base(outer)
	{
	}
}
