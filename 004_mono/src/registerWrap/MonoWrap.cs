/*
 * Init uses a static flag so that it calls Register, and through it RegMono, only on the first
 * call.
 */
using UnityEngine;

namespace registerWrap {
    public class MonoWrap {

        private static bool register = false;

        public static void Init() {
            if(!register) {
                new MonoWrap().Register();
            }
            register = true;
        }

        private void Register() {
            RegMono();
        }

        private void RegMono() {

        }
    }
}
