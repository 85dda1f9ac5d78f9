/*
 * Power-on setup choice and user-saved setup path. The path is read-only as a property and set
 * only through SetUserSavedSetupPath, and each value has a change event.
 */
using System;
using ZENDARO.Common.Events;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp
{
    public interface IPowerOnSetup
    {
        bool HasSavedSetupPath { get; }

        PowerOnSetupEnum Type { get; set; }

        string UserSavedSetupPath { get; }

        void SetUserSavedSetupPath(string path);

        event EventHandler<OneParamEventArg<PowerOnSetupEnum>> PowerOnSetupTypeChangedEvent;

        event EventHandler<OneParamEventArg<string>> UserSavedSetupPathChangedEvent;
    }
}
