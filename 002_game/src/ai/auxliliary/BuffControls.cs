/*
 * Timed buffs, each a TimeoutAuxiliary with a buff id. The color, relation and control buffs
 * change values passed by ref into Modify calls. The others work through OnEnter, OnUpdate and
 * OnExit: breaking on an incoming attack, keeping a scene effect at the camera focus, absorbing a
 * set number of hits from a sight cone, supplying property overrides, and registering anti-hit
 * values. Whatever a buff registers in OnEnter is removed again in OnExit.
 */
using game.ai.entity;
using game.ai.personality.message;
using game.lua;
using game.manager;
using game.mono.data;
using game.mono.range;
using game.physic;
using pure.assetdb;
using pure.database.structure;
using pure.entity.interfaces;
using pure.scene.asset;
using pure.utils.debug;
using pure.utils.memory;
using UnityEngine;
using pure.utils.mathTools;

namespace game.ai.auxliliary
{
    /// <summary>
    /// 临时添加一个buff，在规定的时间后移除
    /// </summary>
    public class AuxBuff_Color : TimeoutAuxiliary, IAuxBuff, IColorModifier
    {
        public long buffId { get; }
        private Color _color;

        public AuxBuff_Color(long id, double due, Color color) : base(due)
        {
            buffId = id;
            _color = color;
        }

        void IColorModifier.Modify(IModelEntity self, ref Color value, ref int add)
        {
            // add counts the tints already applied, so only the first color buff to run tints the
            // value. Example: white times red gives red, and later color buffs then skip.
            if (add == 0)
            {
                value *= _color;
                add++;
            }
        }
    }

    /// <summary>
    /// 给角色施加强制的染色
    /// </summary>
    public class AuxBuff_ForceColor: TimeoutAuxiliary, IAuxBuff, IForceColorModifier
    {
        public long buffId { get; }
        private Color _color;

        public AuxBuff_ForceColor(long id, double due, Color color) : base(due)
        {
            buffId = id;
            _color = color;
        }

        void IForceColorModifier.Modify(IModelEntity self, ref Color value, ref bool add)
        {
            // Overwrites the color regardless of earlier modifiers, so among several force colors
            // the last one called wins.
            value = _color;
            add = true;
        }
    }
    /// <summary>
    /// 施加关系修改
    /// </summary>
    public class AuxBuff_Relation: TimeoutAuxiliary, IAuxBuff, IRelationModifier
    {
        public long buffId { get; }

        private readonly Relation _relation;
        public AuxBuff_Relation(long id, double due, Relation relation) : base(due)
        {
            buffId = id;
            _relation = relation;
        }

        void IRelationModifier.Modify(IModelEntity self, ref Relation value)
        {
            // Relation flags are ORed in, so several relation buffs combine their flags.
            value |= _relation;
        }
    }

    /// <summary>
    /// 添加一个变量行为加强对角色霸体等特殊信息的修改
    /// </summary>
    public class AuxBuff_Control : TimeoutAuxiliary, IAuxBuff, IAnimSpeedModifier, IControlModeModifier
    {
        public long buffId { get; }
        public BuffControlMode mode { get; }

        public AuxBuff_Control(long id, double due, BuffControlMode m) : base(due)
        {
            buffId = id;
            mode = m;
        }

        void IControlModeModifier.Modify(IModelEntity self, ref BuffControlMode value, ref BuffControlMode xor)
        {
            // Merges this buff's mode flags into value and leaves xor unchanged.
            value |= mode;
        }

        void IAnimSpeedModifier.Modify(IModelEntity self, ref float value)
        {
            // A running hit reaction forces normal animation speed 1, even when the entity is
            // frozen. Otherwise the Frozen flag stops the animation with 0, and with neither the
            // value passes through unchanged.
            if (self.hitCollection.running)
            {
                value = 1;
                return;
            }

            if ((mode & BuffControlMode.Frozen) != 0)
            {
                value = 0;
            }
        }
    }
    
    /// <summary>
    /// 添加一个变量同上，但不可被顶号
    /// </summary>
    public class AuxBuff_BlockControl : TimeoutAuxiliary, IAuxBuff, IControlModeModifier
    {
        public long buffId { get; }
        public BuffControlMode mode { get; }

        public AuxBuff_BlockControl(long id, double due, BuffControlMode m) : base(due)
        {
            buffId = id;
            mode = m;
        }

        void IControlModeModifier.Modify(IModelEntity self, ref BuffControlMode value, ref BuffControlMode xor)
        {
            // Writes into the xor channel instead of value, so the modes in value are left as they
            // are.
            xor |= mode;
        }
    }

    /// <summary>
	/// 被攻击时移除这个buff，保护期...
	/// </summary>
	public class AuxBuff_BreakOnHit : TimeoutAuxiliary, IAuxBuff
	{
		public long buffId { get; }

		public AuxBuff_BreakOnHit(long id, double dueTime) : base(dueTime)
		{
			this.buffId = id;
		}

		protected override void OnEnter()
		{
			_start = entity.time.time;
		}

		protected override void OnUpdate(double now)
		{
			// A 0.5 second grace period after entry ignores attacks. After it, any Message_Attack
			// whose sideB is this entity removes the buff by id.
			if (now - _start < 0.5)
			{
				return;
			}

			filter.id = entity.id;
			var res = MessageManager.SelectOne<Message_Attack>(filter, null);
			if (res != null)
			{
				BuffCollection.Remove(this.entity, this.buffId);
			}
		}

		private double _start;
		/// <summary>
		/// A single filter instance is shared by every buff of this type, so its id is set right
		/// before each query.
		/// </summary>
		private static readonly msg_filter filter = new msg_filter();
		class msg_filter : IMessageFilter<Message_Attack>
		{
			internal long id;

			public bool Check(Message_Attack val)
			{
				return val.sideB != null && val.sideB.id == id;
			}
		}
	}

	/// <summary>
	/// 跟随镜头焦点的场景特效.
	/// </summary>
	public class AuxBuff_SceneFx : TimeoutAuxiliary, IAuxBuff
	{
		private readonly Vector2 _angle;
		private readonly string _prefab;
		private GameObject _go;

		public long buffId { get; }

		public AuxBuff_SceneFx(long buffId, double due, Vector2 angle, string prefab) : base(due)
		{
			this.buffId = buffId;
			this._prefab = prefab;
			this._angle = angle;
		}

		protected override void OnEnter()
		{
			var loader = new PrefabLoader();
			loader.Read(_prefab, AssetLife.SceneLife);
			var prefab = loader.prefab;
			// If the prefab fails to load, _go stays null and OnUpdate does nothing. The rotation
			// is set once from _angle as a direction, while the position follows the camera focus
			// on every update.
			if (!prefab)
			{
				return;
			}

			_go = GameObjectPool.Get(prefab, LifeMode.SceneLife);
			GameObjectUtils.SetActive(_go, true);
			var particle = _go.GetComponent<FxBulletPrefab_Dll>();
			if (particle) particle.Play();

			var rot = Quaternion.LookRotation(_angle.ToVec3());
			_go.transform.rotation = rot;
		}

		protected override void OnUpdate(double now)
		{
			if (!_go)
				return;
			var cam = SceneCenter.camCtrl;
			if (cam == null)
				return;
			_go.transform.position = cam.focusPosition;
		}

		protected override void OnExit()
		{
			if (_go)
				GameObjectPool.Back(_go);
			_go = null;
		}
	}
	
	/// <summary>
	/// 被攻击固定次数后，会倒下并移除buff
	/// </summary>
	public class AuxBuff_GoldBell : TimeoutAuxiliary, IAuxBuff, IHitProof
	{
		public long buffId { get; }

		private GameObject _model;
		private SightData _sight;

		private readonly int _maxHit;
		private int _cntHit;

		private readonly string _deadPrefab;
		private readonly float _deadTime;

		private bool _dead;
		private double _deadDue;

		public IModelEntity self
		{
			get { return entity; }
		}

		public bool temp
		{
			get { return false; }
		}

		/// <summary>
		/// Reads all settings from the Lua table and loads the shell model here at construction
		/// rather than in OnEnter.
		/// </summary>
		public AuxBuff_GoldBell(long id, double due, XLua.LuaTable tb) : base(due)
		{
			buffId = id;

			_sight = tb.Get<SightData>("sight");
			_maxHit = tb.Get<int>("maxHit");
			var prefab = tb.Get<string>("prefab");
			_deadPrefab = tb.Get<string>("deadPrefab");
			_deadTime = tb.Get<float>("deadTime");

			_model = load(prefab);
		}

		private static GameObject load(string prefab)
		{
			var loader = new PrefabLoader();
			loader.Read(prefab, AssetLife.SceneLife);
			if (!loader.prefab)
			{
				return null;
			}
			
			var go = GameObjectPool.Get(loader.prefab, LifeMode.SceneLife);
			GameObjectUtils.SetActive(go, true);
			var ps = go.GetComponent<FxBulletPrefab_Dll>();
			if(ps)ps.Play();

			return go;
		}

		protected override void OnEnter()
		{
			entity.hitProofCollection.Add(this);
		}

		protected override void OnExit()
		{
			entity.hitProofCollection.Remove(this);
			if (_model)
			{
				GameObjectPool.Back(_model);
			}
		}
		protected override void OnUpdate(double now)
		{
			// After death, waits for _deadDue before removing the buff. If the dead prefab failed
			// to load, _deadDue is still 0, so the buff finalizes on the next update.
			if (_dead && now >= _deadDue)
			{
				finailize();
				return;
			}

			if (!_model)
			{
				return;
			}

			_model.transform.position = entity.position;
		}

		private void finailize()
		{
			BridgeSkillUtils.RemoveBuff(entity.id, buffId);
			entity.Detach<AuxBuff_GoldBell>(this);
		}

		private void play_dead()
		{
			if (_dead) return;
			_dead = true;

			if (_model)
			{
				GameObjectPool.Back(_model);
			}

			_model = load(_deadPrefab);
			if (!_model)
			{
				return;
			}

			_deadDue = entity.time.time + _deadTime;
			_model.transform.position = entity.position;
		}

		void IHitProof.Exit()
		{
		}

		public void OnHit(HitPhase phase, ref HitContext ctx)
		{
			// Attacks from outside the sight cone are not blocked. Each one inside it removes this
			// entity from the hit context and is counted, and reaching _maxHit switches to the
			// dead model. Blocking continues after that until the buff finalizes.
			switch (phase)
			{
				case HitPhase.OnSearch:

					//检查这个方向的攻击是否有效
					if (!_sight.InSight(entity.position, entity.orientation, ctx.attacker, SightWork.Hit))
					{
						return;
					}

					//设置自己不会受击
					ctx.Remove(self);
					_cntHit++;
					if (_cntHit >= _maxHit)
					{
						play_dead();
					}
					break;
			}
		}
	}

	/// <summary>
	/// AuxProperties buff
	/// </summary>
	public class AuxBuff_Properites : TimeoutAuxiliary, IAuxBuff
	{
		public long buffId { get; }
		/// <summary>
		/// Taken from a pool and handed back in OnExit, after which the reference is null.
		/// </summary>
		private HashMap<int, float> _map = HashMap<int, float>.Get();

		public AuxBuff_Properites(long id, XLua.LuaTable tb, double due) : base(due)
		{
			this.buffId = id;
			// Walks the 1-based Lua array. Nil entries are skipped, and for a repeated key the
			// later value wins.
			for (int i = 1; i <= tb.Length; i++)
			{
				var node = tb.Get<int, XLua.LuaTable>(i);
				if (node != null)
				{
					int key = node.Get<string, int>("key");
					float val = node.Get<string, float>("value");
					this._map[key] = val;
				}
			}
		}

		public bool TryGet(int key, out float val)
		{
			return _map.TryGet(key, out val);
		}
		protected override void OnEnter()
		{
			entity.propertyCollection.Add(this);
		}

		protected override void OnExit()
		{
			entity.propertyCollection.Remove(this);
			if (_map != null)
			{
				HashMap<int, float>.Back(_map);
				_map = null;
			}
		}


	}

	/// <summary>
	/// 针对受击对象能抵抗多少伤害
	/// </summary>
	public class AuxBuff_AnitHit : TimeoutAuxiliary, IAuxBuff
	{
		public long buffId { get; }
		private readonly float _value;
		private readonly double _due;

		public AuxBuff_AnitHit(long buffId, double due, float value) : base(due)
		{
			this.buffId = buffId;
			_value = value;
			// The due time is passed to antiHit together with the value, and the buff id, cast to
			// int, is the key used for both Add and Remove.
			_due = due;
		}

		protected override void OnEnter()
		{
			entity.antiHit.Add((int)buffId, _value, _due);
		}

		protected override void OnExit()
		{
			base.OnExit();
			entity.antiHit.Remove((int)buffId);
		}
	}
}
