/*
 * Looks up calibration-kit objects in a Funq container. Each lookup name joins the calibration
 * method, the line type and the connector id, and the connector id is also passed as the factory
 * argument. ResolveUserKit works out the method and line type from the user-defined id set that
 * holds the id. ResolveKit takes them from the caller, and ResolveLine uses one fixed name. Two
 * further methods list the connector ids on offer for a method and line type, or for a connector
 * type.
 */
using System;
using ZENDARO.Common.Extensions;
using System.Collections.Generic;
using System.Linq;
using Funq;

namespace ZENDARO.VnaApp.CalKits
{
    internal class CalKitAccess : ICalKitAccess
    {
        /// <summary>
        /// Every Resolve method reads CalKitContainer, so the container must be assigned on this
        /// instance before any lookup.
        /// </summary>
        public static readonly CalKitAccess Instance = new CalKitAccess();

        internal Container CalKitContainer { get; set; }

        /// <summary>
        /// Checks the user-defined id sets in a fixed order: coax SOLT, coax SSLT, waveguide SSLT,
        /// then waveguide SOLT. It resolves the first match under method name + line type name +
        /// id, so a coax SOLT id looks up "SOLT" + "Coaxial" + id. An id in none of the sets raises
        /// ArgumentException.
        /// </summary>
        public T ResolveUserKit<T>(CalKitConst.ConnectorId connectorId)
        {
            if (CalKitConst.CoaxSolxUserDefineConnectorIds.Contains(connectorId))
            {
                // The second type argument makes Funq pass connectorId to the registered factory
                // as its one argument.
                return CalKitContainer.ResolveNamed<T, CalKitConst.ConnectorId>(
                    VnaEnum.CalMethod.SOLT.ToString()
                    + VnaEnum.LineType.Coaxial.ToString()
                    + connectorId,
                    connectorId);
            }
            if (CalKitConst.CoaxSsltUserDefineConnectorIds.Contains(connectorId))
            {
                return CalKitContainer.ResolveNamed<T, CalKitConst.ConnectorId>(
                    VnaEnum.CalMethod.SSLT.ToString()
                    + VnaEnum.LineType.Coaxial.ToString()
                    + connectorId,
                    connectorId);
            }
            if (CalKitConst.WaveguideSsltUserDefineConnectorIds.Contains(connectorId))
            {
                return CalKitContainer.ResolveNamed<T, CalKitConst.ConnectorId>(
                    VnaEnum.CalMethod.SSLT.ToString()
                    + VnaEnum.LineType.Waveguide.ToString()
                    + connectorId,
                    connectorId);
            }
            if(CalKitConst.WaveguideSolxUserDefineConnectorIds.Contains(connectorId))
            {
                return CalKitContainer.ResolveNamed<T, CalKitConst.ConnectorId>(
                    VnaEnum.CalMethod.SOLT.ToString() +
                    VnaEnum.LineType.Waveguide.ToString() +
                    connectorId,
                    connectorId);
            }
            throw new System.ArgumentException("Not a user cal kit: " + connectorId);
        }

        public T ResolveKit<T>(VnaEnum.CalMethod calMethod, VnaEnum.LineType lineType,
                               CalKitConst.ConnectorId connectorId)
        {
            try
            {
                // calMethod is concatenated directly, which yields its enum name just as ToString
                // does, so these names match the ones ResolveUserKit builds.
                return CalKitContainer.ResolveNamed<T, CalKitConst.ConnectorId>(calMethod
                                                                              + lineType.ToString()
                                                                              + connectorId,
                                                                              connectorId);
            }
            catch (ResolutionException)
            {
                // A ResolutionException means no registration has the built name. It is rethrown
                // as ArgumentOutOfRangeException, with the three inputs in the text.
                throw new System.ArgumentOutOfRangeException(
                    "Combinaton of inputs parameter not valid: "
                    + calMethod + "+" + lineType + "+" + connectorId);
            }
        }

        /// <summary>
        /// Resolves the registration named "UserThru" with no factory argument. A missing
        /// registration is rethrown as ArgumentOutOfRangeException, as in ResolveKit.
        /// </summary>
        public T ResolveLine<T>()
        {
            try
            {
                return CalKitContainer.ResolveNamed<T>("UserThru");
            }
            catch (ResolutionException)
            {
                throw new System.ArgumentOutOfRangeException("Combinaton of inputs parameter not valid: UserThru");
            }
        }

        public List<CalKitConst.ConnectorId> GetAvailableConnectors(VnaEnum.CalMethod calMethod, VnaEnum.LineType lineType, VnaEnum.CalType calType, bool useExternalSensor)
        {
            // Only SSLT has its own branch; SOLT, Full2Port and every other method fall into the
            // default branch.
            switch (calMethod)
            {
                case VnaEnum.CalMethod.SOLT:
                    // fall through
                case VnaEnum.CalMethod.Full2Port:
                default:
                    if (lineType == VnaEnum.LineType.Coaxial)
                    {
                        // combine male and female preset cal kits
                        var count = CalKitBuilder.SolxCoaxMaleConnectorIds.Count +
                                    CalKitBuilder.SolxCoaxFemaleConnectorIds.Count;
                        // The male and female preset lists are interleaved pair by pair, so
                        // male[i] is followed by female[i]. The female list must be at least as
                        // long as the male list, or its indexer throws. User-defined coax SOLT ids
                        // are then appended.
                        var connectorsList = new List<CalKitConst.ConnectorId>(count);
                        for (int i = 0; i < CalKitBuilder.SolxCoaxMaleConnectorIds.Count; ++ i)
                        {
                            connectorsList.Add(CalKitBuilder.SolxCoaxMaleConnectorIds[i]);
                            connectorsList.Add(CalKitBuilder.SolxCoaxFemaleConnectorIds[i]);
                        }

                        // combine preset and user cal kits
                        return connectorsList.Concat(CalKitConst.CoaxSolxUserDefineConnectorIds).ToList();
                    }
                    else
                    {
                        // Waveguide SOLT offers only user-defined ids, with no presets.
                        return CalKitConst.WaveguideSolxUserDefineConnectorIds.ToList();
                    }
                    
                case VnaEnum.CalMethod.SSLT:
                    // Any line type other than Waveguide, coax included, gets only the
                    // user-defined coax SSLT ids. Waveguide gets the preset waveguide ids followed
                    // by the user-defined waveguide SSLT ids.
                    if (lineType != VnaEnum.LineType.Waveguide)
                    {
                        return CalKitConst.CoaxSsltUserDefineConnectorIds.ToList();
                    }
                    else
                    {
                        // combine preset and user cal kits
                        return CalKitBuilder.WaveguideIds.Concat(
                            CalKitConst.WaveguideSsltUserDefineConnectorIds).ToList();
                    }
            }
        }

        /// <summary>
        /// Returns every ConnectorId whose enum name contains connectorType's name as a substring,
        /// in the order GetAllItems yields them. connectorType itself is always included.
        /// </summary>
        public List<CalKitConst.ConnectorId> GetAvailableIds(CalKitConst.ConnectorId connectorType, VnaEnum.ConnectorSex sex)
        {
            var key = connectorType.ToString();
            var allItems = EnumExtension.GetAllItems<CalKitConst.ConnectorId>();
            return allItems.Where(id => id.ToString().Contains(key)).ToList();
        }
    }
}
