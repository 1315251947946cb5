namespace Dijkstra
{
    /// <summary>
    /// One step of a route; ExtensionMethods.Set keeps each destination's cost with the steps to it.
    /// </summary>
    public class Path
    {
    }
}
