/*
 * Extends IApplicationViewCollection, redeclaring its two notification methods with new and adding
 * an event raised for active application type changes.
 */
using CoreGuiEnum = ZENDARO.Core.View.CoreGuiEnum;

namespace ZENDARO.Core.View
{
    public interface IIApplicationViewCollection : IApplicationViewCollection
    {
        new void NotifyActiveApplicationTypeChanged(CoreGuiEnum.ApplicationEnum appType);
        new void NotifyActiveApplicationChanged(CoreGuiEnum.ApplicationEnum appType);
        event System.EventHandler ActiveApplicationTypeChangedEvent;
    }
}
