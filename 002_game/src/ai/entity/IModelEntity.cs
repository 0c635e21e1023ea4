/*
 * Declares the main model entity, which combines the complex-entity, ticker, rotation, animation,
 * scale, entity, bullet launcher, movement and scene-object roles. It exposes one collection per
 * concern (render, shader, bone, buff, hit, action, think, property, attack, hit proof, anti-hit,
 * operation and targets), as well as the data, physic and IO auxiliaries and a random source.
 */
using pure.utils.events.simple;
using UnityEngine;
namespace game.ai.entity
{

	using physic;
	using mono.data;

	using pure.stateMachine.interfaces;
	using pure.ticker;
	using pure.utils.input;

	using ai.machine.vo;
	using firefx.interfaces;


	public interface IModelEntity : IComplexEntity , ITicker , IRotatable , IAnimable , IScalable , IEntity , IBulletLauncher ,
        IMovable , ISceneObject
	{

		bool interactive { get; set; }
		bool visible { get; set; }
		bool inView { get; set; } 
		bool focusable { get; set; }

		ai.entity.avatar.RenderCollection renderCollection { get; }

		ShaderCollection shaderCollection { get; }

		BoneCollection boneCollection { get; }

		BuffCollection buffCollection { get; }

		HitCollection hitCollection { get; }

		ActionCollection actionCollection { get; }

		ThinkCollection thinkCollection { get; }

		PropertyCollection propertyCollection { get; }

		AttackVOCollection attackCollection { get; }

		HitProofCollection hitProofCollection { get; }

        AntihitCollection antiHit { get; }

		OperationCollection operation { get; }

		TargetCollection targets { get; }

		ActionMode mode { get; set; }

		IAux_Data data { get; }

		IAuxPhysic physic { get; }

		BuffControlMode buffMode{ get; }

		/// <summary>
		/// Unlike data and physic, the IO auxiliary has a setter, so it can be replaced after the
		/// entity is created.
		/// </summary>
		IAuxIO io { get; set; }

		System.Random randomSeed { get; }

		float nextRandom { get; }

		SimpleEvent<TouchEventType> mouseEvent { get; }

		bool isRendering{ get; }

		Relation relation { get; set; }

		/// <summary>
		/// relation holds the entity's own Relation flags, while this method answers for one
		/// specific target.
		/// </summary>
		Relation GetRelationTo (IModelEntity target);

		bool active { get; }

		bool isHost{ get; }

		void OnInitialized();

	}
}
