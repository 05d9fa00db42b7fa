using UnityEngine;

namespace SeldeNex
{
    public abstract class SingletonMono<T>: MonoBehaviour where T : SingletonMono<T>
    {
        private static T _instance;

        /// <summary>
        /// The instance is set in the constructor, before Awake, so Instance is available as soon
        /// as Unity creates the component.
        /// </summary>
        protected SingletonMono()
        {
            if (_instance == null)
                _instance = this as T;
            else
                Debug.LogError("singleton mono has exist:" + typeof(T));
            // Init runs in the constructor, which Unity may call off the main thread, so it should
            // not touch Unity objects.
            Init();
        }

        public static T Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// 屏蔽脚本的单例Awake方法，重新定义了Awake方法名称
        /// </summary>
        private void Awake()
        {
            OnAwake();
        }

        /// <summary>
        /// 屏蔽脚本的单例Start方法，重新定义了Start方法名称
        /// </summary>
        private void Start()
        {
            OnStart();
        }

        /// <summary>
        /// 屏蔽脚本的单例Update方法，重新定义了Update方法名称
        /// </summary>
        private void Update()   
        {
            OnUpdate();
        }

        /// <summary>
        /// 销毁方法
        /// </summary>
        private void OnDestroy()    
        {
            OnClear();
            // Only the instance itself clears Instance; a destroyed duplicate leaves it.
            if (_instance == this)
            {
                _instance = null;
            }
        }


        public virtual void Init()
        {
        }

        /// <summary>
        /// override this method instead of Awake
        /// </summary>
        protected virtual void OnAwake()
        {
        }

        /// <summary>
        /// override this method instead of Start
        /// </summary>
        protected virtual void OnStart()
        {
        }

        /// <summary>
        /// override this method instead of Update
        /// </summary>
        protected virtual void OnUpdate()
        {
        }

        /// <summary>
        /// Every subclass must release its state here; it runs before the instance is cleared.
        /// </summary>
        protected abstract void OnClear();
    }
}
