/// <summary>
/// Base for event listeners; onNotify ignores every event unless overridden.
/// </summary>
public class Observer
{
	public virtual void onNotify (GameEvent e) {}
}
