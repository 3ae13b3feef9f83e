// Stand-in for NGUI's UIInput: a text field's value (limited and validated as set up), shown on its label
// (or the default text when empty); onChange runs when the value changes, onSubmit on Submit().
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public enum InputType
	{
		Standard,
		AutoCorrect,
		Password,
	}

	public enum Validation
	{
		None,
		Integer,
		Float,
		Alphanumeric,
		Username,
		Name,
		Filename,
	}

	public delegate char OnValidate(string text, int charIndex, char addedChar);

	public static UIInput current;

	public UILabel label;
	public InputType inputType = InputType.Standard;
	public Validation validation = Validation.None;
	public int characterLimit = 0;
	public OnValidate onValidate;

	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected string mValue;
	protected string mDefaultText;
	protected bool mDefaultTextSet;

	public string value
	{
		get { return mValue ?? ""; }
		set { Set(value, true); }
	}

	/// <summary>Shown on the label while the value is empty (the label's own text until set).</summary>
	public string defaultText
	{
		get
		{
			if (!mDefaultTextSet && label != null) return label.text;
			return mDefaultText ?? "";
		}
		set
		{
			mDefaultText = value;
			mDefaultTextSet = true;
			UpdateLabel();
		}
	}

	/// <summary>Sets the value (limited and validated); onChange runs if it changed and notify is set.</summary>
	public void Set(string text, bool notify = true)
	{
		if (!mDefaultTextSet && label != null)
		{
			mDefaultText = label.text;
			mDefaultTextSet = true;
		}
		text = Validate(text ?? "");
		if (characterLimit > 0 && text.Length > characterLimit) text = text.Substring(0, characterLimit);
		if (text == (mValue ?? "")) { UpdateLabel(); return; }
		mValue = text;
		UpdateLabel();
		if (notify) ExecuteOnChange();
	}

	private string Validate(string text)
	{
		if (validation == Validation.None && onValidate == null) return text;
		StringBuilder sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; i++)
		{
			char c = onValidate != null ? onValidate(sb.ToString(), sb.Length, text[i]) : Validate(sb.ToString(), sb.Length, text[i]);
			if (c != 0) sb.Append(c);
		}
		return sb.ToString();
	}

	protected char Validate(string text, int pos, char ch)
	{
		switch (validation)
		{
			case Validation.Integer:
				if (ch >= '0' && ch <= '9') return ch;
				if (ch == '-' && pos == 0 && !text.Contains("-")) return ch;
				return (char)0;
			case Validation.Float:
				if (ch >= '0' && ch <= '9') return ch;
				if (ch == '-' && pos == 0 && !text.Contains("-")) return ch;
				if (ch == '.' && !text.Contains(".")) return ch;
				return (char)0;
			case Validation.Alphanumeric:
				return char.IsLetterOrDigit(ch) && ch < 128 ? ch : (char)0;
			case Validation.Username:
				if (char.IsLetterOrDigit(ch) && ch < 128) return char.ToLowerInvariant(ch);
				return ch == '_' ? ch : (char)0;
			case Validation.Filename:
				return "/\\:*?\"<>|".IndexOf(ch) >= 0 ? (char)0 : ch;
			case Validation.Name:
				if (char.IsLetter(ch)) return (pos == 0 || text[pos - 1] == ' ') ? char.ToUpperInvariant(ch) : char.ToLowerInvariant(ch);
				if (ch == ' ' && pos > 0 && text[pos - 1] != ' ') return ch;
				if (ch == '\'' && pos > 0 && text.IndexOf('\'') < 0) return ch;
				return (char)0;
		}
		return ch;
	}

	/// <summary>Runs onSubmit with UIInput.current set to this field.</summary>
	public void Submit()
	{
		if (current != null) return;
		current = this;
		try
		{
			EventDelegate.Execute(onSubmit);
		}
		finally
		{
			current = null;
		}
	}

	protected void ExecuteOnChange()
	{
		if (current != null) return;
		current = this;
		try
		{
			EventDelegate.Execute(onChange);
		}
		finally
		{
			current = null;
		}
	}

	/// <summary>Shows the value (masked for passwords), or the default text when empty.</summary>
	public void UpdateLabel()
	{
		if (label == null) return;
		string v = mValue ?? "";
		if (v.Length == 0)
		{
			if (mDefaultTextSet) label.text = mDefaultText ?? "";
			return;
		}
		label.text = inputType == InputType.Password ? new string('*', v.Length) : v;
	}
}
