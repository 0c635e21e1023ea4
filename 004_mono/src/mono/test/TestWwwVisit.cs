/*
 * Load test for an HTTP endpoint, started from a button. run_repeat steps run_visit, then a
 * CoroutineTask.Delay(1), by driving their enumerators inside its own coroutine and waiting one
 * frame per step; it repeats this up to ten million times. Each visit posts a JSON server-list
 * request to url and logs an error on an HTTP or network failure. If one visit takes longer than
 * 5000 ms, the loop logs an error and stops.
 */
using pure.utils.debug;
using pure.utils.json;
using pure.utils.task;
using System;
using System.Collections;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Networking;

namespace mono.test
{
    public class TestWwwVisit :MonoBehaviour
    {
        public string           url;

        protected void OnGUI()
        {
            // Each click starts another independent loop, and loops started earlier keep running.
            if ( GUILayout.Button("Start",GUILayout.Width(100)))
            {
                StartCoroutine(run_repeat());
            }
        }

        private IEnumerator run_repeat()
        {
            for(int i=0;i<10000000;i++)
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                var e = run_visit();
                // Because the inner enumerator is stepped by hand, whatever it yields is dropped,
                // and each step waits exactly one frame.
                while ( e.MoveNext())
                {
                    yield return null;
                }
                sw.Stop();
                if(sw.ElapsedMilliseconds > 5000)
                {
                    GlobalLogger.Error( "too long " + DateTime.Now.ToString());
                    break;
                }

                GlobalLogger.Log("recv Ok");
                
                e = CoroutineTask.Delay(1);
                while (e.MoveNext())
                {
                    yield return null;
                }
            }
        }

        private IEnumerator run_visit()
        {
            using (UnityWebRequest web = create_www())
            {
                var op = web.SendWebRequest();
                while (!op.isDone)
                {
                    yield return null;
                }

                if (web.isHttpError || web.isNetworkError)
                {
                    GlobalLogger.Error(string.Format("WWW Error: url ={0}\r\nMessage: {1}",url, web.error));
                }
            }
        }

        private UnityWebRequest create_www()
        {
            JsonObject obj      = new JsonObject();
            obj["cmd"]          = "gatehttp:get_server_list";
            obj["channel"]      = "wx";
            obj["platform"]     = "wx";
            obj["open_id"]      = "fffffff";

            string json         = obj.ToString();
            // The query always carries t=0; for example, a url of /api becomes /api?t=0.
            return UnityWebRequest.Post(string.Format("{0}?t={1}", url, 0), json);
        }
    }
}
