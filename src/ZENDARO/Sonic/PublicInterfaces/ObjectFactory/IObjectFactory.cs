/*
 * Factory contract that gives the system interface, plus application and GPS implementations
 * chosen by a configuration file string.
 */
using Sonic.PublicInterfaces.Channels.Application;
using Sonic.PublicInterfaces.Gps;
using Sonic.PublicInterfaces.System;

namespace Sonic.PublicInterfaces.ObjectFactory
{
    public interface IObjectFactory
    {
        IApplication GetApplication(string configFile);

        ISystem GetSystemInterface();

        IGps GetGpsInteface(string configFile);
    }
}
