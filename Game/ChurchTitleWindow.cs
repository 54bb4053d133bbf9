/*
 * Shows common message msgId in the first text label, then opens the window with tween 1.
 */
using UnityEngine;

public class ChurchTitleWindow : ChurchDelayWindow
{

	public ChurchTitleWindow()
	{
	}
	
	public override bool Open( int msgId )
	{
		string message	=MessageManager.GetCommonMsgBody( msgId, true );
		windowPrefabTag.textList[0].text	=message;
		windowPrefabTag.textList[0].messageId =msgId;
		return base.Open(1);
	}

	
}
