/*
 * Holds the scene references for a character selection panel: two action buttons with their links,
 * an arrow, before and after info labels, twelve icon and item slots, and the positions of the
 * bottom and middle windows.
 */
using UnityEngine;

public class FieldToolPassCharacterSelect : SelectTargetPartyWithBag
{
	private const int ActionNum = 2;

	public OneSelectButton[] actionButton;

	public GameObject[] actionButtonLink;

	public GameObject[] buttonLinkPoint;

	public Transform[] arrowLinkTransform;

	public UITweener characterSelectWindowTween;

	public UISprite[] iconField;

	public UILabel[] itemField;

	public UILabel[] beforeInfo;

	public UILabel[] afterInfo;

	public UIAreaItemPanelRadioButton charSelect;

	public UILabel whoLabel;

	public Transform charSelectArrow;

	public UILabel nameLabel;

	public UISprite beforeIcon;

	public UISprite afterIcon;

	public UILabel toMark;

	public Color pointUpColor;

	public Color pointDownColor;

	public GameObject bottomWindow;

	public GameObject middleWindow;

	public Transform bottomWindowPos;

	public Transform middleWindowPos;

	public FieldToolPassCharacterSelect()
	{
		// Preallocates every array, so the slots exist before any assignment: 2 action buttons and
		// links (matching `ActionNum`), 3 link points, 5 arrow transforms, 12 icon and item
		// fields, and 3 before and after labels.
		this.actionButton = new OneSelectButton[2];
		this.actionButtonLink = new GameObject[2];
		this.buttonLinkPoint = new GameObject[3];
		this.arrowLinkTransform = new Transform[5];
		this.iconField = new UISprite[12];
		this.itemField = new UILabel[12];
		this.beforeInfo = new UILabel[3];
		this.afterInfo = new UILabel[3];
		return;
	}
}
