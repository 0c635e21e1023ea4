/*
 * Registers binary readers that rebuild five data types from a byte stream: sight shapes, targets,
 * combos, punch forces and color adjustments. Init runs this once, guarded by a static flag.
 * RegProperty first clears the editable-property cache and then passes each reader to
 * ByteArrayTools.Register. Each reader pulls its fields from an IByteReader in a fixed sequence,
 * so that sequence must match the order in which the bytes were written.
 */
using game.ai.entity.handler.dnf;
using game.ai.machine.vo;
using game.ai.scenetree;
using game.mono.range;
using pure.refactor.property;
using pure.refactor.serialize;
using pure.utils.color;
using System.Collections.Generic;
using UnityEngine;

namespace registerWrap {
    /// <summary>
    /// 注册[序列化好的数据]，建议新的数据结构都在这里进行序列化注册
    /// </summary>
    public class PropertyWrap {
        
        private static bool register = false;

        public static void Init() {
            if(!register) {
                new PropertyWrap().Register();
            }
            register = true;
        }

        /// <summary>
        /// 这里是注册属性编辑的
        /// </summary>
        private void Register() {
            RegProperty();
        }

        internal void RegProperty() {
            EditableProperty.ClearPropertyCache();
            ByteArrayTools.Register(__sightdata_wrapper);
            ByteArrayTools.Register(__targetobject_wrapper);
            ByteArrayTools.Register(__combovo_wrapper);
            ByteArrayTools.Register(__punchpower_wrapper);
            ByteArrayTools.Register(__colormatrix_wrapper);
        }

        // 序列化内容
        // PS:20230913 不能解析枚举，需要临时特殊处理

        private SightData __sightdata_wrapper(IByteReader ba, IList<string> sp) {
            // SightShape is stored as an int and cast back. Renumbering or reordering enum members
            // would change how saved bytes decode.
            return new SightData {
                type = (SightShape)ba.ReadInt(),
                radius = ba.ReadFloat(),
                angle = ba.ReadFloat(),
                thickness = ba.ReadFloat(),
                offset = ba.ReadVec3(),
                rotate = ba.ReadFloat()
            };
        }

        private TargetObject __targetobject_wrapper(IByteReader ba,IList<string> sp){
            return new TargetObject(){
                mode = (TargetMode)ba.ReadInt(),
                id = ba.ReadInt(),
            };            
        }

        /// <summary>
        /// Here type and id are plain ints rather than casts to an enum.
        /// </summary>
        private ComboVO __combovo_wrapper(IByteReader ba, IList<string> sp) {
            return new ComboVO() {
                type = ba.ReadInt(),
                id = ba.ReadInt(),
                duration = ba.ReadFloat(),
                overlap = ba.ReadFloat()
            };
        }
        
        private PunchPower __punchpower_wrapper(IByteReader ba, IList<string> sp) {
            // Reads four floats and then two Vector2 values. Moving any read shifts every field
            // after it.
            return new PunchPower() {
                power = ba.ReadFloat(),
                maxPower = ba.ReadFloat(),
                duration = ba.ReadFloat(),
                gravity = ba.ReadFloat(),
                angle = ba.ReadVec2(),
                delayBack = ba.ReadVec2()
            };
        }

        /// <summary>
        /// Reads four consecutive floats in hue, saturation, brightness and contrast order.
        /// </summary>
        private ColorMatrix __colormatrix_wrapper(IByteReader ba, IList<string> sp) {
            return new ColorMatrix() {
                hue = ba.ReadFloat(),
                saturation = ba.ReadFloat(),
                brightness = ba.ReadFloat(),
                contrast = ba.ReadFloat(),
            };
        }
    }
}
