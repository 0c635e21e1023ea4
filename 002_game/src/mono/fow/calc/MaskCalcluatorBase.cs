/*
 * Calculate dispatches on the map data's isPregeneration flag. The pregenerated path throws
 * NotImplementedException, so only the realtime path produces a result. Subclasses supply
 * RealtimeCalculate and Release.
 */
using game.mono.fow.core;

namespace game.mono.fow.calc {
    /// <summary>
    /// 用来处理视线被阻碍后迷雾的显示
    /// </summary>
    internal abstract class MaskCalcluatorBase {
        public void Calculate(FowFieldData field, FowMap map) {
            if(map.mapData.isPregeneration) {
                UsePregenerationDataCalculate(field, map);
            }
            else {
                RealtimeCalculate(field, map);
            }
        }

        void UsePregenerationDataCalculate(FowFieldData field, FowMap map) {
            throw new System.NotImplementedException("not implete the use pre-generated fov data");
        }

        protected abstract void RealtimeCalculate(FowFieldData field, FowMap map);

        public abstract void Release();
    }
}
