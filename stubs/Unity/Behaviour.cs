// Stand-in for UnityEngine.Behaviour (Unity engine): a component that can be enabled (OnEnable/OnDisable).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                EngineHost.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => enabledFlag && !destroyed && go != null && go.activeInHierarchy;
    }
}
