/*
 * Defines the base class for screen-space labels that follow an entity, plus three concrete
 * labels: a module-gated frame, a name tag and a timed speech bubble. Enter registers the label
 * with HudManager as a ticker. After that, each Tick runs the subclass's OnUpdate, and while
 * shouldRender holds it redraws invalidated parts, parents the object under the HUD panel,
 * projects the entity's bone to canvas coordinates and updates decorations; when rendering stops,
 * the object goes back to the pool. Attached ILabelDeco objects can override the bone, offset,
 * priority and layer, and the labels on one entity use priority and height to stack above each
 * other.
 */
using game.ui;
using game.manager;
using pure.utils.memory;
using pure.utils.task;
using UnityEngine;
using pure.entity.interfaces;
using pure.ticker;
using System.Collections.Generic;

namespace game.ai.entity
{
	/// <summary>
	/// 附加标签 基础类
	/// </summary>
	public abstract class LabelBase : UIRendererBase, IHud, IAuxGlobalTick
	{
		/// <summary>
		/// Exposes the current pooled RectTransform. It is null before the first draw and whenever
		/// the label is hidden.
		/// </summary>
		protected override Transform renderRoot{get{ return transform; }}
		protected abstract void OnEnter();
		protected abstract void OnUpdate(double now);
		protected abstract void OnDraw();
		protected abstract void OnExit();

		public RectTransform transform{ get; protected set; }

		/// <summary>
		/// 持有者
		/// </summary>
		public IModelEntity entity
		{
			get;
			private set;
		}

        /// <summary>
        /// Decorations run in insertion order. For priority and layer the last one that answers
        /// wins; for offset and bone the first one wins.
        /// </summary>
        readonly IList<ILabelDeco> _decorates = new List<ILabelDeco>();
	 	void IAuxiliary.SetEntity(pure.stateMachine.interfaces.IEntity value)
		{
			entity = (IModelEntity)value;
		}

		/// <summary>
		/// 添加装饰
		/// </summary>
		/// <param name="deco"></param>
		public void Add(ILabelDeco deco)
		{
			_decorates.Add(deco);
		}

		public int countDeco()
		{
			return _decorates.Count;
		}

		public void ClearDeco()
		{
			_decorates.Clear();
		}

		void IAuxiliary.Enter()
		{
			// Cleared so a label entered again after Exit ticks normally instead of exiting on its
			// first tick.
			_exit = false;
			HudManager.AddTicker(this);
			// Marks everything dirty so the first visible tick runs OnDraw and builds the object.
			Invalidate(InvalidateType.All);
			OnEnter();
			foreach(var deco in _decorates)
			{
				deco.OnEnter(this);
			}
		}

		/// <summary>
		/// Hash of the default attach bone. update_position compares against it to decide whether
		/// the stacking offset applies, and depth always measures from this slot.
		/// </summary>
		private static readonly int HUD = "Hud".GetHashCode();

		void ITicker.Tick(double now)
		{
			if (_exit)
			{
                do_exit();
                return;
			}

			if (entity == null)
				return;
            
            OnUpdate(now);

			// The order matters: draw_now builds the object when Prefab is invalid, add_to_manager
			// needs that object to parent it, and positioning and decoration updates act on it
			// under the panel.
			if (shouldRender)
			{
				draw_now();
                add_to_manager();
				update_position();
                update_deco();
			}
			else
			{
				remove_from_manager();
			}
		}

		private void do_exit()
		{
			HudManager.RemoveTicker(this);
            remove_from_manager();
			foreach(var deco in _decorates)
			{
				deco.OnExit(this);
			}
			OnExit();
		}

		void IAuxiliary.Exit()
		{
			// The exit steps run at once rather than on the next tick. The flag makes any tick
			// that still arrives repeat the exit instead of drawing.
			_exit = true;
			do_exit();
		}

        protected virtual bool shouldRender{get{ return entity != null && entity.isRendering; } }

		private bool _on;

        /// <summary>
        /// root 添加到管理器
        /// </summary>
        void add_to_manager()
		{
			// The flag makes showing idempotent. It is set before the transform check, so with no
			// object it stays set without showing anything until remove_from_manager clears it.
			if (_on)
                return;

			_on = true;
			if (!transform)
				return;
	
            HudManager.Show(this);
            // An object already under the panel skips reparenting, activation and the decorations'
            // OnShow.
            if (transform.parent == HudManager.panel)
                return;
            
            transform.SetParent(HudManager.panel, false);
            GameObjectUtils.SetActive(transform.gameObject, true);
            foreach(var deco in _decorates)
            {
                deco.OnShow(this);
            }
		}

        int internal_priority()
        {
            // Starts from the class value and lets each answering decoration replace it, so the
            // last one wins. Example: priority 0 with decorations answering 5 then 3 yields 3.
            var r = priority;
            foreach(var d in _decorates)
            {
                if (d.GetPriority(this, out var pri))
                {
                    r = pri;
                }
            }
            return r;
        }

        int internal_layer()
        {
            var r = layer;
            foreach (var d in _decorates)
            {
                if (d.GetLayer(this, out var pri))
                {
                    r = pri;
                }
            }
            return r;
        }

		/// <summary>
		/// root从管理器移除
		/// </summary>
		void remove_from_manager()
		{
            // Guarded by _on so the object goes back to the pool at most once per showing.
            if (!_on)
                return;
            
			_on = false;

			if (!transform)
				return;

            if(transform.parent == HudManager.panel)
            {
                HudManager.Hide(this);
            }
           
			// The object goes back to the pool and Prefab is invalidated, so the next visible
			// tick builds a fresh object through draw_style.
			GameObjectPool.Back(transform.gameObject);
			transform = null;
            Invalidate(InvalidateType.Prefab);
            foreach (var deco in _decorates)
            {
                deco.OnHide(this);
            }
        }

        void update_deco()
        {
            foreach(var deco in _decorates)
            {
                deco.OnUpdate(this);
            }
        }

		/// <summary>
		/// update ui position
		/// </summary>
		void update_position()
		{
			if (transform)
			{											
				// Falls back to Camera.main when the scene has no registered main camera.
				Camera camera = SceneCenter.mainCamera;
				if (camera == null) camera = Camera.main;
                var bone = get_bone();
                var slot = entity.boneCollection.GetSlot(bone);
                var hudPos = slot.position;
				var pos = camera.WorldToScreenPoint(hudPos);
		 		HudManager.TranslateToCanvas(pos, out var p);
                // A decoration offset replaces stacking, and only labels on the default HUD bone
                // are stacked.
                var offset = get_offset(out Vector2 r);
				if(offset)
				{
					p += r;
				}else if(bone == HUD)
				{
					p.y += get_dynamic_offset();
				}
				transform.anchoredPosition = p;
			}
		}

        /// <summary>
        /// 获得偏移
        /// </summary>
        /// <param name="o"></param>
        /// <returns>有效值</returns>
        bool get_offset(out Vector2 o)
        {
            // The first decoration that reports an offset wins, unlike priority and layer.
            foreach (var deco in _decorates)
            {
                if (deco.GetOffset(this, out var v))
                {
                    o = v;
                    return true;
                }
            }
            o = default;
            return false;
        }

        int get_bone()
        {
            // The first decoration naming a non-empty bone picks the slot; otherwise the HUD bone
            // is used.
            foreach (var deco in _decorates)
            {
                var b = deco.AttackBone(this);
                if (!string.IsNullOrEmpty(b))
                {
                    return game.ai.entity.avatar.RoleBone.Hash(b);
                }
            }
            return HUD;
        }

        /// <summary>
        /// 计算动态偏移
        /// </summary>
        /// <returns></returns>
        float get_dynamic_offset()
        {
            // Sums the heights of the entity's labels that report no decoration offset and have a
            // strictly higher priority; the label itself and equal priorities add nothing, and
            // hidden labels have height 0. Example: a name label of priority 0 next to a frame of
            // priority 100 and height 20 gets y raised by 20, and a bubble of priority -1 is
            // raised by both.
            var off = 0f;
            var pri = internal_priority();
            for (int i = 0; i < entity.countAttaches; ++i)
            {
                var label = entity.GetAttachAt(i) as LabelBase;
                if (label == null)
                    continue;

                if(label.get_offset(out var _))
                    continue;

                var otherPri = label.internal_priority();
                if (pri < otherPri)
                    off += label.height;
            }
            return off;
        }

        public virtual int priority { get { return 0; } }

        public virtual int layer { get { return 0; } }

        /// <summary>
        /// 计算深度
        /// </summary>
        public float depth
        {
            get
            {
                // Viewport z of the HUD slot plus layer times 10000, so any layer difference
                // outweighs distance; layer 1 at z 12 gives 10012. Without SceneCenter.mainCamera
                // it returns float.MaxValue, with no Camera.main fallback here.
                var camera = SceneCenter.mainCamera;
                var slot = entity.boneCollection.GetSlot(HUD);
                return camera ? (camera.WorldToViewportPoint(slot.position).z + internal_layer() * 10000f) : float.MaxValue;
            }
        }

		private bool _exit;

        protected void Invalidate(InvalidateType property = InvalidateType.All)
		{
			_invalidCache.Invalidate(property);
		}

		protected bool IsInvalidate(InvalidateType property)
		{
			return _invalidCache.IsInvalidate(property);
		}

        /// <summary>
        /// 是否属性
        /// </summary>
        /// <param name="property"></param>
        /// <param name="args"></param>
        /// <returns></returns>
		protected bool IsInvalidate(InvalidateType property, InvalidateType args)
		{
			return _invalidCache.IsInvalidate(property, args);
		}

        /// <summary>
        /// 布局属性
        /// </summary>
		public int height
		{
			get
			{
				// Rect height truncated to int. It is 0 while hidden, so hidden labels do not push
				// others up.
				return transform ? (int)transform.rect.height : 0;
			}
		}

		private void draw_now()
		{
			// The finally clears every dirty flag even when OnDraw throws, so the same
			// invalidation is not redrawn on later ticks.
			try
			{
				OnDraw();
			}finally 
			{
				_invalidCache.Clear();
			}
		}
        
        private InvalidateCache _invalidCache;
	}

    /// <summary>
    /// NPC 黑框
    /// </summary>
    public sealed class ModuleLimiteLabel : LabelBase
    {
        private readonly GameObject _prefab;
        private readonly int _moduleId;

        public ModuleLimiteLabel(GameObject prefab, int moduleId)
        {
            _prefab = prefab;
            _moduleId = moduleId;
        }
        protected override void OnDraw()
        {
            if (IsInvalidate(InvalidateType.Prefab))
            {
                draw_style();
            }
        }

        void draw_style()
        {
            if (transform)
            {
                GameObjectPool.Back(transform.gameObject);
            }

            if(_prefab)
            {
                var prefab = GameObjectPool.Get(_prefab, LifeMode.LongLife);
                transform = prefab.GetComponent<RectTransform>();
                prefab.SetActive(true);
                prefab.name = "label_" + entity.name;
            }
        }

        protected override void OnEnter()
        {
        }

        protected override void OnUpdate(double now)
        {
        }

        protected override void OnExit()
        {
             
        }

        protected override bool shouldRender { 
            get{
                if (!base.shouldRender)
                    return false;

                // Hidden for dead or inactive entities. An id of -1 shows it with no module check;
                // any other id shows it only while Data_Module contains that id.
                if (entity.mode == mono.data.ActionMode.Dead ||
                    entity.mode == mono.data.ActionMode.InActivate)
                {
                    return false;
                }
                return _moduleId == -1 || pure.runtime.DataManager.ContainsByTypeId<int>("Data_Module", _moduleId);
            }
        }

        /// <summary>
        /// Highest priority among these labels, so name tags and bubbles on the HUD bone stack
        /// above it.
        /// </summary>
        public override int priority{ get{ return 100; } }
    }

	/// <summary>
	/// 名字
	/// </summary>
	public class SimpleLabel : LabelBase
	{
		private GameObject _prefab;
        private string _text;
        private Color _color;

        /// <summary>
        /// Null text makes draw_style read the entity's name on the first draw.
        /// </summary>
        public SimpleLabel(GameObject prefab) : this(prefab, null, Color.white)
        {}

        public SimpleLabel(GameObject prefab, string text,Color color)
		{
			_prefab = prefab;
            _text = text;
            _color = color;
            // A decoration source on the prefab is read once here, so its decoration lasts for the
            // label's life and survives pool rebuilds.
            var deco = _prefab.GetComponent<ILabelDecoSource>();
            if (deco != null)
            {
                Add(deco.GetDeco());
            }
		}

		protected override void OnDraw()
		{
			if (IsInvalidate(InvalidateType.Prefab))
			{
				draw_style();
			}
		}

		void draw_style()
		{
			if(transform)
			{
				GameObjectPool.Back(transform.gameObject);
				transform = null;
			}

			if(!_prefab)
				return;

			var prefab = GameObjectPool.Get(_prefab, LifeMode.LongLife);

			transform = prefab.GetComponent<RectTransform>();
			prefab.name = "label_" + entity.name;

			// When any decoration exists, text and color are left to it, and this step only places
			// the object.
			if (countDeco() > 0)
				return;
			
			var table = prefab.GetComponentInChildren<pure.ui.PText_Dll>();
			if(table)
			{
                if (string.IsNullOrEmpty(_text))
                {
                    // The looked-up name is cached in _text, so later rebuilds reuse it.
                    _text = game.lua.BridgeCallLua.GetSceneObjectData<string>(entity.id, "name");
                }
				table.text = _text;
				table.color = _color;
			}
		}

		protected override void OnEnter(){}
		protected override void OnUpdate(double now){}
		protected override void OnExit(){}
	}

	/// <summary>
	/// 说话
	/// </summary>
	public sealed class SpeakBubble : LabelBase
	{
		/// <summary>
		/// Duration and audio are read at Enter, while prefab, content, color and fontSize are read
		/// at each rebuild, so set them before attaching.
		/// </summary>
		public string content = string.Empty;
        public Color color = Color.white;
		public float duration;
		public string prefab;
        public int fontSize;
		public string audio;
		public string audioSource;

		private double _dueTime;

		public bool finished{get; private set;}

		protected override void OnDraw()
		{
			if (IsInvalidate(InvalidateType.Prefab))
			{
				draw_style();
			}
		}

		void draw_style()
		{
			if(transform)
			{
				GameObjectPool.Back(transform.gameObject);
				transform = null;
			}

			// prefab is an asset path. A missing asset logs an error and leaves the label without
			// an object, so it draws nothing.
			var template = pure.assetdb.AssetUtils.Read<GameObject>(prefab,pure.assetdb.AssetLife.KeepForever);
			
			if(!template)
			{
				pure.utils.debug.GlobalLogger.Error($"SpeakBubble: {prefab} lost");
				return; 
			}

			template = GameObjectPool.Get(template, LifeMode.LongLife);
            // Decorations come from the pooled instance just taken. Clearing first keeps rebuilds
            // from piling up one copy per rebuild.
            ClearDeco();
            var deco = template.GetComponent<ILabelDecoSource>();
            if (deco != null)
            {
                Add(deco.GetDeco());
            }
			transform = template.transform as RectTransform;
			var table = template.GetComponentInChildren<pure.ui.PText_Dll>();
			if(!table)
			{
				 pure.utils.debug.GlobalLogger.Error($"SpeakBubble:no Text Component Found in {template}");
				return;
			}
			table.color = color;
			table.fontSize = fontSize;
			 
			table.text = content; 
		}

		protected override void OnEnter()
		{
			// Example: duration 3 entered at time 10 gives a due time of 13, and the first tick
			// with now at or after 13 finishes the bubble.
			_dueTime = pure.ticker.SystemTime.GetTime() + duration;
			if(!string.IsNullOrEmpty(audio))
			{
				new PlaySoundJob().Call(entity, audioSource, audio);
			}
		}

		protected override void OnUpdate(double now)
		{
			if (now >= _dueTime)
			{
				finished = true;
				// From here shouldRender is false because finished is set, so the object is pooled
				// even before the detach completes.
				entity.Detach(this);
			}
		}

		protected override void OnExit(){}

		/// <summary>
		/// Priority -1 is below every other label here, so stacking raises the bubble above them.
		/// Layer 1 adds 10000 to its depth.
		/// </summary>
		public override int priority {get{ return -1;}}

        public override int layer {get{ return 1;}}


		protected override bool shouldRender {get{ return !finished && base.shouldRender; } }
	}
}
