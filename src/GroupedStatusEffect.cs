/// <summary>
/// Status effects of one kind merged for the unit info panel: the first effect found and the sum
/// of their stack sizes.
/// </summary>
public class GroupedStatusEffect
{
    public CSStatusEffect statusEffect;
    public int stackSize;

    public GroupedStatusEffect(CSStatusEffect _statusEffect, int _stackSize)
    {
        statusEffect = _statusEffect;
        stackSize = _stackSize;
    }
}
