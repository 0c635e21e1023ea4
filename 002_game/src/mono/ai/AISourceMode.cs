/*
 * Two source modes; String is zero and so is the default value.
 */
namespace game.mono.ai
{
    public enum AISourceMode
    {
        /*原始模式*/
        String,
        /*编译过后的二进制模式*/
        Bytes
    }
}
