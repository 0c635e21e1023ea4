/*
 * Keeps one static XLua_Gen_Initer_Register__ instance; Init merely reads it through the property,
 * which guarantees the field initializer has constructed it before Init returns.
 */
namespace XLua
{
    using UnityEngine;
    
    public class ObjectTranslatorWrap
    {
        private static XLua.CSObjectWrap.XLua_Gen_Initer_Register__ s_gen_reg_dumb_obj = new XLua.CSObjectWrap.XLua_Gen_Initer_Register__();
        
        private static XLua.CSObjectWrap.XLua_Gen_Initer_Register__ gen_reg_dumb_obj
        {
            get
            {
                return s_gen_reg_dumb_obj;
            }
        }
        
        public static void Init()
        {
            var _ = gen_reg_dumb_obj;
        }
    }
}
