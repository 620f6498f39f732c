/*
 * Names the four school cycles, valued 0 to 3 in order.
 */
namespace torderex.edu.lb
{
    public enum Cycles
    {
        CycleMaternelle,
        CyclePrimaire,
        CycleComplémentaire,
        CycleSecondaire

    }
}
