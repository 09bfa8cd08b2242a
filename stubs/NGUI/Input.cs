// Stand-in for NGUI's input side (NGUI is outside code): taps (UICamera.Click, called by the host as
// NGUI's camera would), UIButton, UIButtonMessage, UICheckbox with radio groups, and
// UICheckboxControlledObject.
using UnityEngine;

public static class UICamera
{
	// Sends OnClick to an active object whose collider is on; returns whether it was delivered.
	public static bool Click(GameObject go) => Send(go, "OnClick", null);

	// A touch going down on an object or coming up (OnPress with true, then false).
	public static bool Press(GameObject go, bool pressed) => Send(go, "OnPress", pressed);

	static bool Send(GameObject go, string message, object value)
	{
		if (!go.activeInHierarchy || go.collider == null || !go.collider.enabled) return false;
		go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		return true;
	}
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled { get { return collider.enabled; } set { collider.enabled = value; } }
}

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnPress, OnRelease }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnClick()
	{
		if (trigger == Trigger.OnClick) Send();
	}

	void OnPress(bool isPressed)
	{
		if (trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease)) Send();
	}

	void Send()
	{
		if (target != null && !string.IsNullOrEmpty(functionName))
			target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);
	public OnStateChange onStateChange;
	public bool startsChecked;
	public bool mChecked;
	public Transform radioButtonRoot;
	public bool optionCanBeNone;

	public bool isChecked { get { return mChecked; } set { Set(value); } }

	void Start()
	{
		mChecked = !startsChecked;
		Set(startsChecked);
	}

	void OnClick()
	{
		if (!enabled || (radioButtonRoot != null && mChecked && !optionCanBeNone)) return;
		Set(!mChecked);
	}

	// Set before Start (the engine's started flag), the state also becomes the starting state.
	void Set(bool state)
	{
		if (!started) startsChecked = state;
		if (mChecked == state) return;
		mChecked = state;
		if (state && radioButtonRoot != null)
			foreach (UICheckbox other in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
				if (other != this) other.Set(false);
		if (onStateChange != null) onStateChange(state);
		gameObject.SendMessage("OnActivate", state, SendMessageOptions.DontRequireReceiver);
	}
}

public class UICheckboxControlledObject : MonoBehaviour
{
	public GameObject target;

	void OnActivate(bool state)
	{
		target.SetActive(state);
	}
}
