/*
 * Action node that gives an entity a Lua-driven map icon. The progress context steps load_process,
 * which adds the entity to the map manager, loads the icon prefab as a scene asset, builds one
 * big-map style with a round range around it, sets the Lua file and adds the entity to the map
 * again. OnUpdate returns whatever the context's MoveNext reports while this runs.
 */
using System.Collections;
using game.ai.entity;
using game.ui;
using mono.ui.map;
using pure.assetdb;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;

namespace dl.ai.machine
{
    public class AIAct_InitMapIcon : CpxAction
    {
        public string prefab;
        public string lua;
        
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<RpxProgress>(input);
            ctx.Start(load_process(input));
        }

        IEnumerator load_process(CpxInput input)
        {
            var entity = input.GetEntity<IModelEntity>();
            MapManager.Add(entity);
            var mapGen = new MapIconGen_Lua();
            
            var loader = new PrefabLoader();
            var e = loader.Load(prefab, AssetLife.Scene);
            // The load enumerator is stepped once per frame, and loader.prefab is read only after
            // it has ended.
            while (e.MoveNext())
                yield return null; 
            
            var mapStyle = new MapStyle();
            mapStyle.prefab		= loader.prefab;
            mapStyle.mapType	= game.ui.MapSize.Big;
            mapStyle.range		= new game.mono.range.Range_Data();
            mapStyle.range.mode	= game.mono.range.RangeMode.Round;
            // A round range of a very large radius, so the icon stays in range everywhere.
            mapStyle.range.radius= 9999;
            mapGen.styles = new[]
            {
                mapStyle
            };
            mapGen.luaFile = lua;
            entity.mapGenerator = mapGen;

            // The entity was added before loading; it is removed and added again only after
            // mapGenerator has been assigned.
            MapManager.Remove(entity);
            MapManager.Add(entity);
        }
        
        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<RpxProgress>(input);
            return ctx.MoveNext();
        }
    }
}
