/*
 * Base for one load: it holds the target url, mode, HTTP method and form, a storage service and
 * progress values. Subclasses supply the runner and the error handling. Requests count as equal by
 * uniqueId, which the pools use to drop duplicates.
 */
using pure.utils.task.interfaces;
using UnityEngine;

namespace pure.net.http
{
    public abstract class Request: IProgressable
    {
        public string url;
        
        public LoadMode mode;
        
        public HttpMethod method;
        
        public object form;

        public FormType formType;

        public int version;

        public IStorageService storage;

        public long fileSize;
        
        public int priority;

        public string uniqueId
        {
            get
            {
                if (storage != null)
                {
                    storage.GetUniqueId();
                }
                return url;
            }
        }

        /// <summary>
        /// True for the same object or the same uniqueId; RunningPool uses this to find a running
        /// duplicate.
        /// </summary>
        public bool Equals(Request req)
        {
            return ReferenceEquals(req, this)
                ? true
                : uniqueId == req.uniqueId;
        }

        public string description { get; set; }

        public float currentValue { get; private set; }
        
        public float totalValue { get; private set; }
        
        public bool isDone { get; protected set; }
        
        public IProgressBar progressBar { get; set; }
        
        public bool error { get; protected set; }

        public void OnStart(float val)
        {
            this.totalValue = val;
            var bar = this.progressBar;
            if (null != bar)
            {
                bar?.Start(this);
            }
        }
        
        /// <summary>
        /// LoadUnit calls this every frame with the runner's byte counts, so the bar refreshes that
        /// often.
        /// </summary>
        public void OnProgress(float loaded, float total)
        {
            this.currentValue = loaded;
            this.totalValue   = total;
            if (this.progressBar != null)
            {
                this.progressBar.Update();
            }
        }
        
        public abstract ILoadRunner CreateRunner();
        
        public abstract void HandleError();

        /// <summary>
        /// LoadQueue calls this for dropped duplicates and after each run, so the request leaves
        /// its progress bar then.
        /// </summary>
        public virtual void Dispose()
        {
            if (progressBar != null)
            {
                progressBar.Remove(this);
                this.progressBar = null;
            }
        }
    }
}
