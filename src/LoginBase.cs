/*
 * Login runs a subclass's LoginProcess and, when given a callback, also records the player id in
 * UserInfo.
 */
using System;
using PlayFab;
using PlayFab.ClientModels;

public abstract class LoginBase
{
	protected abstract void LoginProcess(Action<LoginResult> result);

	public void Login(Action<LoginResult> result = null)
	{
		if (result == null)
		{

			LoginProcess((LoginResult r) =>
			{
			});
		}
		else
		{
			// Runs after the caller's handler, as delegates fire in the order added.
			result += (user) =>
			{
                SingletoneBase<UserInfo>.Instance.SetUser(user.PlayFabId);
            };

			LoginProcess(result);
		}
	}

	public virtual void Register(Action<RegisterPlayFabUserResult> result)
	{

	}
}
