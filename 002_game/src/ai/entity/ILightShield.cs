/*
 * Declares a movable, animable light shield with a mode, a host, a hit count, shape geometry and a
 * shape, plus a record of which entity and attack source broke it.
 */
namespace game.ai.entity
{
    using mono.data;
    using game.ai.machine.vo;
    using pure.stateMachine.interfaces;
    using pure.utils.mathTools;

    public interface ILightShield : IComplexEntity, IAnimable , game.physic.IMovable
    {
      ActionMode mode { get; set; }

	  IModelEntity host { get; set; }

	  int hit { get; set; }

	  float width { get; }

	  float angle { get; }

	  float distance { get; }

	  float orientation { get; }

	  void SetBroken(IModelEntity broker,IAttackSource src);

      bool GetBroken(out IModelEntity broker,out IAttackSource src);

      ShapeShield GetShape();
	}
}
