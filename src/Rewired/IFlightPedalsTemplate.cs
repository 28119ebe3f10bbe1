/*
 * Rewired controller template exposing left and right pedal axes and a slide axis.
 */
using UnityEngine;

namespace Rewired
{
public interface IFlightPedalsTemplate : IControllerTemplate
{
    IControllerTemplateAxis leftPedal { get; }
    IControllerTemplateAxis rightPedal { get; }
    IControllerTemplateAxis slide { get; }
}
}
