/*
 * Checks the current save's run against a world's entry requirements: party size within the min
 * and max bounds, areaReachedLastRun within the gem bounds, and at least one living party member
 * that matches a required unit by loc ID. Every failing check adds its own reason, so several can
 * be reported together.
 */
using UnityEngine;

public class ValidateWorldRequirements
{
	public static CCValidateReason Validate(CCWorldRequirements requirements, MetaManagerAllScenes data)
	{
		CCValidateReason result = new CCValidateReason();
	
		// For example, a party of 4 with bounds of 2 to 3 fails only the max check below.
		if (data.managerSave.s.runData.partyUnits.Count < requirements.minPartyMembers)
		{
			result.isValid = false;
			result.AddReason(string.Format("<color=red> - </color> Too few party memebers ({0}, min is {1})!", data.managerSave.s.runData.partyUnits.Count, requirements.minPartyMembers));
	    }

		if (data.managerSave.s.runData.partyUnits.Count > requirements.maxPartyMemebers)
	    {
			result.isValid = false;
			result.AddReason(string.Format("<color=red> - </color> Too many party memebers ({0}, min is {1})!", data.managerSave.s.runData.partyUnits.Count, requirements.maxPartyMemebers));
	    }

		if (data.managerSave.s.accountData.areaReachedLastRun < requirements.minGemsOnPreviousRun)
	    {
			result.isValid = false;
			result.AddReason(string.Format("<color=red> - </color> Too few gems on last run ({0}, min is {1})!", data.managerSave.s.accountData.areaReachedLastRun, requirements.minGemsOnPreviousRun));
	    }

		if (data.managerSave.s.accountData.areaReachedLastRun > requirements.maxGemsOnPreviousRun)
	    {
			result.isValid = false;
			result.AddReason(string.Format("<color=red> - </color> Too many gems on last run ({0}, min is {1})!", data.managerSave.s.accountData.areaReachedLastRun, requirements.maxGemsOnPreviousRun));
	    }

	    bool hasValidUnit = false;

		foreach (var unit in data.managerSave.s.runData.partyUnits)
	    {
	        if (unit.isDead == false)
	        {
				// Dead units are skipped entirely; break leaves only the inner loop, which is
				// enough because one match suffices.
				foreach (var reqUnit in requirements.requiredUnits)
				{
					if (unit.GetLocID() == reqUnit.GetLocID())
					{
		                hasValidUnit = true;
						break;
					}
				}
	        }
	    }

	    // An empty required list lets any party pass this check, even one in which every unit is
	    // dead.
	    if (hasValidUnit == false && requirements.requiredUnits.Count > 0)
	    {
			result.isValid = false;
			result.AddReason(string.Format("<color=red> - </color> No valid units!"));
	    }

		return result;
	}
}
