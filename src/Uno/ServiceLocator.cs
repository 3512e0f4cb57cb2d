/*
 * Keeps one persistent locator object and a cache of managers keyed by their runtime type.
 * Managers announce themselves with the ManagerInitialized signal. GetManager looks them up by
 * exact type and returns null for any type not yet announced.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
    public class ServiceLocator : MonoBehaviour
	{
		static public ServiceLocator Inst;

		public bool IsGlobalsInitialized { get; private set; }

        private Dictionary<Type, ManagerBase> managerCache = new Dictionary<Type, ManagerBase>();

        public T GetManager<T>() where T : ManagerBase
        {
            Type t = typeof(T);
            return GetManager(t) as T;
        }

        public ManagerBase GetManager(Type managerType)
        {
            // Exact type match only: a manager registered under a subclass type is not found by
            // asking for its base type.
            if (managerCache.ContainsKey(managerType))
            {
                return managerCache[managerType];
            }
            return null;
        }
        
		protected virtual void Awake()
		{
			// Singleton design pattern
			if (Inst == null)
			{
				// First instance created, save this, don't destroy between scene loads
                DontDestroyOnLoad(this.gameObject);
				Inst = this;
			}
			else if (Inst != this)
			{
				// Destroy extra instances
				Destroy(gameObject);
				// Extra copies leave before subscribing, so only the kept instance registers
				// managers.
				return;
			}

            IsGlobalsInitialized = true;

            // Subscribe to global manager initialized
            SignalManager.Instance.SubscribeToSignal<ManagerBase>("ManagerInitialized", OnManagerInitialized);
            SignalManager.Instance.SubscribeToSignal("GlobalsInitialized", OnGlobalsInitialized);
        }

        private void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal<ManagerBase>("ManagerInitialized", OnManagerInitialized);
            SignalManager.Instance.UnsubscribeToSignal("GlobalsInitialized", OnGlobalsInitialized);
        }


        private void OnManagerInitialized(ManagerBase manager)
        {
            Debug.Log("Manager added");
            // Dictionary.Add throws if the same type is announced twice.
            managerCache.Add(manager.GetType(), manager);
        }

        private void OnGlobalsInitialized()
        {
            IsGlobalsInitialized = true;
        }
        
    }
}
