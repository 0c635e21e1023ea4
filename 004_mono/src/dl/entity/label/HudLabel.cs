/*
 * Builds a HUD label whose visual is a pooled copy of a prefab and whose rendering is decided by a
 * decoration. The constructor takes the decoration from a component on the prefab if one exists,
 * and AddLua adds a Lua-backed decoration that becomes the one consulted. OnDraw rebuilds the
 * pooled object only when the prefab is flagged invalid.
 */
using game.ai.entity;
using game.ai.scenetree;
using pure.lua;
using pure.utils;
using pure.utils.memory;
using pure.utils.task;
using UnityEngine;

namespace dl.entity.label
{
	public class HudLabel : LabelBase
	{
		private GameObject      _prefab;
		private string          _labelName;
		private ILabelDeco      _deco;
		
		public HudLabel(GameObject prefab, string labelName) : this(prefab, null, Color.white)
		{
			_labelName = labelName;
		}

		public HudLabel(GameObject prefab, string text, Color color)
		{
			_prefab = prefab;
			ILabelDecoSource s = _prefab.GetComponent<ILabelDecoSource>();
			if (s == null)
				return ;
			_deco = s.GetDeco();
			Add(_deco);
		}

		public void AddLua(string lua)
		{
			_deco = new LabelDeco_Lua(lua);
			Add(_deco);
		}

		protected override void OnDraw()
		{
			if (!IsInvalidate(InvalidateType.Prefab))
				return;
			draw_style();
		}
		
		/// <summary>
		/// Returns the current pooled object before taking a new one, so the label holds at most
		/// one copy. The name joins label name and entity id: label "hp" on entity 42 gives
		/// hudlabel_hp_42.
		/// </summary>
		private void draw_style()
		{
			if (transform)
			{
				GameObjectPool.Back(transform.gameObject);
				transform = null;
			}
			if (!_prefab)
				return;
			GameObject gameObject = GameObjectPool.Get(_prefab, LifeMode.LongLife);
			transform = gameObject.GetComponent<RectTransform>();
			gameObject.name = $"hudlabel_{_labelName}_{entity.id}";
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
		
		public override int priority => 1;
		public override int layer    => -2;

		/// <summary>
		/// True only when the base check passes, a decoration exists and that decoration agrees; a
		/// label without one never renders.
		/// </summary>
		protected override bool shouldRender
		{
			get
			{
				if (!base.shouldRender)
				{
					return false;
				}

				if (_deco == null)
					return false;
				return _deco.ForceRender(this);
			}
		}
	}
}
