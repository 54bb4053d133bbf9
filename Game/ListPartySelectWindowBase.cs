using UnityEngine;

/// <summary>
/// A list window that also picks a party member as the target (through its
/// PartyPlayerTargetSelector); the face panel calls back into this window by name.
/// </summary>
public class ListPartySelectWindowBase : ListWindowBase, IPartyPlayerTargetSelector
{
	public PartyPlayerTargetSelector partyPlayerTargetSelector { get; set; }

	public void CreatePartyPlayerTargetSelector()
	{
		if (partyPlayerTargetSelector == null)
		{
			partyPlayerTargetSelector = new PartyPlayerTargetSelector();
		}
	}

	public void DestroyPartyPlayerTargetSelector()
	{
		partyPlayerTargetSelector = null;
	}

	// 最後に顔パネルを出したか
	public bool lastShowCharacter { get; protected set; }

	public virtual void ResetShowCharacterInfo()
	{
		lastShowCharacter = false;
	}

	public void ShowCharacterWindow(bool show)
	{
		if (partyPlayerTargetSelector != null)
		{
			partyPlayerTargetSelector.ShowCharacterWindow(show);
			lastShowCharacter = show;
		}
	}

	// 顔パネルからの呼び出し: 1回押し
	public void ActivateTargetPlayerInvoke()
	{
		if (partyPlayerTargetSelector != null)
		{
			partyPlayerTargetSelector.ActivateTargetPlayerInvoke();
		}
	}

	// 顔パネルからの呼び出し: 2回押し
	public void TwiceTapTargetPlayerInvoke()
	{
		if (partyPlayerTargetSelector != null)
		{
			partyPlayerTargetSelector.TwiceTapTargetPlayerInvoke();
		}
	}

	public override void Dispose()
	{
		DestroyPartyPlayerTargetSelector();
		base.Dispose();
	}
}
