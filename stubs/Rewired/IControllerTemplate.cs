// Stand-in for Rewired's IControllerTemplate (the Rewired input system is not available here).
namespace Rewired
{
    /// <summary>Base of the controller template interfaces (src/Rewired/IFlightPedalsTemplate.cs extends it).</summary>
    public interface IControllerTemplate
    {
    }
}
