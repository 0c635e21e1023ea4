/*
 * A scene act source tagged with the mount action it serves, which MountData_Dll.TryGet matches
 * on.
 */
using System;
using pure.refactor.attributes;


namespace game.mono.data {
    [Serializable]
    public class SourceMount : SourceActionCore {
        [EnumDescriptor]
        public MountAction mode;
    }
}
