/*
 * Names the bones and attach points that avatars use. They are hashed with the same GUID hash as
 * RenderCollection.StringToInt, so the hashed ids line up with render map keys.
 */
namespace game.ai.entity.avatar
{
    public static class RoleBone
    {
        public const string HUD = "Hud";
        public const string DROP = "Drop";
        public const string WEAPON_L = "LWeapon0";
        public const string WEAPON_R0 = "RWeapon0";
        public const string WEAPON_R1 = "RWeapon1";
        public const string WEAPON_R2 = "RWeapon2";
        public const string HELMET = "Helmet";
        public const string WING = "Wing";
        public const string TALK = "Talk";
        public const string JUMP = "Jump";
        public const string BODY = "Body";
        public const string HEAD = "Head";
        public const string MAIN = "main";
        public const string HORSE = "Mount";
        public static int Hash(string bone)
        {
            return pure.utils.mathTools.GUID.GetHashCode(bone);
        }

        /// <summary>
        /// Lists eleven attach points; DROP, BODY and MAIN are not among them.
        /// </summary>
        public static readonly string[] RoleBones = {
            WEAPON_L,WEAPON_R0,WEAPON_R1, WEAPON_R2, WING, HUD, TALK, JUMP, HEAD, HELMET, HORSE
        };

        /// <summary>
        /// Hashed once when the type loads, so lookups can reuse these ids.
        /// </summary>
        public static readonly int Wing = Hash(WING);
        public static readonly int Main = Hash(MAIN);
        public static readonly int Body = Hash(BODY);
    }
}
