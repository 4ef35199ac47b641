/*
 * Command objects for the swipe directions; each subclass passes itself to GameCore.HandleInput.
 */
using UnityEngine;

public class InputCommand
{
	/// <summary>
	/// Empty default, so a plain InputCommand performs no action.
	/// </summary>
	public virtual void Execute()
	{
		
	}
}

public class MoveLeft: InputCommand
{

	public override void Execute ()
	{
		SingletonMonoBehaviour<GameCore>.Instance.HandleInput(this);
	}
}

public class MoveRight: InputCommand
{
	
	public override void Execute ()
	{
		SingletonMonoBehaviour<GameCore>.Instance.HandleInput(this);
	}
}
public class Jump: InputCommand
{
	
	public override void Execute ()
	{
		SingletonMonoBehaviour<GameCore>.Instance.HandleInput(this);
	}
}
public class Down: InputCommand
{
	
	public override void Execute ()
	{
		SingletonMonoBehaviour<GameCore>.Instance.HandleInput(this);
	}
}
