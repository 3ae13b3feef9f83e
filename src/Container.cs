/// <summary>
/// Holds one value that a coroutine hands back to its caller (coroutines cannot take out
/// parameters).
/// </summary>
public class Container<T>
{
	public T contents;

	public Container()
	{
	}

	public Container(T value)
	{
		contents = value;
	}
}
