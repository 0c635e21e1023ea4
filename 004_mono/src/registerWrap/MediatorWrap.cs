/*
 * Registers five mediator classes with MediatorFactory, each under its own MediatorType key, and a
 * static flag lets Init run this only once.
 */
using game.mediator;
using game.mediator.enums;

namespace registerWrap {
    public class MediatorWrap {

        private static bool register = false;

        public static void Init() {
            if(!register) {
                new MediatorWrap().Register();
            }
            // The flag is set after the first Register, so later Init calls add nothing again.
            register = true;
        }

        private void Register() {
            MediatorFactory.Add<BaseMediator>(MediatorType.Base);
		    MediatorFactory.Add<FreeMediator>(MediatorType.Free);
		    MediatorFactory.Add<CoverMediator>(MediatorType.Cover);
		    MediatorFactory.Add<ChildMediator>(MediatorType.Child);
		    MediatorFactory.Add<TempMediator>(MediatorType.Temporary);
        }

    }
}
