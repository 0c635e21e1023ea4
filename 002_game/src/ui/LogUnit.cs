namespace game.ui
{
	/// <summary>
	/// Pools call Start, then MoveNext each tick until it returns false; Stop aborts early.
	/// </summary>
	public abstract class LogUnit
	{
		internal LogPool pool { get; set; }

		internal abstract void Start();
		internal abstract void Stop();
		internal abstract bool SameTo(LogUnit rhs);
		internal abstract bool MoveNext();
	}
}
