/*
 * Declares a fired bullet, an entity that can launch further bullets and that moves, rotates,
 * scales and ticks. It carries a space transform and layer, playing and stopped flags, flight data
 * such as previous and ground positions, a delay with its time scale type, and a destination. It
 * also holds sibling and bounce counters, its target, host and controller, a time scale that
 * entries are added to and popped from, and hit counts keyed by long ids. Init connects it to an
 * emitter, launcher, input and output before Start.
 */
using UnityEngine;

namespace game.ai.firefx.interfaces
{
	using game.ai.entity;
    using bullet.emit;
    using input;
    using game.physic;
    using pure.stateMachine.interfaces;
    using pure.ticker;
    using System.Collections.Generic;
    using pure.utils.timeScale;

    public interface IBullet : IBulletLauncher, IComplexEntity, IEntity, IMovable, IRotatable, ITicker ,IScalable
	{

		Transform space { get; }

		bool sycnLayer { get; }

		int spaceLayer { get; }

		bool playing { get; set; }

		bool stopped { get; set; }

		Vector3 prevPosition{ get; }

		bool isFlyBullet { get; set; }

		Vector3 groudPosition{ get; set; }

		float delay { get; set; }

		pure.utils.timeScale.TimeScaleType delayScaleType{ get; set; }

		OrientMode orientMode { get; set; }

		Vector3 destinty{ get; set; }

		bool visible { get; set; }

		int index { get; set; }

		int cntSibling { get; set; }

		int cntBounce { get; set; }

        IModelEntity target { get; set; }

		IFireFxControl controller { get; }

		IModelEntity host { get; }

		TimeScale timeScale{ get; }
        TimeScaleType timeScaleType {get;}

        void AddTimeScale(TimeScaleData val);
        void PopTimeScale();

        IDictionary<long, int> targetHit { get; }

        /// <summary>
        /// 初始化 调用FireFxControl.CreateBullet(emit) 时进入
        /// </summary>
        /// <param name="emit">发射器</param>
        /// <param name="launcher">发射器</param>
        /// <param name="input">输入</param>
        /// <param name="output">输出</param>
		void Init( BulletEmitBase emit , IBulletLauncher launcher , FireFxInput input , FireFxOutput output );

        

        /// <summary>
        /// 启动 发射器一次产出多个子弹时可以在 Launcher的行为树执行前最后进入
        /// </summary>
		void Start ();


	}
}
