/*
 * Marks a method with a command string and, optionally, one or more keys given as a single
 * pipe-separated string. The constructor splits that string into Keys and sets HasKey. The static
 * HasAttribute helper uses reflection to fetch the first attribute of a requested type from a
 * MethodInfo or a Type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ZENDARO.CommonApp.SCPI.Parser
{
    /// <summary>
    /// A method can carry at most one instance of this attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method,AllowMultiple=false)]
    public class cCommandStringAttribute : Attribute, ICommandStringAttribute
    {
        public string CommandString { get { return commandString; } }
        private string commandString;
        /// <summary>
        /// Stays null whenever HasKey is false, because neither constructor path without a key
        /// creates the list.
        /// </summary>
        public List<string> Keys {get; private set;}
        public bool HasKey {get; private set;}

        public cCommandStringAttribute(string commandString) 
        {
            this.commandString = commandString;
            this.HasKey = false;
        }

        public cCommandStringAttribute(string commandString, string key)
        {
            this.commandString = commandString;
            if (string.IsNullOrEmpty(key))
                this.HasKey = false;
            else
            {
                // For example, "A|B" becomes Keys ["A", "B"] in that order, while "A" becomes the
                // one-element list ["A"].
                if (key.Contains("|"))
                {
                    var keyarray = key.Split('|');
                    this.Keys = new List<string>(keyarray.Length);
                    foreach (string k in keyarray)
                        this.Keys.Add(k);
                }
                else
                {
                    this.Keys = new List<string>(1);
                    this.Keys.Add(key);
                }
                this.HasKey = true;
            }
        }


        /// <summary>
        /// Check if an attribute exsits for an object and return it.
        /// </summary>
        /// <typeparam name="T">Type of attribute to look for</typeparam>
        /// <param name="param">Object to inspect.  Should be either a System.Type object or MethodInfo object</param>
        /// <param name="attributeObject">Returned attribute object</param>
        /// <returns></returns>
        public static bool HasAttribute<T>(Object param, ref T attributeObject) where T : Attribute
        {
            bool lHasAttribute = false;
            Object[] attributes;

            // Only MethodInfo and Type are inspected; any other object returns false. Inherited
            // attributes are not searched, because false is passed for inherit.
            if (param is MethodInfo)
            {
                MethodInfo method = param as MethodInfo;
                attributes = Attribute.GetCustomAttributes(method, typeof(T), false);
            }

            else if (param is Type)
            {
                Type type = param as Type;
                attributes = Attribute.GetCustomAttributes(type, typeof(T), false);
            }

            else return lHasAttribute;

            if (attributes.Length > 0)
            {
                // Only the first match is returned. When none is found the caller's variable keeps
                // its previous value.
                attributeObject = (T)attributes[0];
                lHasAttribute = true;
            }

            return lHasAttribute;
        }
    }
}
