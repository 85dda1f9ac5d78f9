using System;
using System.Linq;
using System.Collections.Generic;


namespace ZENDARO.VnaGui.Settings
{
    /// <summary>
    /// Ordered list of name/value pairs with a linear lookup by name. Add does not check for
    /// duplicate names.
    /// </summary>
    public class NameValueCollection
    {
        private readonly List<NameValue> _nameValues;

        public NameValueCollection()
        {
            _nameValues = new List<NameValue>();
        }

        public void Add(string name, string value)
        {
            _nameValues.Add(new NameValue(name, value));
        }

        /// <summary>
        /// The argument is a position in insertion order; the name stored there is returned. An
        /// out-of-range position throws ArgumentOutOfRangeException.
        /// </summary>
        public string GetKey(int key)
        {
            return _nameValues[key].Name;
        }
        
        /**
        * Given a unique string name for a particular setting, returns the 
        * associated string value.
        * 
        */
        public string Get(string name)
        {
            // Single throws InvalidOperationException when the name is missing or was added more
            // than once.
            return _nameValues.Single(c => c.Name == name).Value;
        }

		/// <summary>
		/// Set never adds: the name must already exist exactly once.
		/// </summary>
		public void Set(String name, String val)
		{
			_nameValues.Single(c => c.Name == name).Value = val;
		}
       
        public Int32 Count
        {
            get { return _nameValues.Count(); }
        }
    }

    public class NameValue
    {
        public NameValue(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public string Value { get; internal set; }
    }
}
