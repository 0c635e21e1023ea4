/*
 * A scene act source tagged with an action type, a phase and a back mode, which default to Idle,
 * Normal and BackBirth.
 */
using System;
using pure.refactor.attributes;


namespace game.mono.data {
    [Serializable]
    public class SourceScene : SourceActionCore {
        [EnumDescriptor]
        public ActionType mode = ActionType.Idle;
        [EnumDescriptor]
        public ActionPhase phase = ActionPhase.Normal;
        [EnumDescriptor]
        public BackMode backMode = BackMode.BackBirth;
    }
}
