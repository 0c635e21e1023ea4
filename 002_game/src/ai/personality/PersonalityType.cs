/*
 * String keys naming personality tree node types: a root, three composites, a random node,
 * iterators over attack, alarm, help and sight messages, then actions and checks. Most values
 * start with 'person:'. Because they are const, each value is compiled into every assembly that
 * references it, so changing one means rebuilding those callers.
 */
namespace game.ai.personality
{
    public static class PersonalityType
    {
        public const string Root = "person:root";

        /// <summary>
        /// Composite tails are shortened, 'seq' for Sequence and 'pal' for Parallel, while Selector
        /// keeps its full word. Search data by value, not by constant name.
        /// </summary>
        public const string Sequence = "person:seq";
        public const string Parallel = "pseron:pal";
        public const string Selector = "person:selector";

        public const string Random = "person:random";

        /*收到攻击迭代器*/
        public const string IterAttackMessage = "person:iterAttackMessage";

        /*收到警报迭代器*/
        public const string IterAlarmMessage = "person:iterAlarmMessage";

        /*收到求援迭代器*/
        public const string IterHelpMessage = "person:iterHelpMessage";

        /*看到目标迭迭代器*/
        public const string IterTargetInSight = "person:iterTargetInSight";

        /*攻击目标*/
        public const string Attack = "person:attack";

        /*逃离目标*/
        public const string Flee = "person:flee";

        /*报警*/
        public const string CallPolice = "person:callPolice";

        /*调查来源*/
        public const string Investigate = "person:investigate";

        /*前往来源点求助*/
        public const string GoHelp = "person:goHelp";

        /*求助所有的同类*/
        public const string CallHelp = "person:callHelp";

        /*NPC HP异常百分比*/
        public const string OnHit = "person:onHit";

        /*状态判定*/
        public const string OnMode = "person:onMode";

        /*属性对比判定*/
        public const string Property = "person:property";
    }
}
