/// <summary>
/// A state of the FSM, found by its STATE id.
/// </summary>
public abstract class State
{
	public int STATE;

	public abstract void Enter();
	public abstract void Execute(float delta);
	public abstract void Exit();
}
