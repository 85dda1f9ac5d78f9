namespace ZENDARO.Core.Actions {
    using ZENDARO.ObjectContainer;
    using Funq;
    /// <summary>
    /// Object to mapping remote to local config
    /// </summary>
    public class ConfigurationRepositry : AbstractConfigurationRepositry, IConfigurationRepositry {
       /// <summary>
       /// Created through the container registration in ActionControllerFactory.
       /// </summary>
       internal ConfigurationRepositry() {
        }
        
        /// <summary>
        /// Updates the variables.
        /// </summary>
        public override void UpdateLocalVariables() {
            
        }
    }
}
