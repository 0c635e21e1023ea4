/*
 * Third login step: starts Lua, sets up language data and runs the Lua data initialiser one after
 * another, then runs two parallel groups in turn. Progress is copied on each frame, and the error
 * state is copied once the whole sequence ends.
 */
using System.Collections;
using pure;

namespace game.entry.prepare
{
    internal class LoginState_Step2 : GameLoginTask
    {
        internal override IEnumerator Start()
        {
            // Tree, machine, config data and sensitive word loading share the first parallel
            // group; style and mediator setup form the second, which comes after it in the
            // sequence.
            var task = new GameTask_Sequence
            {
                tasks = new GameTask[]
                {
                    new LoginNode_StartLua(),    //初始化lua全局变量
                    new LoginNode_InitLang(),
                    new LoginNode_InitData(),  //通过lua启动数据初始化
                    new GameTask_Parallel()
                    {
                        tasks = new GameTask[]
                        {
                            new LoginNode_InitTree(),
                            new LoginNode_InitMachine(),
                            new LoginNode_InitConfigData(),   //加载配置表
                            new LoginNode_InitSensitive(),   //加载敏感字表
                        }
                    },
                    new GameTask_Parallel()
                    {
                        tasks = new GameTask[]
                        {
                            new LoginNode_InitStyle(),
                            new LoginNode_InitMediator(),
                        }
                    },

                }
            };
            for (var e = task.Start(); e.MoveNext();) { progress = task.progress; yield return null; }
            errmsg = task.errmsg;
            error = task.error;
            isDone = true;
        }
    }
}
