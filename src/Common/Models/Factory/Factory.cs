/*
 * Maps string keys to concrete types and creates instances by reflection, passing one data object
 * to a one-argument constructor. Subclasses fix the base type, and Build always resolves the key
 * default.
 */
using System;
using System.Collections.Generic;

namespace Common.Models.Factory
{
    public class Factory<TBase> where TBase : class
    {
        protected Dictionary<string, Type> registeredTypes;

        public Factory()
        {
            this.registeredTypes = new Dictionary<string, Type>();
        }

        public void Register<T>(string type, Type instance) where T : TBase
        {
            // A duplicate key throws ArgumentException; the given type is not checked against T.
            this.registeredTypes.Add(type, instance);
        }

        public void Register<T>(string type) where T : TBase
        {
            this.registeredTypes.Add(type, typeof(T));
        }

        public TBase Make(string type, object data)
        {
            // An unregistered key throws KeyNotFoundException; a created object that is not a
            // TBase comes back as null.
            var instance = registeredTypes[type];
            return Activator.CreateInstance(instance, new[] { data }) as TBase;
        }

        public TBase Build(object data)
        {
            if (data == null)
                return Make("default", new Dictionary<string, object>{{"type", "default"}});
            
            const string type = "default";
            return Make(type, data);
        }
    }
}
