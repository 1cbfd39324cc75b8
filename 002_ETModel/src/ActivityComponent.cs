using System;
using System.Collections.Generic;
using System.Reflection;

namespace ETModel
{
    /// <summary>
    /// Activity handlers by activity id, the opening subset, and the constructors of the activity
    /// records that a role's ActivityContainer restores.
    /// </summary>
    [HideInHierarchy]
    public class ActivityComponent : SingleComponent<ActivityComponent>
    {
        public Dictionary<int, IActivityHandler> Handlers = new Dictionary<int, IActivityHandler>();
        public Dictionary<int, IActivityHandler> Opening = new Dictionary<int, IActivityHandler>();
        public Dictionary<string, ConstructorInfo> Constructors = new Dictionary<string, ConstructorInfo>();
        public Func<ActivityContainer, string, DData, Activity> Creator;

        /// <summary>
        /// Maps every concrete Activity type by its class name to its (container, index, data)
        /// constructor.
        /// </summary>
        public void LoadConstructors()
        {
            Constructors.Clear();
            Type[] constructorType = { typeof(DContainer), typeof(string), typeof(DData) };
            foreach (Type type in Game.EventSystem.GetSubclass(typeof(Activity)))
            {
                Constructors.Add(type.Name, type.GetConstructor(constructorType));
            }
        }

        /// <summary>
        /// Disposes every handler before both maps are cleared.
        /// </summary>
        public void Unload()
        {
            foreach (var item in Handlers)
            {
                item.Value.Dispose();
            }
            Opening.Clear();
            Handlers.Clear();
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
            Constructors.Clear();
        }

        /// <summary>
        /// Returns null when no Creator has been assigned.
        /// </summary>
        public Activity Create(ActivityContainer container, string index, DData entityDB)
        {
            return Creator?.Invoke(container, index, entityDB);
        }
    }
}
