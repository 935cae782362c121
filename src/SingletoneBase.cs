/*
 * Lazily creates one shared T with new() on the first Instance read.
 */
using PlayFab;
using PlayFab.ClientModels;

public abstract class SingletoneBase<T> where T : new()
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new T();
			}
			return instance;
		}
	}
}
