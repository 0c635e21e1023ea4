/*
 * Puts an NPC region on the maps and makes it findable by its component id. On the first
 * OnSceneStart it creates a static map entity at the region's position. The entity uses an
 * IMapIconGenerator on the same object or one built from mapStyles, and is registered with
 * MapManager when either exists. Each OnSceneStart adds the region to s_cache, where
 * Dictionary.Add throws on a duplicate id. OnDestroy undoes both registrations, and
 * EntityManager's clear callback also empties the cache.
 */
using System.Collections.Generic;
using game.ai.entity;
using game.manager;
using game.mono.mono;
using game.physic;
using game.ui;
using pure.refactor.attributes;
using pure.ui;
using pure.utils.fileTools;
using pure.utils.memory;
using UnityEngine;
using UnityEngine.Serialization;
using XLua;

// ReSharper disable once CheckNamespace
namespace game.mono.data.npc{
public abstract class NpcRegion_Dll:AwakableMono{
	class map_entity:StaticEntityBase{
		public map_entity(NpcRegion_Dll region):base(region.transform,region.transform.position){
			entityType=EntityType.NpcRegion;
			position=region.transform.position;
		}
	}

	class map_icon:MapIconBase{
		readonly MapStyle _style;

		public map_icon(MapStyle st
		               ,NpcRegion_Dll region
		               ,ISceneObject en
		               ,MapContainer_Dll con
		               ,int moduleId):
			base(en,con,false,moduleId){
			_style=st;
			// The icon object comes from the scene-life pool, shows the region's sprite name, and
			// starts inactive until UpdateNow.
			var go=GameObjectPool.Get(st.prefab, LifeMode.SceneLife);
			transform=go.GetComponent<RectTransform>();
			var image=go.GetComponentInChildren<LangImage_Dll>();
			if(image){
				image.icon=region.mapIcon;
			}
			GameObjectUtils.SetActive(go,false);
		}

		/// <summary>
		/// The icon is visible only while the host is within the style's range of the region.
		/// </summary>
		public override bool UpdateNow(double now,IModelEntity host){
			var bo=_style.range.InRange(host.position,entity.position);
			active=bo;
			return bo;
		}
	}

	class map_generator:IMapIconGenerator{
		readonly NpcRegion_Dll _region;
		readonly MapStyle[]  _styles;

		public map_generator(MapStyle[] styles,NpcRegion_Dll region){
			_styles=styles;
			_region=region;
		}

		/// <summary>
		/// The first style that has a prefab and whose mapType flags overlap the map's size type is
		/// used. Null means no icon for this map.
		/// </summary>
		public game.ui.IMapIcon Create(MapContainer_Dll map,ISceneObject en){
			for(int i=0;i<_styles.Length;++i){
				var st=_styles[i];
				if(!st.prefab) continue;
				if((st.mapType&map.sizeType)==0) continue;
				return new map_icon(st,_region,en,map,st.moduleId);
			}
			return null;
		}

		/// <summary>
		/// Checks range with the same style that Create would pick, so visibility and icon creation
		/// agree.
		/// </summary>
		public bool Visible(ISceneObject self,MapSize size,Vector3 to){
			for(int i=0;i<_styles.Length;++i){
				var st=_styles[i];
				if(!st.prefab) continue;
				if((st.mapType&size)==0) continue;
				return st.range.InRange(to,self.position);
			}
			return false;
		}
	}

	public int              regionId =-1;
	public MapStyle[]       mapStyles=new MapStyle[0];
	[Asset(typeof(Sprite))]
	public string                    mapAsset=string.Empty;

	[ComponentGUID]      public long               id;
	static readonly      Dictionary<long,NpcRegion_Dll> s_cache=new Dictionary<long,NpcRegion_Dll>();
	string    _mapIcon;
	map_entity _entity;

	static NpcRegion_Dll(){
		EntityManager.ClearCallback+=s_cache.Clear;
	}

	[BlackList] public static bool TryGetRegionOut(long id,out NpcRegion_Dll region){
		return s_cache.TryGetValue(id,out region);
	}

	public string mapIcon{
		get{
			// Cached file name of mapAsset. It is recomputed on each read while the result is
			// empty.
			if(string.IsNullOrEmpty(_mapIcon)){
				_mapIcon=FileTools.GetFileName(mapAsset);
			}
			return _mapIcon;
		}
	}

	public override void OnSceneStart(){
		// The map entity is created once, so a repeat scene start does not register a second map
		// entry.
		if(ReferenceEquals(_entity,null)){
			_entity    =new map_entity(this){id=id};
			var genIcon=GetComponent<IMapIconGenerator>();
			if(genIcon==null&&mapStyles!=null&&mapStyles.Length!=0){
				genIcon=new map_generator(mapStyles,this);
			}

			if(genIcon!=null){
				_entity.mapGenerator=genIcon;
				MapManager.Add(_entity);
			}
		}

		s_cache.Add(id,this);
	}

	protected void OnDestroy(){
		if(!ReferenceEquals(_entity,null)){
			MapManager.Remove(_entity);
		}

		_entity=null;
		s_cache.Remove(id);
	}
}
}
