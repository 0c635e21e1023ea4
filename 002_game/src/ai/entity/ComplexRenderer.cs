/*
 * Renders an entity as a group of child renderers hosted under one generated GameObject. Children
 * are filled through a BeginAdd, Add, EndAdd sequence, after which each child is connected to
 * every other child. Each tick, all children are ticked with a shared context. When any child has
 * signalled a change, the first visible collider child becomes the entity's physics model and
 * watchers are notified.
 */
using System;
using game.physic;
using pure.stateMachine.interfaces;
using pure.utils.events.simple;
using pure.utils.task;
using Object = UnityEngine.Object;

namespace game.ai.entity
{
    public class ComplexRenderer : RendererCore
    {
        /// <summary>
        /// This counter is shared by all instances and only gives each generated object a distinct
        /// name.
        /// </summary>
        static int count;

        public string name
        {
            get { return model.name; }
            set { model.name = value; }
        }
        IChildRenderer[] _children = new IChildRenderer[0];
        bool _childChanged;
        /// <summary>
        /// Add throws while the renderer is locked. It starts locked, so BeginAdd must run before
        /// any Add.
        /// </summary>
        bool _locked = true;
        int _index;
        public ComplexRenderer()
            : base()
        {
            var o = new UnityEngine.GameObject("complex " + count++) { layer = 16 };
            // The entity_ref component links the GameObject back to this renderer.
            var xx = o.AddComponent<entity_ref>();
            xx.render = this;
            model = o;
            transform = o.transform;

            if (game.manager.SceneCenter.root)
            {
                transform.SetParent(game.manager.SceneCenter.root.transform, true);
            }
        }

        public int numChildren
        {
            get { return _children != null ? _children.Length : 0; }
        }

        /// <summary>begin adding children, may call multiple times</summary>
        public void BeginAdd(int num)
        {
            // Exits the previous children first. At most num children may then be added, filling
            // slots in order.
            clear_children();
            _index = 0;
            _children = new IChildRenderer[num];
            _locked = false;
        }

        public void Add(IChildRenderer child)
        {
            if (_locked) throw new Exception("locked");

            child.index = _index;
            _children[_index] = child;
            child.Enter(this);
            child.AddListener(on_child_change);
            _index++;
        }

        public void EndAdd()
        {
            // Connects each child to every other child in both directions; with three children
            // this makes six ConnectTo calls. Every one of the num slots must be filled before
            // EndAdd.
            var num = _children.Length;
            for (var i = 0; i < num; i++)
            {
                for (int j = 0; j < num; j++)
                {
                    if (i == j)
                    {
                        continue;
                    }

                    _children[i].ConnectTo(_children[j]);
                }
            }

            _locked = true;
        }

        void on_child_change()
        {
            _childChanged = true;
        }

        protected override void OnTick()
        {
            // The same context starts with frame -1 and is passed by ref to each child in order,
            // so a change made by one child is seen by the children after it.
            var ctx = new ChildContext { frame = -1 };
            for (var i = 0; i < _children.Length; i++)
            {
                _children[i].Tick(ref ctx);
            }

            if (_childChanged)
            {
                _childChanged = false;
                update_physic();
                OnModelChanged();
            }
        }

        void update_physic()
        {
            for (int i = 0; i < _children.Length; i++)
            {
                var c = _children[i];
                // Only the first child that is visible, has a model and carries the Collider flag
                // is used. An attached physics auxiliary is reused; otherwise a new one is
                // attached.
                if (c.visible && c.model != null && (c.setting & ChildRendererSetting.Collider)!=0)
                {
                    var m = entity.GetAttach<IAuxPhysic>() ?? entity.Attach(new game.ai.auxliliary.Aux_Physic());
                    m.ChangeModel(c.model);
                    return;
                }
            }
        }

        public override IChildRenderer GetChildByName(string child)
        {
            for (var i = 0; i < _children.Length; i++)
            {
                var ex = _children[i];
                if (ex.name == child)
                    return ex;
            }
            return null;
        }

        void clear_children()
        {
            if (_children != null)
            {
                for (var i = 0; i < _children.Length; i++)
                {
                    _children[i].Exit();
                }
                _children = null;
            }
        }

        protected override void OnExit()
        {
            // Children exit before the base returns the root object to the pool and leaves the
            // ticker.
            clear_children();
            base.OnExit();
        }
    }
}
