/*
 * Keeps a running count of units that have died, adjusted by signed amounts and never allowed
 * below zero.
 */
using UnityEngine;

public class CCBoardStats
{
    int numberOfUnitsThatHaveDied;

    public void ChangeNumberOfUnitsThatHaveDied(int amount)
    {
        numberOfUnitsThatHaveDied += amount;
        numberOfUnitsThatHaveDied = numberOfUnitsThatHaveDied < 0 ? 0 : numberOfUnitsThatHaveDied;
    }

    public int GetNumberOfUnitsThatHaveDied()
    {
        return numberOfUnitsThatHaveDied;
    }
}
