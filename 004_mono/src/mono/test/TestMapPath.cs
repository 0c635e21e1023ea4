/*
 * While enabled, it registers a PathGuide_Test for this transform with PathGuideManager under a
 * fresh 64-bit id, and it removes that guide by the same id when disabled.
 */
using game.ai.machine.action.htask;
using pure.utils.mathTools;
using pure.utils.task;
using UnityEngine;

namespace mono.test
{
    public class TestMapPath:MonoBehaviour
    {
        public Vector3              destiny;
        private PathGuide_Test      _data;

        protected void OnEnable()
        {
            _data                       = new PathGuide_Test( this.transform, GUID.GenerateInt64());
            PathGuideManager.Add( _data );
        }

        protected void OnDisable()
        {
            // The null check and the reset to null stop a second OnDisable from removing the guide
            // again.
            if ( _data != null )
            {
                PathGuideManager.RemoveGuide( _data.guid);
                _data                       = null;
            }
        }
    }
}
