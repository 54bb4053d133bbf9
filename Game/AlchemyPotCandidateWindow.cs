/*
 * Shows a scrolling list of candidate recipes with a fixed pool of five row widgets that are
 * recycled as the list scrolls, and lets the player pick one by touch. SetDraggablePanel sizes the
 * drag area for a new candidate count and puts the rows back at their start positions. UpdateItem
 * runs once per update: it first moves rows that have scrolled past a border to the other end of
 * the list, then reads touches inside the visible band. candidateRecipeTable records which
 * candidate index each pooled row shows, so selection and highlighting follow candidates rather
 * than rows. A first click selects a row, and a second click on the same candidate sets the Decide
 * button.
 */
using UnityEngine;

public class AlchemyPotCandidateWindow : AlchemyWindowBase
{

	/// <summary>
	/// Vertical distance between neighbouring rows; all row placement steps by this value, and the
	/// 92.5 offsets below are half of it.
	/// </summary>
	public const float RECIPE_WIDGET_SPACE_HEIGHT = 185f;
	/// <summary>
	/// The touch test in UpdateItem accepts x within 240 of collider 0, which is half this width.
	/// </summary>
	public const float RECIPE_WIDGET_SPACE_WIDTH = 480f;

	/// <summary>
	/// Largest number of rows the touch band between clipTop and clipBottom spans.
	/// </summary>
	public const int CLIP_NUM = 3;
	/// <summary>
	/// Size of the recycled row pool.
	/// </summary>
	public const int INIT_LIST_ITEM_NUM = 5;
	private GameInputManager inputManager;

	private UIDraggablePanel draggablePanel;

	private PrefabChildTag areaPanel;

	private PrefabChildTag scrollBar;

	private AlchemyPotCandidateCollision[] colider;

	/// <summary>
	/// For each pooled row slot, the candidate index that row currently shows; it starts as 0..4
	/// and is shifted by MoveItem as rows are recycled.
	/// </summary>
	private int[] candidateRecipeTable;

	private bool IsOpenDescription;

	/// <summary>
	/// True after a click has selected the current candidate, so that the next click on that same
	/// candidate decides.
	/// </summary>
	private bool is_first_click;

	/// <summary>
	/// Top and bottom y of the band where touches count; set in SetDraggablePanel.
	/// </summary>
	public float clipTop;

	public float clipBottom;

	private Vector3 initPos;

	/// <summary>
	/// Candidate count from the previous SetDraggablePanel call; row offsets there depend on the
	/// change from this value.
	/// </summary>
	private int oldCandidateNum;

	private int allCandidateNum;

	private int drawCandidateNum;

	private float upMoveBorder;

	private float downMoveBorder;

	/// <summary>
	/// Pool slots of the rows now at the top and bottom of the list; UpdateIndex rotates them
	/// modulo the pool size.
	/// </summary>
	private int upItemIndex;

	private int downItemIndex;

	private bool isPressedCandidate;

	/// <summary>
	/// Net number of rows recycled since the last reset: +1 for each row moved to the bottom, -1
	/// for each moved to the top.
	/// </summary>
	private int scrollItemNum;

	/// <summary>
	/// Candidate index of the highlighted row, or -1 when nothing is selected.
	/// </summary>
	public int selectCandidateRecipeIndex;

	public int AllCandidateNum
	{
		get
		{
			return this.allCandidateNum;
		}
	}

	public int DrawCandidateNum
	{
		get
		{
			return this.drawCandidateNum;
		}
	}

	public int UpItemIndex
	{
		get
		{
			return this.upItemIndex;
		}
	}

	public int DownItemIndex
	{
		get
		{
			return this.downItemIndex;
		}
	}

	public bool IsPressedCandidate
	{
		get
		{
			return this.isPressedCandidate;
		}
	}

	public nsAlchemyPot.CandidatePressBtn PressBtn { get; set; }

	public int ScrollItemNum
	{
		get
		{
			return this.scrollItemNum;
		}
	}

	public int SelectCandidateRecipeIndex
	{
		get
		{
			return this.selectCandidateRecipeIndex;
		}
	}

	/// <summary>
	/// Also locks UICamera input under this class's full name.
	/// </summary>
	public void PressDecideBtn()
	{
		this.PressBtn = nsAlchemyPot.CandidatePressBtn.Decide;
		UICamera.LockInput(base.GetType().FullName);
	}

	/// <summary>
	/// The pool size is fixed at INIT_LIST_ITEM_NUM, with one collider for each row widget. Row 0's
	/// starting position becomes initPos, the base for all later layout. The closing
	/// SetDraggablePanel(0) call leaves the list empty and hidden until a real count is set.
	/// </summary>
	public override void Init()
	{
		this.inputManager = GameInputManager.Get();
		this.draggablePanel = this.windowPrefabTag.prefabChildList[0].GetComponent<UIDraggablePanel>();
		this.scrollBar = this.windowPrefabTag.prefabChildList[1];
		this.areaPanel = this.draggablePanel.GetComponent<PrefabChildTag>().prefabChildList[0];
		this.initPos = this.areaPanel.prefabChildList[0].gameObject.transform.position;
		this.oldCandidateNum = INIT_LIST_ITEM_NUM;
		this.candidateRecipeTable = new int[INIT_LIST_ITEM_NUM];
		this.colider = new AlchemyPotCandidateCollision[INIT_LIST_ITEM_NUM];
		for (int i = 0; i < this.colider.Length; i++)
		{
			this.colider[i] = this.areaPanel.prefabChildList[i].GetComponent<AlchemyPotCandidateCollision>();
		}
		this.SetDraggablePanel(0);
	}

	/// <summary>
	/// Clears the selection and click state each time the window opens, so a click made in an
	/// earlier session cannot complete a decide.
	/// </summary>
	public override bool Open(int move_no = 0)
	{
		bool result = base.Open(move_no);
		this.selectCandidateRecipeIndex = -1;
		this.isPressedCandidate = false;
		this.is_first_click = false;
		return result;
	}

	/// <summary>
	/// Resets the list for num candidates: scroll count, the row-to-candidate table, clip band,
	/// drag bounds, row positions and recycle borders. The bounds height is num * 185, so scrolling
	/// covers every candidate while only five rows exist.
	/// </summary>
	public void SetDraggablePanel(int num)
	{
		this.scrollItemNum = 0;
		this.allCandidateNum = num;
		this.drawCandidateNum = this.candidateRecipeTable.Length;
		for (int i = 0; i < this.candidateRecipeTable.Length; i++)
		{
			this.candidateRecipeTable[i] = i;
		}
		int clipRowNum;
		// Example: num = 2 gives clipRowNum 2 and clipBottom = clipTop - 370; num = 10 is capped
		// at 3 rows, so clipBottom = clipTop - 555.
		if (this.allCandidateNum < CLIP_NUM)
		{
			clipRowNum = this.allCandidateNum;
		}
		else
		{
			clipRowNum = CLIP_NUM;
		}
		this.clipTop = this.initPos.y + 92.5f;
		this.clipBottom = this.clipTop - clipRowNum * RECIPE_WIDGET_SPACE_HEIGHT;
		this.draggablePanel.SetDragAmount(0f, 0f, false);
		Bounds bounds = this.draggablePanel.bounds;
		Vector3 size = bounds.size;
		size.y = RECIPE_WIDGET_SPACE_HEIGHT * this.allCandidateNum;
		bounds.size = size;
		this.draggablePanel.bounds = bounds;
		// Rows are offset by half the change in count since the previous call. From the initial 5
		// to 8 gives heightDiff 555, so each row moves up 277.5; calling again with 8 gives 0.
		float heightDiff = (this.allCandidateNum - this.oldCandidateNum) * RECIPE_WIDGET_SPACE_HEIGHT;
		this.oldCandidateNum = this.allCandidateNum;
		Vector3 rowPos = Vector3.zero;
		for (int j = 0; j < this.drawCandidateNum; j++)
		{
			// Rows past the candidate count are hidden; with num = 2, rows 2 to 4 are inactive.
			bool active = j < this.allCandidateNum && this.allCandidateNum != 0;
			this.areaPanel.prefabChildList[j].gameObject.SetActive(active);
			rowPos = this.initPos;
			rowPos.y -= RECIPE_WIDGET_SPACE_HEIGHT * j;
			rowPos.y += heightDiff * 0.5f;
			this.areaPanel.prefabChildList[j].gameObject.transform.position = rowPos;
		}
		// The drag amount is reset again after the rows move, so the positions read next for the
		// borders are taken at zero drag.
		this.draggablePanel.SetDragAmount(0f, 0f, false);
		rowPos = this.areaPanel.prefabChildList[0].gameObject.transform.position;
		// A row is recycled once it is one and a half rows beyond the first or last row's reset
		// position.
		this.upMoveBorder = rowPos.y + RECIPE_WIDGET_SPACE_HEIGHT + 92.5f;
		rowPos = this.areaPanel.prefabChildList[this.drawCandidateNum - 1].gameObject.transform.position;
		this.downMoveBorder = rowPos.y - RECIPE_WIDGET_SPACE_HEIGHT - 92.5f;
		this.upItemIndex = 0;
		this.downItemIndex = this.drawCandidateNum - 1;
		// With no candidates, the labels are cleared and both the panel and the scroll bar are
		// hidden.
		if (num == 0)
		{
			this.ResetCandidateRecipe();
			this.draggablePanel.gameObject.SetActive(false);
			this.scrollBar.gameObject.SetActive(false);
		}
		else
		{
			this.draggablePanel.gameObject.SetActive(true);
			this.scrollBar.gameObject.SetActive(true);
		}
	}

	public delegate void ScrollCallBack();

	/// <summary>
	/// OnDownScroll is called before each row moves from the top to the bottom, and OnUpScroll
	/// before each move the other way. This lets the caller refill that row, whose table entry
	/// MoveItem then updates. Touch handling afterwards only changes selection and PressBtn.
	/// </summary>
	public void UpdateItem(AlchemyPotCandidateWindow.ScrollCallBack OnUpScroll, AlchemyPotCandidateWindow.ScrollCallBack OnDownScroll)
	{
		bool noneMoved = false;
		// Repeats until no row is past a border, so a fast drag that crosses several rows in one
		// frame recycles them all before input is read.
		while (!noneMoved)
		{
			noneMoved = true;
			if (this.areaPanel.prefabChildList[this.upItemIndex].gameObject.transform.position.y >= this.upMoveBorder)
			{
				OnDownScroll();
				this.MoveItem(this.upItemIndex, this.downItemIndex, 1);
				noneMoved = false;
			}
			if (this.areaPanel.prefabChildList[this.downItemIndex].gameObject.transform.position.y <= this.downMoveBorder)
			{
				OnUpScroll();
				this.MoveItem(this.downItemIndex, this.upItemIndex, -1);
				noneMoved = false;
			}
		}
		bool isPress = this.inputManager.IsAnywherePress();
		bool isClick = this.inputManager.IsAnywhereClick();
		// Touch handling runs while the screen is pressed or on the frame of a click; only a click
		// sets isPressedCandidate or advances the select/decide sequence.
		if (isPress || isClick)
		{
			GameObject gameObject = this.windowPrefabTag.setInvokeList[0].gameObject;
			Vector2 nowTouchPos = this.inputManager.GetNowTouchPos();
			Vector2 beginTouchPos = this.inputManager.GetBeginTouchPos();
			// Both positions are converted to base resolution and then to GUI axes so they share a
			// space with clipTop, clipBottom and the colliders.
			TouchInputEventBase.ConvertRealToBasePos(ref nowTouchPos, nowTouchPos);
			TouchInputEventBase.ConvertRealToBasePos(ref beginTouchPos, beginTouchPos);
			TouchInputEventBase.ConvertAxisUnityToGUI(ref nowTouchPos, nowTouchPos);
			TouchInputEventBase.ConvertAxisUnityToGUI(ref beginTouchPos, beginTouchPos);
			// The press is ignored if either the current or the starting touch lies outside the
			// visible band, so a drag that began over the scroll area does not select anything.
			if (nowTouchPos.y > this.clipTop || nowTouchPos.y < this.clipBottom)
			{
				return;
			}
			if (beginTouchPos.y > this.clipTop || beginTouchPos.y < this.clipBottom)
			{
				return;
			}
			float leftEdge = this.colider[0].transform.position.x - 240f;
			float rightEdge = this.colider[0].transform.position.x + 240f;
			if (leftEdge <= beginTouchPos.x && beginTouchPos.x <= rightEdge)
			{
				for (int i = 0; i < this.colider.Length; i++)
				{
					// Example: the player clicks row 2, which shows candidate 7, while candidate 3
					// is selected. is_first_click is reset, then set with the PS2_OK sound, and
					// the selection becomes 7. A second click on candidate 7 finds is_first_click
					// true and calls PressDecideBtn.
					if (this.colider[i].IsPress(nowTouchPos))
					{
						if (isClick)
						{
							this.isPressedCandidate = true;
						}
						// Row presses map to PressBtn values 0 to 4 by pool slot, not by
						// candidate.
						this.PressBtn = (nsAlchemyPot.CandidatePressBtn)(0 + i);
						if (this.selectCandidateRecipeIndex != this.candidateRecipeTable[i])
						{
							this.is_first_click = false;
						}
						else if (this.is_first_click && isClick)
						{
							this.PressDecideBtn();
							SystemSeCall.Play(SystemSeCall.SystemSeId.SY_OK);
						}
						if (!this.is_first_click && isClick)
						{
							this.is_first_click = true;
							SystemSeCall.Play(SystemSeCall.SystemSeId.SY_PS2_OK);
						}
						this.selectCandidateRecipeIndex = this.candidateRecipeTable[i];
					}
				}
			}
			// The object in setInvokeList[0] is shown only once a candidate has been clicked.
			this.EnableObject(gameObject, this.isPressedCandidate);
			for (int j = 0; j < this.colider.Length; j++)
			{
				PrefabChildTag[] prefabChildList = this.colider[j].GetComponent<PrefabChildTag>().prefabChildList;
				UISlicedSprite component = prefabChildList[0].GetComponent<UISlicedSprite>();
				UISprite uisprite = prefabChildList[1].spriteList[0];
				// A row that is not selected keeps its current colour unless that colour is cyan,
				// which is turned back to white; this removes the old highlight but keeps other
				// tints. The selected candidate's row becomes cyan.
				Color color = Color.white;
				Color nowColor = component.color;
				if (nowColor != Color.cyan)
				{
					color = nowColor;
				}
				if (this.selectCandidateRecipeIndex == this.candidateRecipeTable[j])
				{
					color = Color.cyan;
				}
				component.color = color;
				for (int k = 1; k < 3; k++)
				{
					uisprite = prefabChildList[k].spriteList[0];
					uisprite.color = color;
				}
			}
		}
	}

	/// <summary>
	/// Puts row move_index one row past move_to_index and gives it the next candidate in that
	/// direction. Example: up=0, down=4 with row 4 showing candidate 4; moving row 0 with step 1
	/// places it 185 below row 4, makes it show candidate 5, and leaves up=1, down=0.
	/// </summary>
	private void MoveItem(int move_index, int move_to_index, int index_step)
	{
		Vector3 vector = this.areaPanel.prefabChildList[move_to_index].gameObject.transform.position;
		vector.y -= RECIPE_WIDGET_SPACE_HEIGHT * index_step;
		this.areaPanel.prefabChildList[move_index].gameObject.transform.position = vector;
		this.candidateRecipeTable[move_index] = this.candidateRecipeTable[move_to_index] + index_step;
		this.UpdateIndex(index_step);
	}

	/// <summary>
	/// Adding drawCandidateNum before the modulo keeps the result non-negative for n = -1: up=0
	/// becomes (0 - 1 + 5) % 5 = 4.
	/// </summary>
	private void UpdateIndex(int n)
	{
		this.scrollItemNum += n;
		this.upItemIndex = (this.upItemIndex + n + this.drawCandidateNum) % this.drawCandidateNum;
		this.downItemIndex = (this.downItemIndex + n + this.drawCandidateNum) % this.drawCandidateNum;
	}

	/// <summary>
	/// Fills row set_index with the recipe materials that are not already in the pot, packed into
	/// the first label slots, and puts the result item name in slot 2.
	/// </summary>
	public void SetCandidateRecipe(int set_index, int material_num, short[] in_material, short[] material, string[] material_name, Color[] material_color, string item_name, Color item_color)
	{
		PrefabChildTag component = this.areaPanel.gameObject.GetComponent<PrefabChildTag>();
		UILabel uilabel = null;
		bool noThirdMaterial = material[2] == 0;
		bool twoMaterials = material_num == 2;
		// PlayForward runs when the third recipe material is 0 or the pot holds two materials;
		// PlayReverse runs only when neither holds.
		if (noThirdMaterial && twoMaterials)
		{
			component.prefabChildList[set_index].GetComponent<TweenDelayPlay>().PlayForward();
		}
		else if (noThirdMaterial || twoMaterials)
		{
			component.prefabChildList[set_index].GetComponent<TweenDelayPlay>().PlayForward();
		}
		else
		{
			component.prefabChildList[set_index].GetComponent<TweenDelayPlay>().PlayReverse();
		}
		// Each pot material can cancel only one recipe material, so duplicates are counted
		// correctly. Example: recipe {A, B, C} with pot {B, A}. A matches pot[1] and B matches
		// pot[0], so skipNum is 2, and C lands in textList[2 - 2] = textList[0].
		int skipNum = 0;
		bool[] inMaterialUsed = new bool[material_num];
		for (int i = 0; i < 3; i++)
		{
			bool isInPot = false;
			for (int j = 0; j < material_num; j++)
			{
				if (!inMaterialUsed[j] && material[i] == in_material[j])
				{
					skipNum++;
					inMaterialUsed[j] = true;
					isInPot = true;
					break;
				}
			}
			if (!isInPot)
			{
				uilabel = component.prefabChildList[set_index].textList[i - skipNum].GetComponent<UILabel>();
				uilabel.color = material_color[i];
				uilabel.text = material_name[i];
			}
		}
		// Slot 2 is written last, so the item name replaces any material written there.
		uilabel = component.prefabChildList[set_index].textList[2];
		uilabel.text = item_name;
		uilabel.color = item_color;
	}

	/// <summary>
	/// Clears every pooled row to empty white labels, regardless of the current candidate count.
	/// </summary>
	public void ResetCandidateRecipe()
	{
		PrefabChildTag component = this.areaPanel.gameObject.GetComponent<PrefabChildTag>();
		UILabel uilabel = null;
		for (int i = 0; i < INIT_LIST_ITEM_NUM; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				uilabel = component.prefabChildList[i].textList[j].GetComponent<UILabel>();
				uilabel.color = Color.white;
				uilabel.text = string.Empty;
			}
			uilabel = component.prefabChildList[i].textList[2];
			uilabel.color = Color.white;
			uilabel.text = string.Empty;
		}
	}

	/// <summary>
	/// Switches the row's object and its collider together, so a disabled row also stops reacting
	/// to touches.
	/// </summary>
	public void SetCandidateRecipeEnable(int set_index, bool enb)
	{
		PrefabChildTag component = this.areaPanel.gameObject.GetComponent<PrefabChildTag>();
		GameObject go = component.prefabChildList[set_index].gameObject;
		this.EnableObject(go, enb);
		this.colider[set_index].Enable = enb;
	}

	/// <summary>
	/// The tween plays forward for a two-material pot and in reverse otherwise.
	/// </summary>
	public void SetAlchemyPotInWindow(string[] material_name, int material_num)
	{
		if (material_num == 2)
		{
			this.windowPrefabTag.tweenSpecialPlayList[0].PlayForward();
		}
		else
		{
			this.windowPrefabTag.tweenSpecialPlayList[0].PlayReverse();
		}
		int i;
		for (i = 0; i < material_num; i++)
		{
			this.windowPrefabTag.textList[i].text = material_name[i];
		}
		// i equals material_num here, so the label right after the last material name receives the
		// common message 61922.
		UILabel uilabel = this.windowPrefabTag.textList[i];
		int msgId = 61922;
		uilabel.messageId = msgId;
		this.SetTagString(uilabel, 0, MessageManager.GetCommonMsgBody(msgId, true), true);
	}

	/// <summary>
	/// The IsOpenDescription flag makes this and CloseDecideWindow play tweenList[4] only when the
	/// state actually changes.
	/// </summary>
	public void OpenDecideWindow()
	{
		if (!this.IsOpenDescription)
		{
			this.IsOpenDescription = true;
			this.windowPrefabTag.tweenList[4].Play(this.IsOpenDescription);
		}
	}

	public void CloseDecideWindow()
	{
		if (this.IsOpenDescription)
		{
			this.IsOpenDescription = false;
			this.windowPrefabTag.tweenList[4].Play(this.IsOpenDescription);
		}
	}

	/// <summary>
	/// Whites out every row and drops the pressed state.
	/// </summary>
	public void ResetRadioBtnInfo()
	{
		for (int i = 0; i < this.colider.Length; i++)
		{
			PrefabChildTag[] prefabChildList = this.colider[i].GetComponent<PrefabChildTag>().prefabChildList;
			UISlicedSprite component = prefabChildList[0].GetComponent<UISlicedSprite>();
			UISprite uisprite = prefabChildList[1].spriteList[0];
			Color color = Color.white;
			this.isPressedCandidate = false;
			// PressBtn values 0 to 4, which UpdateItem assigns for row presses, are cleared to
			// None; any other value, such as one set by PressDecideBtn, is left as it is.
			if ((int)this.PressBtn >= 0 && (int)this.PressBtn <= 4)
			{
				this.PressBtn = nsAlchemyPot.CandidatePressBtn.None;
			}
			component.color = color;
			for (int j = 1; j < 3; j++)
			{
				uisprite = prefabChildList[j].spriteList[0];
				uisprite.color = color;
			}
		}
	}

	/// <summary>
	/// References are released and base.Dispose is called only when UIDebug.IsMeasuresMemoryLeak is
	/// set; otherwise nothing happens.
	/// </summary>
	public override void Dispose()
	{
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			this.inputManager = null;
			this.draggablePanel = null;
			this.areaPanel = null;
			this.scrollBar = null;
			this.colider = null;
			this.candidateRecipeTable = null;
			base.Dispose();
		}
	}

	private enum ItemInPotText
	{
		CandidateMaterial1,
		CandidateMaterial2,
		Finished
	}
}
