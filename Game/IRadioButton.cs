/// <summary>
/// Radio-button state (value, name and int data), plus a separate contract for playing a
/// transition.
/// </summary>
public interface IRadioButton
{
	bool Value {
		get;
		set;
	}

	string name {
		get;
		set;
	}

	int Data {
		get;
		set;
	}
}

public interface IRadioButtonTransition
{
	void PlayTransition();
}
