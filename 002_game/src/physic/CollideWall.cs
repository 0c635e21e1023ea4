using System;
using pure.physic;
using pure.refactor.attributes;
using UnityEngine;

namespace game.physic
{
	/// <summary>
	/// Static obstacle handed to the navigation update as an agent; it either mirrors an entity or
	/// takes its id and position from a loaded GameObject.
	/// </summary>
	[Serializable]
	public class CollideWall
	{
		public enum HostType : int
		{
			Entity   = 0, 
			GameObject = 1
		}
		/// <summary>
		/// GameObject指定width
		/// </summary>
		public float radius = 1f;

		/// <summary>
		/// 类型
		/// </summary>
		[NonSerialized]
		public HostType type;

		/// <summary>
		/// 实体id
		/// </summary>
		public long entityId { get; set; }

		/// <summary>
		/// 三角形
		/// </summary>
		public int  triangle { get; set; }

		/// <summary>
		/// 权重
		/// </summary>
		public float weight { get; set; }

		/// <summary>
		/// 避障模式
		/// </summary>
		public PhysicMode rvo { get; set; }

		/// <summary>
		/// 生效场景
		/// </summary>
		[EnumFlag] public game.mono.range.SightWork work;
		
		/// <summary>
		/// 生效NAV场景Layer
		/// </summary>
		public int sceneLayer;

		private Vector3 _position;
		private int _id;

		/// <summary>
		/// GameObject load
		/// </summary>
		public GameObject target;

		/// <summary>
		/// 世界坐标
		/// </summary>
		public Vector3 position { get { return type == HostType.Entity ? _position : transform.position; } }

		/// <summary>
		/// Only an Entity-type wall reads the cached position, so this must be called to refresh
		/// it; it needs target set, or transform is null.
		/// </summary>
		public void UpdatePosition()
		{
			this._position = transform.position;
		}

		/// <summary>
		/// component id
		/// </summary>
		public int componentId
		{
			get
			{
				// Zero means not yet fetched, so the instance id is read from the transform once
				// and cached; it needs target set on first use.
				if (_id == 0)
				{
					_id = transform.GetInstanceID();
				}
				return _id;
			}
		} 

		/// <summary>
		/// transform
		/// </summary>
		public Transform transform { get { return target ? target.transform : null; } }
	}
}
