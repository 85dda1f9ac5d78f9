/*
 * Base class that keeps property values in a dictionary and, on each real change, raises
 * PropertyChanged and logs the new value.
 */
using System.Collections.Generic;

using System.ComponentModel;
using System.Reflection;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Extensions;

namespace ZENDARO.Core.View
{
    public abstract class PropertyContainer
    {       
          #region Constructors

         protected PropertyContainer()
        {
            // GetType gives the derived runtime type, so every public property of the subclass
            // gets a slot.
            var classProperties = GetType().GetProperties();
            values = classProperties.ToRepository();                                     
        }

          #endregion

          #region Properties

        IDictionary<string, object> values;

        /// <summary>
        /// An unknown name throws KeyNotFoundException on both get and set.
        /// </summary>
        protected object this[string name]
        {
            get { 
                return values[name] ; }
            set { 
                // Each slot starts as its own new object, so the first assignment always counts as
                // a change; later ones fire only if object.Equals says the value differs.
                if (!Equals(value , values[name])) {
                    values[name] = value;                  
                    PropertyChanged.Fire(this, new PropertyChangedEventArgs(name));
                    MessageCenter.Instance.LogKeyStroke(SourceEnum.Gui , name.ToString(), value != null ? value.ToString() : string.Empty);                        
                }
            }       
        }

        public event PropertyChangedEventHandler PropertyChanged;

       
        #endregion



      
    }
}
