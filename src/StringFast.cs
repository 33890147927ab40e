using System.Text;

/// <summary>
/// A reused text buffer for labels rebuilt every frame: S starts the text anew, A appends.
/// </summary>
public class StringFast
{
	readonly StringBuilder sb;

	public StringFast(int capacity)
	{
		sb = new StringBuilder(capacity);
	}

	public StringFast S(string value)
	{
		sb.Length = 0;
		return A(value);
	}

	public StringFast S(int value)
	{
		sb.Length = 0;
		return A(value);
	}

	public StringFast A(string value)
	{
		sb.Append(value);
		return this;
	}

	public StringFast A(int value)
	{
		sb.Append(value);
		return this;
	}

	public override string ToString()
	{
		return sb.ToString();
	}
}
