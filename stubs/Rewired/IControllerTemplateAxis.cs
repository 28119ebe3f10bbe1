// Stand-in for Rewired's IControllerTemplateAxis (the Rewired input system is not available here).
namespace Rewired
{
    /// <summary>An axis of a controller template (the pedals of IFlightPedalsTemplate).</summary>
    public interface IControllerTemplateAxis
    {
    }
}
