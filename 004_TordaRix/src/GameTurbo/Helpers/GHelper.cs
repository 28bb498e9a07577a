/*
 * Gives each subclass type one lazily created, shared instance, built by reflection through its
 * non-public constructor on first Instance access.
 */
using System;

namespace GameTurbo.Helpers
{
    public abstract class GHelper<T> where T : class
    {
        private static readonly Lazy<T> LazyInstance = new Lazy<T>(() => CreateInstanceOfT());
        public static T Instance { get { return LazyInstance.Value; } }

        private static T CreateInstanceOfT()
        {
            return Activator.CreateInstance(typeof(T), true) as T;
        }

        protected GHelper() { }
    }
}
