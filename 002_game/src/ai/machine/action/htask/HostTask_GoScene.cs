/*
 * A task to reach scene dst through the ordered scene ids in path; it counts as done as soon as
 * the current scene is dst, whatever its status.
 */
using game.mono.manager;

namespace game.ai.machine.action.htask
{
    /// <summary>
    /// 角色寻路前往另一个场景.
    /// 只能等待自动寻路的时候迫不得已走传送门.
    /// </summary>
    public class HostTask_GoScene : HostTask
    {
        // 目的地.
        public int dst { get; }
        // 必须经过的场景.
        public int[] path { get; }

        public override HostTaskType type
        {
            get { return HostTaskType.GotoScene; }
        }

        public HostTask_GoScene(int d, int[] ps)
        {
            this.dst = d;
            this.path = ps;
        }

        private int get_index()
        {
            for (int i = 0; i < path.Length; i++)
            {
                if (SceneManager.currentSceneId == path[i])
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Gives the path entry after the current scene. With path [3,7,9]: in scene 7 it gives 9,
        /// in 9 it gives -1, and in a scene not on the path, such as 5, it gives 3 (get_index
        /// returns -1, plus one is 0). An empty path gives -1.
        /// </summary>
        public int next
        {
            get
            {
                int i = get_index() + 1;
                return i < 0 || i >= path.Length ? -1 : path[i];
            }
        }

        public bool Arrived()
        {
            return SceneManager.currentSceneId == dst;
        }

        /// <summary>
        /// Overrides the base status check, so this task is done by arrival alone, the same test as
        /// Arrived.
        /// </summary>
        public override bool done
        {
            get { return SceneManager.currentSceneId == dst; }
        }
    }
}
