/*
 * Declares an empty internal class with no members or behavior.
 */
namespace WpfApp1
{
    class Graph
    {
    }
}
