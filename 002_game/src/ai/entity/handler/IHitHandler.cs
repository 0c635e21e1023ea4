/*
 * Declares a hit reaction; SetSelf, SetPrev and Start each return an IHitHandler so setup can be
 * chained, then Tick advances it by time.
 */
namespace game.ai.entity.handler
{

	public interface IHitHandler
	{

		bool deadly { get; }

		bool done { get; }

		bool breakable { get; }

		bool onAir { get; }

		bool Block( HitInfo info );

		IHitHandler SetSelf( IModelEntity self);

		IHitHandler SetPrev(IHitHandler prev);

		IHitHandler Start();

		void Tick( double now );

		void Stop();

	}


}
