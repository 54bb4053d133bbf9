using System;
using DQText;

/// <summary>
/// Tags a state with the message-window text (category and text name) shown in it.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class MessageAttribute : Attribute
{
	public MessageWindowStringTag.Category Category;
	public MessageWindowStringTag.Text Text;

	public MessageAttribute(MessageWindowStringTag.Category category, MessageWindowStringTag.Text text)
	{
		Category = category;
		Text = text;
	}
}
