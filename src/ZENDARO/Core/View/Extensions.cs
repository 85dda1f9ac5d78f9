/*
 * Builds a name-keyed property value store for PropertyContainer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ZENDARO.Core.View
{
    public static class Extensions
    {
        /// <summary>
        /// Each property name maps to a fresh object; two properties with the same name make
        /// ToDictionary throw ArgumentException.
        /// </summary>
        public static IDictionary<string, object> ToRepository(this PropertyInfo[] propertyInfos)
        {            
            return propertyInfos.Where(t => !t.GetType().IsInterface)
                                .ToDictionary(v => v.Name, v => Type.GetType(v.PropertyType.FullName)).
                                ToDictionary(v => v.Key, v => new object());                   
        }
    }
}
