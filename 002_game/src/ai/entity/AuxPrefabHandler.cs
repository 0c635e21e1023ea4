/*
 * Adds a prefab to a model entity. The prefab is loaded only while the entity is in view. The
 * handler detaches itself when its due time passes or when its lock count drops to zero or below.
 * Each Tick advances the load coroutine by one step and then calls OnUpdate, and the loaded asset
 * is exposed to subclasses through prefab. Exit runs OnExit, clears the entity and sets a flag
 * that makes later ticks return at once.
 */
using System.Collections;
using XLua;
using pure.assetdb;
using pure.entity.interfaces;
using pure.stateMachine.interfaces;
using pure.ticker;
using pure.utils.color;
using game.manager;
using game.mono;
using UnityEngine;
using Object = System.Object;

namespace game.ai.entity
{
    public abstract class AuxPrefabHandler : IAuxInternalTick
    {
        public bool visible { get; set; }
        public float alpha { get; set; }
        public Color color { get; set; }
        public bool useOcclusion { get; set; }
        public float scale { get; set; }

        public ColorMatrix colorTransform { get; set; }

        protected IModelEntity entity { get; private set; }

        private IEnumerator _runner;

        protected bool rendering { get; private set; }
        protected double duetime { get; }

        protected GameObject prefab { get; private set; }

        private readonly string _file;
        private readonly bool _hasPrefab;
        private bool _loaded;
        private int _usage;
        private bool _exit;

        protected AuxPrefabHandler(string file, double due)
        {
	        // ParseFile reports whether the path names a prefab; when it returns false, Tick never
	        // starts a load.
	        _hasPrefab    = PrefabLoader.ParseFile(file, out _file);
	        duetime = due;
        }

        protected abstract void UpdatePosition(Transform go, double now);

        void IAuxiliary.SetEntity(IEntity val)
        {
	        entity = (IModelEntity)val;
        }

        void IAuxiliary.Enter()
        {
	        rendering = entity.isRendering;
			// Resetting the count and flag lets a reused handler start unlocked and tick again
			// after an earlier Exit.
			_usage = 0;
			_exit = false;
			OnEnter();
        }

		/// <summary>
		/// 增加使用锁
		/// </summary>
		public void Lock()
		{
			_usage++;
		}
		/// <summary>
		/// 减少使用锁
		/// </summary>
		public void Unlock()
		{
			_usage--;
			// Detaches on the Unlock that brings the count to zero or below, e.g. two Lock calls
			// then two Unlock calls detach on the second; after Exit entity is null, so a late
			// Unlock does nothing.
			if (_usage <= 0 && entity != null)
			{
				entity.Detach<AuxPrefabHandler>(this);
			}
		}

		protected virtual void OnEnter()
        {

        }

        protected virtual void OnExit()
        {
        }

        [BlackList]
        void ITicker.Tick(double now)
        {
	        // Exit already ran do_exit when it set _exit, so nothing is left to do here.
	        if (_exit)
	        {
		        return;
	        }

	        // Strictly greater, so a tick exactly at duetime still runs.
	        if (now > duetime)
	        {
		        entity.Detach<AuxPrefabHandler>(this);
		        return;
	        }

	        // While the entity is out of view, a started load is paused and resumes stepping when
	        // it comes back into view.
	        rendering = entity.inView;
	        if (rendering)
	        {
		        // _loaded stops a second load after the first finishes, whether or not it produced
		        // a prefab.
		        if (_hasPrefab && !_loaded && _runner == null)
		        {
			        _runner = load_process();
		        }

		        // One loader step per tick; the runner is dropped once the enumerator reports
		        // completion.
		        if (_runner != null && !_runner.MoveNext())
				{
					_runner = null;
				}
			}
	        // Runs on every unexpired tick, in view or not, even before the prefab has loaded.
	        OnUpdate(now);
        }

        protected virtual  void OnUpdate(double now)
        {

        }

        private IEnumerator load_process()
        {
	        var loader = new PrefabLoader();

	        var e = loader.Load(_file, AssetLife.RemoveImmediatorly);
	        while (e.MoveNext())
	        {
		        yield return null;
	        }

	        // Set before the result check, so a failed load is not retried.
	        _loaded = true;

	        if (!loader.prefab) yield break;

	        prefab  = loader.prefab;
        }
        private void do_exit()
        {
	        OnExit();
	        // Clearing the entity makes a later Unlock skip the detach call.
	        entity = null;
        }

        [BlackList]
        void IAuxiliary.Exit()
        {
	        do_exit();
	        // From here on Tick returns immediately.
	        _exit = true;
        }
    }
}
