/*
 * Drives the game's per-frame work from TickerCenter. Update runs the scene, main-thread and
 * scene-life tick heaps, then advances the logic clock and fires logicCallback. After that it
 * updates coroutines, runs postCallback, refreshes the FPS average and releases the logger. Tuning
 * values come from config when it is set and fall back to built-in defaults otherwise. Pause and
 * Resume also switch Unity's time scale between 0 and 1.
 */
using System;
using pure.database.config;
using pure.entity.core;
using pure.lua;
using pure.stateMachine.core;

namespace pure.ticker
{
    public class GameTicker : ITicker
    {
        public static readonly Random systemRandom = new Random();
        public static Action logicCallback;
        public static Action postCallback;

        public static long frameCount { get; private set; }
        public static bool playing { get; private set; }
        public static float averageFps { get; private set; }

        public static ConfigureData_Dll config { private get; set; }

        public static float moveSmooth
        {
            get { return !config ? 0.06f : config.moveSmooth; }
        }

        public static float moveMaxSpeed
        {
            get { return !config ? 300f : config.maxSpeed; }
        }

        public static float bulletSmooth
        {
            get { return !config ? 0.06f : config.bulletSmooth; }
        }

        public static float bulletMaxSpeed
        {
            get { return !config ? 300f : config.bulletMaxSpeed; }
        }

        /// <summary>
        /// Registers the single instance with TickerCenter at most once.
        /// </summary>
        public static void Start()
        {
            if (playing)
            {
                return;
            }

            TickerCenter.Add(instance);
            playing = true;
        }

        static readonly GameTicker instance = new GameTicker();

        public static readonly TickerHeap mainThreadTicker = new TickerHeap {name = "mainThreadTicker"};
        public static readonly TickerHeap mainThreadSceneLife = new TickerHeap {name = "mainThreadSceneLife"};

        public static readonly EntityTicker sceneTicker = new EntityTicker {name = "sceneTicker"};
        public static float luaUpdateInterval = 0f;
        static FpsCalculate m_fps = new FpsCalculate();
        /// <summary>
        /// s_interval is refreshed from config first, so tick_logic uses the current frame rate.
        /// The tick heaps run before the logic step, and coroutines and postCallback run after it.
        /// </summary>
        static void Update(double time)
        {
            if (config)
            {
                s_interval = 1f/config.logicFrameRate;
            }
            sceneTicker.Execute(time);
            mainThreadTicker.Execute(time);
            mainThreadSceneLife.Execute(time);
            tick_logic(time);

            utils.task.CoroutineTask.Update();
            
            if(postCallback!=null)
            {
                postCallback();
            }
            averageFps = m_fps.MoveNext();
            utils.debug.GlobalLogger.Release();            
        }
        public static int frameRate
        {
            get { return !config ? 100 : config.logicFrameRate; }
        }
        public static TimeVo GetTime()
        {
            return new TimeVo {time = s_logic_time, frame = frameCount};
        }

        public static bool paused { get; private set; }

        public static void Pause()
        {
            if (paused)
            {
                return;
            }

            UnityEngine.Time.timeScale  = 0;
            paused = true;
        }

        public static void Resume()
        {
            if (!paused)
            {
                return;
            }

            UnityEngine.Time.timeScale  = 1;
            paused = false;
        }

        /// <summary>
        /// Reports 0.05 while paused and 1 otherwise; it does not read Unity's time scale.
        /// </summary>
        public static float timeScale
        {
            get { return paused ? .05f : 1; }
        }

        /// <summary>
        /// -1 marks a logic clock that has not started; the first tick copies the incoming time
        /// into it.
        /// </summary>
        static double s_logic_time = -1;
        static float s_interval = 0.05f;

        static void tick_logic(double time)
        {
            if (paused)
            {
                return;
            }

            if (s_logic_time < 0)
            {
                s_logic_time = time;
            }

            // Below 30 logic frames per second, the clock moves in whole intervals. At a rate of
            // 20 (interval 0.05 s), 0.12 s elapsed gives 2 steps: the clock advances 0.10 s and
            // the 0.02 s remainder waits. Zero steps skip the callback entirely.
            if (config && config.logicFrameRate < 30)
            {
                // 游戏不是按照帧模式来的
                var steps = (int) ((time - s_logic_time)/s_interval);
                if (steps <= 0)
                {
                    return;
                }

                s_logic_time += s_interval*steps;
            }
            else
            {
                if (paused)
                {
                    // 游戏帧模式处理的时候， 如果时间暂停， 那么需要同步帧时间， 这样等到恢复的时候就不会有突变。
                    // 如果暂停了， 所有的帧数据才会拿出来处理， 这样保证游戏暂停了数据也不会跑。
                    var delta = time - s_logic_time;
                    delta *= UnityEngine.Time.timeScale;
                    s_logic_time += delta;
                }
                else
                {
                    // At 30 or more, or with no config, the logic clock follows the incoming time
                    // on each call.
                    s_logic_time = time;
                }
            }

            // Rises by one for each call that gets this far, however many logic steps were taken.
            ++frameCount;
            
            if(logicCallback!=null)
            {
                logicCallback();
            }            
        }

        public void Tick(double now)
        {
            Update(now);
        }

        public static void ClearJobs()
        {
        }
    }
}
