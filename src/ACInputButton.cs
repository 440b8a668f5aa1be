using UnityEngine;

public class ACInputButton : MonoBehaviour {

	public bool IsPressed = false;

	private bool isClicked = false;

	/// <summary>
	/// IsPressed tracks a held button; isClicked latches a single tap until read.
	/// </summary>
	public void OnPress(bool pressed)
	{
		IsPressed = pressed;
	}

	public void OnClick()
	{
		isClicked = true;
	}

	/// <summary>
	/// A hidden button gets no release, so it lets go when it is hidden.
	/// </summary>
	void OnDisable()
	{
		IsPressed = false;
	}

	/// <summary>
	/// Reading consumes the click, so only the first caller per tap sees true.
	/// </summary>
	public bool IsClicked()
	{
		bool clicked = isClicked;
		isClicked = false;
		return clicked;
	}
}
