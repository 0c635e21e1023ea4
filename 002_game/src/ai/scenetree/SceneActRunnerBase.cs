/*
 * Runs a scene act behavior tree for one entity. A runner is built from a SceneActRoot, or from a
 * subtree of it, bound to an entity with SetEntity, started with Enter, then advanced by Tick
 * until the tree stops returning Running. Enter either reads the act's assets at once or starts a
 * preload coroutine. Tick pumps that coroutine and only evaluates the tree after it has finished.
 * When the tree finishes, or disposeAtEnd is set, Tick raises completeEvent and calls
 * OnActComplete. Exit stops the root, disposes the shared input/output pair and drops all
 * listeners.
 */
using System;
using System.Collections;
using game.ai.entity;
using game.asset;
using pure.assetdb;
using pure.behavior;
using pure.database.structure.tree;
using pure.scene.asset;
using pure.stateMachine.interfaces;
using pure.ticker;
using pure.utils.animation;
using pure.utils.events.simple;
using UnityEngine;
namespace game.ai.scenetree
{
    public abstract class SceneActRunnerBase : IBTRunner
    {
        /// <summary>
        /// Raised from Tick when the tree finishes. Its listeners are removed right after it is
        /// raised, so a subscriber sees at most one completion unless it registers again.
        /// </summary>
        public SimpleEvent<SceneActRunnerBase> completeEvent { get; } = new SimpleEvent<SceneActRunnerBase>();
        /// <summary>
        /// Raised only by ProcessNext, with this runner's own input/output pair.
        /// </summary>
        public SimpleEvent<SceneInput, SceneOutput> processNext { get; } = new SimpleEvent<SceneInput, SceneOutput>();
        /// <summary>
        /// Every node in the tree shares this input. It carries the runner, root, host, plot,
        /// current time and mode. Exit sets it to null, which is why ProcessNext and QuickComplete
        /// check it first.
        /// </summary>
        private SceneInput _input = new SceneInput();
        private SceneOutput _output = new SceneOutput();
        /// <summary>暂停</summary>
        private bool _paused;
        /// <summary>
        /// The tree this runner ticks. It is the same object as _root unless the two-argument
        /// constructor passes a subtree, and preload() only loads assets when the two are equal.
        /// </summary>
        private BehaviorTree<SceneInput, SceneOutput> _node;
        private SceneActRoot _root;
        /// <summary>
        /// Pending preload coroutine. While it is non-null, Tick does not evaluate the tree.
        /// </summary>
        private IEnumerator _anim_process;
        /// <summary>
        /// Passes root as the node too, so a runner built this way runs the whole act and does the
        /// preload.
        /// </summary>
        protected SceneActRunnerBase(SceneActRoot root) : this(root, root)
        {
        }
        protected SceneActRunnerBase(SceneActRoot root, BehaviorTree<SceneInput, SceneOutput> node)
        {
            _root = root;
            _node = node;
            _input.runner = this;
            _input.root = root;
            // The root is stored in _input before this check, but a null root still throws before
            // GetWorkData or treeSourceKey would dereference it.
            if (root == null)
            {
                throw new Exception("root is nil");
            }
            _input.workData = root.GetWorkData();
            // Stays -1 until SetEntity copies the entity's runtimeId.
            runnerId = -1;
            sourceKey = root.treeSourceKey;
            sourceId = root.treeSourceId;
        }
        public IBehaviorInput input => _input;
        public IModelEntity entity { get; private set; }
        public long entityId { get; private set; }
        public bool disposable { get; set; }
        public bool Done { get; private set; }
        public int runnerId { get; private set; }
        public int sourceId { get; }
        public string sourceKey { get; }
        public bool disposeAtEnd { get; set; }
        public SceneActRunnerBase SetPlot(game.mono.mono.Plot_Dll plot)
        {
            _input.plot = plot;
            return this;
        }
        /// <summary>
        /// Must run before Enter, because the preloader and QuickComplete use entity. If val is not
        /// an IModelEntity, this throws after _input.host has been set to null. A successful call
        /// also resets disposeAtEnd to false.
        /// </summary>
        public void SetEntity(IEntity val)
        {
            _input.host = val as IModelEntity;
            entity = val as IModelEntity;
            if (entity == null)
            {
                throw new Exception("Entity must be typeof IModelEntity");
            }
            entityId = entity.id;
            disposeAtEnd = false;
            runnerId = val.runtimeId;
        }
        public void Enter()
        {
            OnEnter();
        }
        protected virtual void OnEnter()
        {
            // The coroutine is advanced once right away. If it finishes on that first step, as it
            // does for a subtree runner, nothing is kept, and the first Tick goes straight to the
            // tree.
            if (AnimatorManager.loadMethod == AssetLoadMethod.Read)
            {
                new SceneActPreloader(entity, _root).Read();
            }
            else
            {
                _anim_process = preload();
                if (!_anim_process.MoveNext())
                {
                    _anim_process = null;
                }
            }
        }
        /// <summary>
        /// Only a runner whose node is the root loads the act's assets. Subtree runners end on the
        /// first step.
        /// </summary>
        private IEnumerator preload()
        {
            if (_root != _node)
            {
                yield break;
            }
            SceneActPreloader p = new SceneActPreloader(entity, _root).Load();//异步加载器
            while (!p.isDone)
            {
                yield return null;
            }
        }
        public void Tick(double now)
        {
            // Until preload finishes, Tick returns early, so input.now is not updated and no node
            // is updated, even when the runner is not paused.
            if (_anim_process != null && !_anim_process.MoveNext())
            {
                _anim_process = null;
            }
            if (_anim_process != null) return;
            if (!_paused)
            {
                _input.now = now;
                BehaviorStatus a = update_node(_node, _input, _output);
                // The act ends on Success or Failure, or on a still-running tree when disposeAtEnd
                // is set. Done and disposable are set before the event is raised, so listeners can
                // see them. The finally block makes sure OnActComplete and listener removal still
                // run if a listener throws.
                if (a != BehaviorStatus.Running || disposeAtEnd)
                {
                    try
                    {
                        Done = true;
                        disposable = true;
                        completeEvent.Invoke(this);
                    }
                    finally
                    {
                        OnActComplete();
                        //处理掉listener
                        completeEvent.RemoveAllListeners();
                    }
                }
            }
        }
        public void ProcessNext()
        {
            if (_input == null) return;
            processNext.Invoke(_input, _output);
        }
        /// <summary>
        /// Switches every node to Quick mode and ticks at once with the entity's clock. If preload
        /// is still pending, that tick returns early, but Quick mode stays set for later ticks.
        /// </summary>
        public void QuickComplete()
        {
            if (_input == null) return;
            _input.mode = ProcessMode.Quick;
            Tick(entity.time.time);
        }
        /// <summary>
        /// Walks the children in order like a sequence. Example: with children A (complete), B and
        /// C, A is skipped and B is updated; if B returns Running or Failure, that is the result
        /// and C is not reached. Only when every enabled child is already complete or returns
        /// Success does the walk return Success, so an empty node succeeds at once. Any other
        /// status throws.
        /// </summary>
        private static BehaviorStatus update_node(BehaviorTree<SceneInput, SceneOutput> node, SceneInput input, SceneOutput output)
        {
            for (int i = 0; i < node.numChildren; ++i)
            {
                BehaviorTree<SceneInput, SceneOutput> child = node.GetChildAt(i);
                if (!child.enabled)
                {
                    continue;
                }
                /*第一个non-success node*/
                if (child.GetStatus(input) == CompStatus.COMPLETE)
                {
                    continue;
                }
                var result = child.Update(input, output);
                switch (result)
                {
                    case BehaviorStatus.Failure:
                    case BehaviorStatus.Running:
                        return result;
                    case BehaviorStatus.Success:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            return BehaviorStatus.Success;
        }
        protected virtual void OnExit()
        {
        }
        /// <summary>
        /// OnExit runs first, while the fields are still set. The null checks make a second Exit
        /// only repeat OnExit and the listener removal.
        /// </summary>
        public void Exit()
        {
            OnExit();
            if (_root != null && _input != null && _output != null) _root.Stop(_input, _output);
            if (_input != null) _input.Dispose();
            if (_output != null) _output.Dispose();
            _root = null;
            _input = null;
            _output = null;
            entity = null;
            Done = true;
            disposable = true;
            processNext.RemoveAllListeners();
            completeEvent.RemoveAllListeners();
        }
        /// <summary>
        /// The flag makes Tick skip the tree. Only the top-level children are told to pause, and
        /// each gets the current input/output pair.
        /// </summary>
        public void Pause()
        {
            _paused = true;
            for (int i = 0; i < _node.numChildren; ++i)
            {
                _node.GetChildAt(i).Pause(_input, _output);
            }
        }
        public void Resume()
        {
            _paused = false;
            for (int i = 0; i < _node.numChildren; ++i)
            {
                _node.GetChildAt(i).Resume(_input, _output);
            }
        }
        /// <summary>
        /// Called from Tick's finally block, after completeEvent has been raised.
        /// </summary>
        protected abstract void OnActComplete();
    }
}
