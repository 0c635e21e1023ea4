/*
 * Base for time buttons; enabling any subclass throws once the base OnEnable has run.
 */
using System;
using pure.ui;

namespace game.ui
{
    /**
     * 时间按钮的基类
     */
    public abstract class TimeLocker_Dll :PClickable_Dll
    {
        protected override  void OnEnable()
        {
            base.OnEnable();
            throw new Exception("TimeLocker_Dll is Obsolute");
        }
    }
}
