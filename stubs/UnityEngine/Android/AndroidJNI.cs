// Unity stand-in: AndroidJNI's thread attach/detach. This player has no Java VM, so there is nothing
// to attach a thread to: both answer JNI_ERR (-1).
namespace UnityEngine
{
    public static class AndroidJNI
    {
        public static int AttachCurrentThread() => -1;
        public static int DetachCurrentThread() => -1;
    }
}
